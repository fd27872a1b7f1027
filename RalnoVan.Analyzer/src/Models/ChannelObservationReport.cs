using System.Collections.Generic;
using PacketModel;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// A container class for containing recommendations pertaining to a particular collection of APs and their observations
    /// </summary>
    public class ChannelObservationReport
    {
        /// <summary>
        /// The setter stores the given list without copying it, and the field stays null until
        /// something assigns it.
        /// </summary>
        private List<AccessPointObservationReport> itsAccessPointObservationReports;
        private AirTimeBreakdownData itsAirTimeBreakdownData;
        /// <summary>
        /// The setter is private, so ItsChannel stays 0 unless this class assigns it.
        /// </summary>
        private int itsChannel;

        internal ChannelObservationReport(int channel)
        {
            ItsChannel = channel;
        }

        /// <summary>
        /// The collection of AP observation reports for the channel.
        /// </summary>
        public List<AccessPointObservationReport> ItsAccessPointObservationReports
        {
            get { return itsAccessPointObservationReports; }
            set { itsAccessPointObservationReports = value; }
        }

        /// <summary>
        /// The data on the channel that is turned into a pie chart to help the user make better decisions.
        /// </summary>
        public AirTimeBreakdownData ItsAirTimeBreakdownData
        {
            get { return itsAirTimeBreakdownData; }
            set { itsAirTimeBreakdownData = value; }
        }

        /// <summary>
        /// The channel that this channel report is regarding.
        /// </summary>
        public int ItsChannel
        {
            get { return itsChannel; }
            private set { itsChannel = value; }
        }
    }
}
