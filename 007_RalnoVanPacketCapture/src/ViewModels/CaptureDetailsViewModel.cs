using RalnoVan.Infrastructure.Events;
using System;
using System.ComponentModel.Composition;
using System.Threading;
using CaptureModule.Services;
using CaptureModule.Interfaces;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.PacketCapture.ViewModels
{
    [Export]
    public class CaptureDetailsViewModel : NotificationObject, IDisposable
    {
        /// <summary>
        /// Set by MEF after construction, so it is null inside the constructor.
        /// </summary>
        [Import] private LivePacketCounter ItsLivePacketCounter;

        /// <summary>
        /// Starts at 0 so the first count reported is compared against an empty capture.
        /// </summary>
        private int _lastTotalPackets = 0;

        public string ItsFileSizeString { get; set; }

        public string ItsDurationString { get; set; }

        public int ItsTotalPackets { get; set; }

        public bool ItsCaptureInProgressFlag { get; set; }

        /// <summary>
        /// Bytes per kilobyte for the size text, for example 2048 bytes divided by 1024 gives 2.
        /// </summary>
        private const int OneKB = 1024;

        private string _displayFileSize;

        private string _lastDisplayFileSize;

        private readonly IEventAggregator _eventAggregator;

        private SubscriptionToken _captureStopperToken;

        private SubscriptionToken _fileSavedToken;

        /// <summary>
        /// Cancelling this source is the only shown means of stopping the duration work.
        /// </summary>
        private CancellationTokenSource _durationCancellationTokenSource;

        private bool _isDisposed;

        private long _fileSize;

        private TimeSpan _duration;

        private readonly IProcessInterCommunication _iProcessInterCommunication;
    

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _captureStopperToken?.Dispose();
            _fileSavedToken?.Dispose();
            _durationCancellationTokenSource?.Cancel();
            _durationCancellationTokenSource?.Dispose();
        }
    }
}
