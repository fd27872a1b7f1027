/*
 * Polls two capture handlers for their adapters on a thread-pool timer and publishes
 * CaptureDevicesChangedEvent when the combined list changes. Start takes a first snapshot string,
 * then starts the timer. Each tick rebuilds the string and compares it with the stored one.
 * Dispose waits for any running tick to finish.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using CaptureModule.Interfaces;
using RalnoVan.PacketCapture.Events;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.PacketCapture.Services
{
    [Export]
    public class DeviceMonitor : IDisposable
    {
        #region Variables (static, protected, and private)

        /// <summary>
        /// How often, in milliseconds, the adapters are compared.
        /// </summary>
        private const int MinimumDetectingTime = 537;

        private readonly IEventAggregator _eventAggregator;

        private readonly ICaptureHandler[] _captureHandlers;

        private string _lastAdapters;

        private Timer _timer;

        #endregion

        [ImportingConstructor]
        public DeviceMonitor(IEventAggregator eventAggregator,
            [Import("AirpcapCaptureHandler")] ICaptureHandler firstCaptureHandler,
            [Import("RealtekCaptureHandler")] ICaptureHandler secondCaptureHandler)
        {
            _eventAggregator = eventAggregator;
            _captureHandlers = new[] { firstCaptureHandler, secondCaptureHandler };
        }

        /// <summary>
        /// Every MinimumDetectingTime milliseconds, compares the handlers' adapters with the last
        /// ones and publishes CaptureDevicesChangedEvent when they differ.
        /// </summary>
        public void Start()
        {
            // The snapshot is taken before the timer starts, so adapters present at start raise no
            // event on the first tick.
            _lastAdapters = ListAdapters();
            _timer = new Timer(state =>
            {
                var adapters = ListAdapters();
                if (adapters != _lastAdapters)
                {
                    _lastAdapters = adapters;
                    _eventAggregator.GetEvent<CaptureDevicesChangedEvent>().Publish(EventArgs.Empty);
                }
            }, null, MinimumDetectingTime, MinimumDetectingTime);
        }

        /// <summary>
        /// Stops the comparisons, waiting for one that is running.
        /// </summary>
        public void Dispose()
        {
            // If Start was never called there is no timer, and Dispose does nothing.
            if (_timer != null)
            {
                using (var stopped = new ManualResetEvent(false))
                {
                    _timer.Dispose(stopped);
                    // Timer.Dispose(WaitHandle) signals once callbacks have finished, so waiting
                    // here means no publish happens after Dispose returns.
                    stopped.WaitOne();
                }
            }
        }

        private string ListAdapters()
        {
            // Handlers reporting index 0 named A and index 2 named B give "0 A;2 B". Any change in
            // an index, a name or their order changes the text.
            return string.Join(";", _captureHandlers.SelectMany(handler => handler.ItsAdapterList).Select(device => device.ItsDeviceIndex + " " + device.ItsName));
        }
    }
}
