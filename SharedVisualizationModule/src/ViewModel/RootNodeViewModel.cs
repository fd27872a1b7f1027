/*
 * Carries the date range and airtime flag for the root node. The two-argument constructor chains
 * to the one-argument one, so ItsAirTimeIsInvalid stays false when it is omitted.
 */
using PacketModel.Services;

namespace SharedVisualizationModule.ViewModel
{
    public class RootNodeViewModel
    {
        private DateRange _dateRange;
        private bool _airTimeIsInvalid;

        public RootNodeViewModel(DateRange dateRange, bool airTimeIsInvalid) : this(dateRange)
        {
            ItsAirTimeIsInvalid = airTimeIsInvalid;
        }
        public RootNodeViewModel(DateRange dateRange)
        {
            ItsDateRange = dateRange;
        }

        public DateRange ItsDateRange { get; private set; }

        public bool ItsAirTimeIsInvalid { get; private set; }
    }
}
