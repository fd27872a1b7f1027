using RalnoVan.ReportBuilder.Models;

namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// A container for the percentages of airtime taken by each type of frame.
    /// </summary>
    public class AirTimeBreakdownData
    {
        /// <summary>
        /// Each value is meant as a percentage of the channel's airtime, but this class does not
        /// clamp the values or check that they add up to 100.
        /// </summary>
        private double itsControlPercent;
        private double itsDataPercent;
        private double itsManagementPercent;
        private double itsOtherNetworksPercent;
        /// <summary>
        /// ItsPercentagesArePossibleFlag has a private setter, so outside code cannot set it and it
        /// stays false unless this class sets it. Read it before trusting the percentages, because
        /// with no packets they have no meaning.
        /// </summary>
        private double itsRestransmitsPercent;

        /// <summary>
        /// The percent of airtime taxed by control frames.
        /// </summary>
        public double ItsControlPercent
        {
            get { return itsControlPercent; }
            set { itsControlPercent = value; }
        }

        /// <summary>
        /// The percent of airtime taxed by data frames.
        /// </summary>
        public double ItsDataPercent
        {
            get { return itsDataPercent; }
            set { itsDataPercent = value; }
        }

        /// <summary>
        /// The percent of airtime taxed by management frames.
        /// </summary>
        public double ItsManagementPercent
        {
            get { return itsManagementPercent; }
            set { itsManagementPercent = value; }
        }

        /// <summary>
        /// The percent of airtime taxed by frames of other networks.
        /// </summary>
        public double ItsOtherNetworksPercent
        {
            get { return itsOtherNetworksPercent; }
            set { itsOtherNetworksPercent = value; }
        }

        /// <summary>
        /// The percent of airtime taxed by retransmitted frames.
        /// </summary>
        public double ItsRestransmitsPercent
        {
            get { return itsRestransmitsPercent; }
            set { itsRestransmitsPercent = value; }
        }

        /// <summary>
        /// true: Airtime usage percentages are posisble to use.
        /// false: There are no packets, obviously.
        /// </summary>
        public bool ItsPercentagesArePossibleFlag { get; private set; }

        internal AirTimeBreakdownData(bool percentagesArePossible)
        {
            ItsPercentagesArePossibleFlag = percentagesArePossible;
        }
    }
}
