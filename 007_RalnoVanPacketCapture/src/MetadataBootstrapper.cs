using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.Services;
using RalnoVan.PacketCapture.Views;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;
using System.Windows;

namespace RalnoVan.PacketCapture
{
    /// <summary>
    /// Exported under the IAppSettingsAccessor contract, so importers of that interface, such as
    /// CaptureControlViewModel, receive this class.
    /// </summary>
    [Export(typeof(IAppSettingsAccessor))]
    public class PacketCaptureSettingsAccessor : IAppSettingsAccessor
    {
        /// <summary>
        /// Matches the user-scoped settingsUpgradeRequired setting, whose default is True.
        /// </summary>
        private const string SETTINGS_UPGRADE_KEY = "settingsUpgradeRequired";
    }

    /// <summary>
    /// Describes this program to the licence module, which imports it.
    /// </summary>
    [Export(typeof(IAppInfoBase))]
    public class PacketCaptureAppInfo : IAppInfoBase
    {
    }

    [Export]
    public class PacketCaptureUIComposer
    {
        /// <summary>
        /// Filled by MEF after construction, so these views are null inside the constructor.
        /// </summary>
        [Import] private CaptureControlView _captureControlView;
        [Import] private CaptureDetailsView _captureDetailsView;
        private readonly CaptureDashboardView _captureDashboardView;
        private readonly IRegionManager _regionManager;
    }
}
