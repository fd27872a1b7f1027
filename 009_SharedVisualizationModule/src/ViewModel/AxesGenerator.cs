using System;
using System.Collections.Generic;

namespace SharedVisualizationModule.ViewModel
{
    public class AxesGenerator
    {
        /// <summary>
        /// Only the 6 ms meaning of MINIMUM_TIME_VALUE_INTERVAL is stated here. The other limits
        /// are plain numbers.
        /// </summary>
        private const int CRPE_POINTS_PER_PIXEL_DENSITY = 48;
        private const int MINIMUM_TIME_VALUE_INTERVAL = 6; // ms
        private const int MINIMUM_TIME_VALUE_INTERVAL_PIXELDENSITY = 8;

        private double _adjustedHeightForLabelsPixels;
        private double _adjustedWidthForLabelsPixels;
        private AxisDescriptor _xAxisDescriptor;
        private TimeSpan _xAxisStepValue;
        private double _totalXLabelWidthPixels;
        private AxisDescriptor _yAxisDescriptor;
        private double _yAxisStepValue;
        private double _totalYLabelHeightPixels;

        public AxisDescriptor ItsXAxisDescriptor { get; private set; }
        protected TimeSpan ItsXAxisStepValue { get; set; }
        public AxisDescriptor ItsYAxisDescriptor { get; private set; }
        protected double ItsYAxisStepValue { get; set; }
        private double TotalXLabelWidthPixels { get; set; }
        private double TotalYLabelHeightPixels { get; set; }
        private double AdjustedWidthForLabelsPixels { get; set; }
        private double AdjustedHeightForLabelsPixels { get; set; }

    }

    /// <summary>
    /// Describes one axis: its labels, placement, tick style, and either a scalar or a time range.
    /// </summary>
    public class AxisDescriptor
    {
        /// <summary>
        /// Static, so one lock is shared by every descriptor's list. Holding it blocks all axes,
        /// not just one.
        /// </summary>
        public static object ItsAxisDescriptorListLock = new object();
        private List<AxisDescriptorElement> _axisDescriptorList;
        private AxisLabelPlacementEnumeration _axisLabelPlacement;
        private ScalarDescriptor _scalarDescriptor;
        private AxisTickMarkEnumeration _axisTickMarkControl;
        private TimeDescriptor _timeDescriptor;
        private string _axisUnitString;

        public List<AxisDescriptorElement> ItsAxisDescriptorList { get; set; }
        public AxisLabelPlacementEnumeration ItsLabelPlacment { get; set; }
        public ScalarDescriptor ItsScalarDescriptor { get; set; }
        public AxisTickMarkEnumeration ItsTickMarkControl { get; set; }
        public TimeDescriptor ItsTimeDescriptor { get; set; }
        public string ItsUnitString { get; set; }
    }

    /// <summary>
    /// One label on an axis, centred on a time or a value.
    /// </summary>
    public class AxisDescriptorElement
    {
        private DateTime _centerTime;
        private double _centerValue;
        private string _valueLabelString;
        private double _valueStepBetweenLabels;

        public DateTime ItsCenterTime { get; set; }
        public double ItsCenterValue { get; set; }
        public string ItsLabelString { get; set; }
        public double ItsValueStepBetweenLabels { get; set; }
    }
}
