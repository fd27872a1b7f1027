/*
 * Holds a device monitor supplied by MEF composition and starts it on request; the monitor is not
 * started until Initialize is called after construction.
 */
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi;

namespace RalnoVan.PacketCapture.Services
{
    [Export]
    public class UsbDetectionServiceInitializer
    {
        #region Variables

        private readonly DeviceMonitor _deviceMonitor;

        #endregion

        [ImportingConstructor]
        public UsbDetectionServiceInitializer(DeviceMonitor deviceMonitor)
        {
            _deviceMonitor = deviceMonitor;
        }

        public void Initialize()
        {
            // Each call to Initialize passes straight through to Start on the monitor.
            _deviceMonitor.Start();
        }
    }
}
