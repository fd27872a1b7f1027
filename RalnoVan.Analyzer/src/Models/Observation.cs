using System.Collections.Generic;
using System.Linq;
using PacketModel;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// An observation is a collection of anomalies observed which block packets from being transmitted. 
    /// Together with a collection of possible solutions to alleviate these anomalies, it is a
    /// complete observation and solves a collection of issues.
    /// </summary>
    public class Observation
    {
        /// <summary>
        /// Issues and solutions share one element type. ObservationSolutionReport.ItsIssue, not the
        /// position in either list, is what pairs a solution with its issue.
        /// </summary>
        private IList<ObservationReport> itsIssues;
        private IList<ObservationReport> itsSolutions;

        /// <summary>
        /// The anomalies observed.
        /// </summary>
        public IList<ObservationReport> ItsIssues
        {
            get { return itsIssues; }
            set { itsIssues = value; }
        }

        /// <summary>
        /// The solutions observed for the anomalies observed.
        /// </summary>
        public IList<ObservationReport> ItsSolutions
        {
            get { return itsSolutions; }
            set { itsSolutions = value; }
        }
    }
}
