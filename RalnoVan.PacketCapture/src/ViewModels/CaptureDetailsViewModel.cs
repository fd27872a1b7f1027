/*
 * Shows live figures for the running capture. On CaptureStartedEvent it records the file and the
 * start time and launches a background loop that calls Refresh about once a second until its
 * cancellation source is cancelled. Refresh reads the packet count from the imported counter, the
 * file's size and the elapsed time, and formats them for the view. CaptureStoppedEvent cancels the
 * loop and refreshes once more for the final figures, and CaptureFileSavedEvent sends later size
 * readings to the saved copy.
 */
using RalnoVan.Infrastructure.Events;
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using RalnoVan.PacketCapture.Events;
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

        private string _captureFilePath;

        private DateTime _captureStart;

        [ImportingConstructor]
        public CaptureDetailsViewModel(IEventAggregator eventAggregator, IProcessInterCommunication processInterCommunication)
        {
            _eventAggregator = eventAggregator;
            _iProcessInterCommunication = processInterCommunication;
            _eventAggregator.GetEvent<CaptureStartedEvent>().Subscribe(OnCaptureStarted);
            _captureStopperToken = _eventAggregator.GetEvent<CaptureStoppedEvent>().Subscribe(OnCaptureStopped);
            _fileSavedToken = _eventAggregator.GetEvent<CaptureFileSavedEvent>().Subscribe(path => _captureFilePath = path);
        }

        private void OnCaptureStarted(string captureFilePath)
        {
            _captureFilePath = captureFilePath;
            _captureStart = DateTime.Now;
            ItsCaptureInProgressFlag = true;
            _durationCancellationTokenSource = new CancellationTokenSource();
            var token = _durationCancellationTokenSource.Token;
            // The token is checked only between the one-second delays, so the loop can run up to
            // about a second after cancellation. A new source for each start gives each capture
            // its own loop.
            Task.Run(async () =>
            {
                while (!token.IsCancellationRequested)
                {
                    Refresh();
                    await Task.Delay(1000);
                }
            });
        }

        private void OnCaptureStopped(string captureFilePath)
        {
            _durationCancellationTokenSource.Cancel();
            ItsCaptureInProgressFlag = false;
            // This last refresh gives the figures at the moment of stopping, because the loop may
            // already have exited.
            Refresh();
        }

        /// <summary>
        /// The packet count, the file's size in KB and the time since the start.
        /// </summary>
        private void Refresh()
        {
            _lastTotalPackets = ItsTotalPackets;
            // The count comes from the shared LivePacketCounter, not from this class.
            ItsTotalPackets = ItsLivePacketCounter.ItsCapturedPacketCount;
            // A capture file that does not exist yet is read as 0 bytes.
            _fileSize = File.Exists(_captureFilePath) ? new FileInfo(_captureFilePath).Length : 0;
            _lastDisplayFileSize = _displayFileSize;
            // Integer division truncates: 1,536,000 bytes gives 1500, shown with the culture's
            // grouping as 1,500 KB, and 1023 bytes gives 0 KB.
            _displayFileSize = (_fileSize / OneKB).ToString("N0") + " KB";
            ItsFileSizeString = _displayFileSize;
            _duration = DateTime.Now - _captureStart;
            // hh is only the hours part of the span, so after 25 hours the text starts again from
            // 01.
            ItsDurationString = _duration.ToString(@"hh\:mm\:ss");
            RaisePropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            _captureStopperToken?.Dispose();
            _fileSavedToken?.Dispose();
            // Cancelling here stops a loop that is still running if disposal comes during a
            // capture.
            _durationCancellationTokenSource?.Cancel();
            _durationCancellationTokenSource?.Dispose();
        }
    }
}
