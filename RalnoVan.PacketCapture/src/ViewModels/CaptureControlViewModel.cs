/*
 * Drives the capture controls: it lists the adapters of the two imported capture handlers, maps
 * each adapter to the handler that reported it, and starts and stops a capture on the selected
 * adapter's handler. Start hands the new capture file to the file saver and publishes
 * CaptureStartedEvent. Stop first asks the saver whether the unsaved file may be let go, then
 * stops the handler, lets the saver copy the file, and publishes CaptureStoppedEvent, which this
 * class also handles to list the adapters again. Listing is skipped while a capture runs, so the
 * mapping and the selection stay fixed until the stop. The public properties raise no change
 * notice by themselves, so each step that sets them ends with one notice for all of them.
 */
using CaptureModule;
using CaptureModule.Interfaces;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.PacketCapture.Events;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.Properties;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Win32.SafeHandles;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Linq;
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

        /// <summary>
        /// Names the setup of the Realtek adapter's driver.
        /// </summary>
        public const string DRIVER_SETUP_PATH_SETTINGS_KEY = "driverSetupPath";

        private readonly PacketCaptureCommandLineOptions _options;
        private readonly Dictionary<CaptureDevice, ICaptureHandler> _deviceHandlers = new Dictionary<CaptureDevice, ICaptureHandler>();
        private CaptureDevice _selectedCaptureDevice;

        /// <summary>
        /// Each handler is chosen by its contract name. ListDevices runs last because it reads
        /// _options, _captureHandlers and the settings accessor, and all of these are assigned
        /// above it.
        /// </summary>
        [ImportingConstructor]
        public CaptureControlViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor settingsAccessor,
            [Import("AirpcapCaptureHandler")] ICaptureHandler firstCaptureHandler,
            [Import("RealtekCaptureHandler")] ICaptureHandler secondCaptureHandler,
            ICaptureFileSaver captureFileSaver, IProcessInterCommunication processInterCommunication,
            AdministratorService administratorService, PacketCaptureCommandLineOptions options)
        {
            _eventAggregator = eventAggregator;
            _settingsAccessor = settingsAccessor;
            _firstCaptureHandler = firstCaptureHandler;
            _secondCaptureHandler = secondCaptureHandler;
            // Device listing walks this array, so only adapters of these two handlers can be
            // listed and selected.
            _captureHandlers = new[] { firstCaptureHandler, secondCaptureHandler };
            _captureFileSaver = captureFileSaver;
            _processInterCommunication = processInterCommunication;
            _administratorService = administratorService;
            _options = options;
            // The setting is stored as a bool whose default is True; the cast throws
            // InvalidCastException if the stored value has another type.
            _trimDataPacketsFlag = (bool)_settingsAccessor.GetSetting(TRIM_DATA_PACKETS_SETTINGS_KEY);
            ItsStartCommand = new DelegateCommand(Start);
            ItsStopCommand = new DelegateCommand(Stop);
            // Opens the folder that holds the current capture file through the shell; after a
            // save, OnFileSaved points this at the folder of the saved copy.
            ItsOpenFileExplorerCommand = new DelegateCommand(() => Process.Start(new ProcessStartInfo(Path.GetDirectoryName(ItsFullCaptureFilePath)) { UseShellExecute = true }));
            ItsRestartAsAdminCommand = new DelegateCommand(_administratorService.RestartAsAdministrator);
            ItsInstallDriverCommand = new DelegateCommand(InstallDriver);
            // This is decided once, at construction, so the offer to restart does not change while
            // the view model lives.
            ItsShowRestartFlag = !_administratorService.IsRunningAsAdministrator();
            _captureStoppedToken = _eventAggregator.GetEvent<CaptureStoppedEvent>().Subscribe(OnCaptureStopped);
            _fileSavedToken = _eventAggregator.GetEvent<CaptureFileSavedEvent>().Subscribe(OnFileSaved);
            // Any change in the adapters lists them again, unless a capture is running.
            _eventAggregator.GetEvent<CaptureDevicesChangedEvent>().Subscribe(args => ListDevices());
            ListDevices();
        }

        /// <summary>
        /// The device to capture from; its handler becomes the active one.
        /// </summary>
        public CaptureDevice ItsSelectedCaptureDevice
        {
            get { return _selectedCaptureDevice; }
            set
            {
                _selectedCaptureDevice = value;
                // The value must be a key of _deviceHandlers, that is, an entry from the last
                // listing; any other device makes the indexer throw KeyNotFoundException, and null
                // clears the active handler.
                _activeCaptureHandler = value == null ? null : _deviceHandlers[value];
                // With no handler, all three capability flags fall back to false, so trimming,
                // bonding and multiple streams are offered only for a selected adapter whose
                // handler reports them.
                ItsSupportsTrimmingDataFlag = _activeCaptureHandler != null && _activeCaptureHandler.ItsTrimmingSupportedFlag;
                ItsBondingSupportedFlag = _activeCaptureHandler != null && _activeCaptureHandler.ItsBondingSupportedFlag;
                ItsSupportsMultipleCaptureStreamsFlag = _activeCaptureHandler != null && _activeCaptureHandler.ItsSupportsMultipleCaptureStreamsFlag;
                RaiseAllPropertiesChanged();
            }
        }

        /// <summary>Flag for whether to trim data packets when capturing; saved when changed</summary>
        public bool ItsTrimDataPacketsFlag
        {
            get { return _trimDataPacketsFlag; }
            set
            {
                _trimDataPacketsFlag = value;
                // The value is saved on every set, so the choice outlasts a restart; the handler
                // only receives it at the next Start.
                _settingsAccessor.SetSetting(TRIM_DATA_PACKETS_SETTINGS_KEY, value);
                RaisePropertyChanged(nameof(ItsTrimDataPacketsFlag));
            }
        }

        /// <summary>
        /// Lists the handlers' adapters again, each on the preferred channel, or the --channel
        /// switch's, where it has that channel; keeps the selected device while a capture runs.
        /// </summary>
        private void ListDevices()
        {
            // While a capture runs, the current mapping is kept, so neither the running handler
            // nor the selected device is replaced; OnCaptureStopped clears this flag before
            // calling here.
            if (ItsStopEnabledFlag)
            {
                return;
            }
            // A nonzero --channel switch wins over the saved preference; with no switch and the
            // default setting, the channel is 44.
            var channel = _options.ItsChannel != 0 ? _options.ItsChannel : (int)_settingsAccessor.GetSetting(PREFERRED_CAPTURE_CHANNEL_SETTINGS_KEY);
            // The mapping is rebuilt from scratch each time, so adapters that have gone drop out.
            _deviceHandlers.Clear();
            foreach (var handler in _captureHandlers)
            {
                foreach (var device in handler.ItsAdapterList)
                {
                    // With channel 44, an adapter that lists 36, 40, 44 and 48 is set to 44, while
                    // an adapter without 44 in its list keeps the channel it already had.
                    if (device.ItsSupportedChannels.Contains(channel))
                    {
                        device.ItsConfiguredChannel = channel;
                    }
                    // Dictionary.Add throws ArgumentException if the same device is reported
                    // twice, whether by one handler or by both.
                    _deviceHandlers.Add(device, handler);
                }
            }
            ItsCaptureDeviceList = _deviceHandlers.Keys.ToList();
            ItsDeviceDetectedFlag = ItsCaptureDeviceList.Count > 0;
            ItsMultipleDevicesFlag = ItsCaptureDeviceList.Count > 1;
            ItsConfigurationAvailableFlag = ItsDeviceDetectedFlag;
            // The driver install offer appears only when no adapter was found and the switch that
            // forbids Realtek driver installs is off.
            ItsShowInstallDriverFlag = !ItsDeviceDetectedFlag && !_options.ItsDoNotInstallRealtekDrivers;
            ItsNoConfigurableDeviceHeader = ItsDeviceDetectedFlag ? null : "No capture adapter found";
            ItsNoConfigurableDeviceMessage = ItsDeviceDetectedFlag ? null : "Plug in an AirPcap or a Realtek USB adapter to capture.";
            // Setting the property rather than the field picks the handler and the capability
            // flags, and it raises the one change notice for everything set above; on an empty
            // list it selects null.
            ItsSelectedCaptureDevice = ItsCaptureDeviceList.FirstOrDefault();
        }

        private void Start()
        {
            // With no adapter selected, Start does nothing.
            if (_activeCaptureHandler == null)
            {
                return;
            }
            // Trimming is asked of the handler only when the user wants it and the handler
            // supports it; for example, wanted but unsupported gives false.
            _activeCaptureHandler.ItsTrimDataPacketsFlag = ItsTrimDataPacketsFlag && ItsSupportsTrimmingDataFlag;
            // A failed start leaves all state and flags as they were.
            if (!_activeCaptureHandler.StartCapture(_selectedCaptureDevice))
            {
                return;
            }
            // The file name is read after StartCapture succeeds, and the saver takes charge of
            // that file before the start is announced.
            _lastCaptureFilePath = _activeCaptureHandler.ItsCaptureFileName;
            _captureFileSaver.NotifyThatPacketCaptureWasStarted(_lastCaptureFilePath);
            ItsFullCaptureFilePath = _lastCaptureFilePath;
            ItsCaptureFileName = Path.GetFileName(_lastCaptureFilePath);
            ItsStopEnabledFlag = true;
            ItsShowOpenExplorerFlag = true;
            // Configuration is locked while capturing; the ListDevices call after the stop unlocks
            // it again.
            ItsConfigurationAvailableFlag = false;
            RaiseAllPropertiesChanged();
            // CaptureDetailsViewModel handles this event to begin its once-a-second refresh.
            _eventAggregator.GetEvent<CaptureStartedEvent>().Publish(_lastCaptureFilePath);
        }

        private void Stop()
        {
            // Choosing Cancel in the saver's prompt, or closing the save dialog without choosing a
            // place, keeps the capture running.
            if (!ItsStopEnabledFlag || !_captureFileSaver.CanContinueWithCaptureDestroyingOperation())
            {
                return;
            }
            // The handler stops writing before the saver copies the file. The saver's
            // CaptureFileSavedEvent therefore reaches OnFileSaved before the stop event below
            // lists the devices again.
            _activeCaptureHandler.StopCapture();
            _captureFileSaver.NotifyThatPacketCaptureWasStopped();
            // This view model handles its own stop event, in OnCaptureStopped.
            _eventAggregator.GetEvent<CaptureStoppedEvent>().Publish(_lastCaptureFilePath);
        }

        private void OnCaptureStopped(string captureFilePath)
        {
            // This flag must be cleared before ListDevices, which returns early while it is set.
            ItsStopEnabledFlag = false;
            ListDevices();
        }

        private void OnFileSaved(string savedFilePath)
        {
            // Points the shown name and the explorer command at the saved copy instead of the
            // working file.
            ItsFullCaptureFilePath = savedFilePath;
            ItsCaptureFileName = Path.GetFileName(savedFilePath);
            RaiseAllPropertiesChanged();
        }

        private void InstallDriver()
        {
            // The default value is a bare file name, so File.Exists resolves it against the
            // process's current directory.
            var setup = (string)_settingsAccessor.GetSetting(DRIVER_SETUP_PATH_SETTINGS_KEY);
            if (File.Exists(setup))
            {
                Process.Start(new ProcessStartInfo(setup) { UseShellExecute = true });
                return;
            }
            // When the setup is missing, the reason replaces the no-adapter message shown to the
            // user.
            ItsNoConfigurableDeviceMessage = "The adapter driver's setup is not there: " + setup;
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The view's properties are set together; an empty name tells the view they all changed.
        /// </summary>
        private void RaiseAllPropertiesChanged()
        {
            RaisePropertyChanged(string.Empty);
        }


        /// <summary>
        /// Repeat calls return at once; only the stop and file-saved subscriptions are released
        /// here.
        /// </summary>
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
