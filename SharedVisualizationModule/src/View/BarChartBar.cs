/*
 * One bar of the chart. BarChartView fills the key, the raw value and the unit label from its
 * dictionary, and sets ItsScaledValue to the bar's height relative to the largest value.
 */
using System.Windows.Media;
using Microsoft.Practices.Prism.ViewModel;

namespace SharedVisualizationModule.View
{
    public class BarChartBar : NotificationObject
    {
        private double _itsActualValue;
        private SolidColorBrush _itsBarColor;
        private double _itsKey;
        private double _itsScaledValue;
        private string _itsUnitLabel;

        public double ItsActualValue{ get; set; }
        public SolidColorBrush ItsBarColor { get; set; }
        public double ItsKey { get; set; }
        public double ItsScaledValue { get; set; }
        public string ItsUnitLabel { get; set; }
    }
}
