using System;
using System.Collections.ObjectModel;
using RalnoVan.Analyzer.Models;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>
    /// Event data to be sent in the event that the observation is complete and observation reports are available.
    /// </summary>
    public class ObservationReportEventArgs : EventArgs
    {
        /// <summary>
        /// ReadOnlyCollection stops handlers from adding or removing reports, but the report
        /// objects inside it can still be changed.
        /// </summary>
        private ReadOnlyCollection<ChannelObservationReport> itsReports;

        public ObservationReportEventArgs(System.Collections.Generic.IList<ChannelObservationReport> reports)
        {
            ItsReports = new ReadOnlyCollection<ChannelObservationReport>(reports);
        }
        
        /// <summary>
        /// A sorted list of channel observation reports based upon their environmental usage and possible observations.
        /// </summary>
        public ReadOnlyCollection<ChannelObservationReport> ItsReports
        {
            get { return itsReports; }
            private set
            {
                // Assigning the same collection instance does nothing, and the private setter
                // means only this class can replace the reports.
                if (value == itsReports)
                {
                    return;
                }

                itsReports = value;
            }
        }
    }
}
