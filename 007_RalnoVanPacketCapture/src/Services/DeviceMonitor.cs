using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.PacketCapture.Services
{
    [Export]
    public class DeviceMonitor
    {
        #region Variables (static, protected, and private)

        /// <summary>
        /// Minimum detection time; its unit is not stated in the shown code.
        /// </summary>
        private const int MinimumDetectingTime = 537;

        private readonly IEventAggregator _eventAggregator;

        #endregion
    }
}
