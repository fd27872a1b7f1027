namespace SharedVisualizationModule
{
    public partial class AggregateArc
    {
        // The pies' geometry is the pies' job, which comes with its own issue.
        public override double CalculateStartAngle()
        {
            throw new System.NotImplementedException();
        }

        public override double CalculateWedgeAngle()
        {
            throw new System.NotImplementedException();
        }
    }
}
