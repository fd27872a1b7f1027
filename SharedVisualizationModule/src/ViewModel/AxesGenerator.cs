/*
 * Builds a time axis for charts. GenerateTimeAxis picks a label step from a fixed ladder of round
 * intervals, places a label at every multiple of that step inside the range, and stores the result
 * together with the range in ItsXAxisDescriptor. AbstractPresenter.XOf later maps times to pixels
 * through that stored range, so it always uses the axis generated last. AxisDescriptor and
 * AxisDescriptorElement are the plain data it produces.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SharedVisualizationModule.ViewModel
{
    public class AxesGenerator
    {
        /// <summary>
        /// Pixels given to each label. For example, a 480-pixel width allows 480 / 48 = 10 labels.
        /// </summary>
        private const int CRPE_POINTS_PER_PIXEL_DENSITY = 48;
        /// <summary>
        /// Floor on the wanted step, so an empty or reversed range still gets a 10 ms step from the
        /// ladder.
        /// </summary>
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

        /// <summary>
        /// The steps a time axis may take between labels, in milliseconds; longer spans step in
        /// whole days.
        /// </summary>
        private static readonly double[] TIME_STEPS_MS =
        {
            10, 20, 50, 100, 200, 500, 1000, 2000, 5000, 10000, 15000, 30000, 60000, 120000, 300000, 600000,
            900000, 1800000, 3600000, 7200000, 21600000, 43200000, 86400000
        };

        /// <summary>
        /// The time axis from minimum to maximum across widthPixels: the smallest step that gives
        /// each label CRPE_POINTS_PER_PIXEL_DENSITY pixels and is no less than
        /// MINIMUM_TIME_VALUE_INTERVAL, with a label at each multiple of the step.
        /// </summary>
        public AxisDescriptor GenerateTimeAxis(DateTime minimum, DateTime maximum, double widthPixels)
        {
            // Widths under 48 pixels still count as one label, which keeps the next division
            // finite.
            var labels = Math.Max(1, widthPixels / CRPE_POINTS_PER_PIXEL_DENSITY);
            var wanted = Math.Max((maximum - minimum).TotalMilliseconds / labels, MINIMUM_TIME_VALUE_INTERVAL);
            // Worked case: 60 s over 10 labels wants 6000 ms. The first ladder entry at or above
            // that is 10000 ms, so the format below becomes HH:mm:ss.
            var stepMs = TIME_STEPS_MS.FirstOrDefault(step => step >= wanted);
            // Past the ladder, FirstOrDefault yields 0 and the step becomes whole days. For
            // example, 30 days over 10 labels wants 3 days' worth of milliseconds, which rounds up
            // to a 3-day step.
            ItsXAxisStepValue = TimeSpan.FromMilliseconds(stepMs > 0 ? stepMs : Math.Ceiling(wanted / 86400000) * 86400000);
            var format = ItsXAxisStepValue.TotalSeconds < 1 ? "HH:mm:ss.fff" : ItsXAxisStepValue.TotalMinutes < 1 ? "HH:mm:ss" : "HH:mm";
            var elements = new List<AxisDescriptorElement>();
            var step = ItsXAxisStepValue.Ticks;
            // Starts at the minimum rounded up to a multiple of the step, counted in ticks from
            // DateTime zero, so labels fall on round times such as midnight for day steps. A
            // reversed range yields no labels.
            for (var ticks = (minimum.Ticks + step - 1) / step * step; ticks <= maximum.Ticks; ticks += step)
            {
                elements.Add(new AxisDescriptorElement
                {
                    ItsCenterTime = new DateTime(ticks),
                    ItsLabelString = new DateTime(ticks).ToString(format),
                    ItsValueStepBetweenLabels = ItsXAxisStepValue.TotalMilliseconds
                });
            }
            // The time descriptor keeps the unrounded minimum and maximum, not the first and last
            // label. XOf maps times against these values.
            ItsXAxisDescriptor = new AxisDescriptor
            {
                ItsAxisDescriptorList = elements,
                ItsLabelPlacment = AxisLabelPlacementEnumeration.Below,
                ItsTickMarkControl = AxisTickMarkEnumeration.Outside,
                ItsTimeDescriptor = new TimeDescriptor { ItsMinValue = minimum, ItsMaxValue = maximum }
            };
            return ItsXAxisDescriptor;
        }
    }

    public class AxisDescriptor
    {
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
