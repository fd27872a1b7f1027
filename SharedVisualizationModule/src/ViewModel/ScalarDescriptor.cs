/*
 * Holds a numeric axis range. ItsRange is computed as max minus min, so it is negative when the
 * bounds are reversed.
 */
namespace SharedVisualizationModule.ViewModel
{
    public class ScalarDescriptor
    {
        private double _maxValue;
        private double _minValue;

        public double ItsMaxValue { get; set; }
        public double ItsMinValue { get; set; }
        public double ItsRange => ItsMaxValue - ItsMinValue;
    }
}
