namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// A container for an observation report that has the markup for issues and solutions.
    /// </summary>
    public class ObservationSolutionReport : ObservationReport
    {
        /// <summary>
        /// This holds a reference to the issue, so a cross-reference lookup only works if the same
        /// instance is also the one stored in the Observation's issue list.
        /// </summary>
        private ObservationReport itsIssue;

        public ObservationSolutionReport()
        {
            ItsObservationType = ObservationType.Solution;
        }

        /// <summary>
        /// The issue that this observation report was based upon, to be used to cross-reference a collection
        /// of ObservationReports and find its solutions and issues.
        /// </summary>
        public ObservationReport ItsIssue
        {
            get { return itsIssue; }
            set { itsIssue = value; }
        }
    }
}
