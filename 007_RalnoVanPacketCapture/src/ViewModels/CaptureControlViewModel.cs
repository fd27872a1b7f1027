using CaptureModule;
using CaptureModule.Interfaces;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.Properties;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics.Eventing.Reader;
using System.Windows;
using System.Windows.Input;
using Color = System.Windows.Media.Color;

namespace RalnoVan.PacketCapture.ViewModels
{
    /// <summary>
    /// Exported under its concrete type only; importers of the view model name this class.
    /// </summary>
    [Export(typeof(CaptureControlViewModel))]
    public class CaptureControlViewModel : NotificationObject, IDisposable
    {
        private bool _disposedFlag;
        private ICaptureHandler _activeCaptureHandler;
        private List<CaptureDevice> _captureDeviceList;
        private readonly IEventAggregator _eventAggregator;
        private readonly IAppSettingsAccessor _settingsAccessor;
        /// <summary>
        /// The first and second handlers and the full handler collection are separate fields;
        /// _activeCaptureHandler holds whichever one is in use.
        /// </summary>
        private readonly ICaptureHandler _firstCaptureHandler;
        private readonly ICaptureHandler _secondCaptureHandler;
        private readonly ICaptureFileSaver _captureFileSaver;
        private readonly IProcessInterCommunication _processInterCommunication;
        private readonly AdministratorService _administratorService;
        private string _noConfigurableDeviceHeader;
        private string _noConfigurableDeviceMessage;
        private bool _deviceDetectedFlag;
        private string _lastCaptureFilePath;
        /// <summary>
        /// Subscription tokens are kept so the subscriptions can be released when the view model is
        /// disposed.
        /// </summary>
        private SubscriptionToken _captureStoppedToken;
        private bool _multipleDevicesFlag;
        private bool _configurationAvailableFlag;
        private SubscriptionToken _fileSavedToken;
        private readonly IEnumerable<ICaptureHandler> _captureHandlers;
        private bool _stopEnabledFlag;
        private bool _bondingSupportedFlag;
        private bool _supportsMultipleCaptureStreamsFlag;
        private bool _showRestartFlag;
        private string _captureFileName;
        private string _fullCaptureFilePath;
        private bool _showInstallDriverFlag;
        private bool _showOpenExplorerFlag;
        private bool _trimDataPacketsFlag;
        private bool _supportsTrimmingDataFlag;
        private ICommand _startCommand;
        private ICommand _stopCommand;
        private ICommand _restartAsAdminCommand;
        private ICommand _installDriverCommand;
        private ICommand _openFileExplorerCommand;

        public string ItsNoConfigurableDeviceHeader { get; set; }

        public string ItsNoConfigurableDeviceMessage { get; set; }

        public bool ItsDeviceDetectedFlag { get; set; }

        public List<CaptureDevice> ItsCaptureDeviceList { get; set; }

        public bool ItsMultipleDevicesFlag { get; set; }

        public ICommand ItsStartCommand { get; set; }

        public ICommand ItsStopCommand { get; set; }

        public ICommand ItsRestartAsAdminCommand { get; set; }

        public ICommand ItsInstallDriverCommand { get; set; }

        public bool ItsConfigurationAvailableFlag { get; set; }

        public bool ItsStopEnabledFlag { get; set; }

        public bool ItsBondingSupportedFlag { get; set; }

        public bool ItsSupportsMultipleCaptureStreamsFlag { get; set; }

        public bool ItsShowRestartFlag { get; set; }

        public bool ItsShowInstallDriverFlag { get; set; }

        public string ItsCaptureFileName { get; set; }

        public string ItsFullCaptureFilePath { get; set; }

        public bool ItsShowOpenExplorerFlag { get; set; }

        public ICommand ItsOpenFileExplorerCommand { get; set; }

        /// <summary>Flag for whether to trim data packets when capturing</summary>
        public bool ItsTrimDataPacketsFlag { get; set; }

        public bool ItsSupportsTrimmingDataFlag { get; set; }

        /// <summary>
        /// Must equal the trimDataPackets property name in Settings, because settings are looked up
        /// by this string.
        /// </summary>
        public const string TRIM_DATA_PACKETS_SETTINGS_KEY = "trimDataPackets";

        /// <summary>
        /// The two bands a capture channel can fall in.
        /// </summary>
        public enum ChannelBandEnum
        {
            TwoGhz, FiveGhz
        }

        /// <summary>
        /// Must equal the preferredCaptureChannel property name in Settings; that setting defaults
        /// to 44.
        /// </summary>
        public const string PREFERRED_CAPTURE_CHANNEL_SETTINGS_KEY = "preferredCaptureChannel";
    

        public void Dispose()
        {
            if (_disposedFlag)
            {
                return;
            }
            _disposedFlag = true;
            _captureStoppedToken?.Dispose();
            _fileSavedToken?.Dispose();
        }
    }
}
