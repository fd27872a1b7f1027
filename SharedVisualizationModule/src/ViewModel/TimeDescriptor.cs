/*
 * A minimum and a maximum time with the span between them; ItsRange is negative when the maximum
 * is earlier than the minimum.
 */
using System;

namespace SharedVisualizationModule.ViewModel
{
    public class TimeDescriptor
    {
        private DateTime _itsMaxValue;
        private DateTime _itsMinValue;
        public DateTime ItsMaxValue { get; set; }
        public DateTime ItsMinValue { get; set; }
        public TimeSpan ItsRange => ItsMaxValue - ItsMinValue;
    }
}
