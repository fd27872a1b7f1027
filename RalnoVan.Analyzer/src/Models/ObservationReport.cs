namespace RalnoVan.Analyzer.Models
{
    /// <summary>
    /// Container to hold a text-based markup for an observation.
    /// </summary>
    public class ObservationReport
    {
        /// <summary>
        /// Info and Action are stored exactly as given, with no escaping or validation, so callers
        /// must supply markup that is ready to display.
        /// </summary>
        private string itsInfo;
        private string itsAction;
        /// <summary>
        /// The setter is protected, so only derived types such as ObservationSolutionReport or
        /// ObservationTableReport can set the type. On a plain ObservationReport it keeps the
        /// enum's default value.
        /// </summary>
        private ObservationType itsObservationType;

        /// <summary>
        /// The markup to display as an "issue". 
        /// Example:
        ///   * <u>Another AP is on an adjacent AP</u>.Another AP is on an overlapping channel, 
        ///     channel 11, broadcasting in the same area as this AP. These two overlapping channels
        ///     may need to fight each other for their airtime; interference between them would 
        ///     necessitate retransmissions and decrease the throughput of both.
        ///   This observation might look something like this:
        ///   "Another AP is on an adjacent AP" - inserted as ItsIssue
        ///   "Another AP is on an overlapping channel, channel 11, broadcasting in the same area as this AP. These two overlapping channels may need to fight each other for their airtime; interference between them would necessitate retransmissions and decrease the throughput of both." - inserted as ItsInfo
        /// </summary>
        public string ItsInfo
        {
            get { return itsInfo; }
            set { itsInfo = value; }
        }

        /// <summary>
        /// The markup to display as an "action". 
        /// Example:
        /// * <u>Another AP is on an adjacent AP</u>.Another AP is on an overlapping channel, channel 
        ///   11, broadcasting in the same area as this AP. These two overlapping channels may need to
        ///   fight each other for their airtime; interference between them would necessitate 
        ///   retransmissions and decrease the throughput of both.
        /// This observation might look something like this:
        /// "channel 11" - inserted as ItsAction
        /// </summary>
        public string ItsAction
        {
            get { return itsAction; }
            set { itsAction = value; }
        }

        /// <summary>
        /// Issue or solution.
        /// </summary>
        public ObservationType ItsObservationType
        {
            get { return itsObservationType; }
            protected set { itsObservationType = value; }
        }
    }
}
