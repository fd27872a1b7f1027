/*
 * Sets up the packet-capture program under Prism with MEF. The bootstrapper builds one catalog
 * from a fixed set of assemblies and adds the command-line options to the container. It then shows
 * the shell as the main window and starts the modules in dependency order. The other parts
 * exported here read and write user settings, describe the program, and place the capture views
 * into named regions.
 */
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.Services;
using RalnoVan.PacketCapture.Views;
using Microsoft.Practices.Prism.Regions;
using Microsoft.Practices.Prism.MefExtensions;
using Microsoft.Practices.Prism.Modularity;
using CaptureModule;
using RalnoVan.Infrastructure.Windows;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace RalnoVan.PacketCapture
{
    [Export(typeof(IAppSettingsAccessor))]
    public class PacketCaptureSettingsAccessor : IAppSettingsAccessor
    {
        /// <summary>
        /// The generated settings give this key a default of True, so the first access under a new
        /// settings version triggers an upgrade.
        /// </summary>
        private const string SETTINGS_UPGRADE_KEY = "settingsUpgradeRequired";

        /// <summary>
        /// Every read and write runs UpgradeOnce first, so values carried over from the last
        /// version are in place before any access. A key the settings do not define makes the
        /// indexer throw.
        /// </summary>
        public object GetSetting(string key)
        {
            UpgradeOnce();
            return Properties.Settings.Default[key];
        }

        public void SetSetting(string key, object value)
        {
            UpgradeOnce();
            Properties.Settings.Default[key] = value;
            // Each write is saved at once, so callers need no separate save step.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Brings the settings of the last version forward, once.
        /// </summary>
        private static void UpgradeOnce()
        {
            // The cast needs the setting to exist and to hold a bool.
            if ((bool)Properties.Settings.Default[SETTINGS_UPGRADE_KEY])
            {
                Properties.Settings.Default.Upgrade();
                // The flag is cleared after Upgrade, because Upgrade copies the previous values
                // over the current ones. Saving it means later calls and later runs skip the
                // upgrade.
                Properties.Settings.Default[SETTINGS_UPGRADE_KEY] = false;
                Properties.Settings.Default.Save();
            }
        }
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
        /// MEF fills these field imports after the importing constructor, so Compose works only
        /// once composition has finished.
        /// </summary>
        [Import] private CaptureControlView _captureControlView;
        [Import] private CaptureDetailsView _captureDetailsView;
        private readonly CaptureDashboardView _captureDashboardView;
        private readonly IRegionManager _regionManager;

        [ImportingConstructor]
        public PacketCaptureUIComposer(CaptureDashboardView captureDashboardView, IRegionManager regionManager)
        {
            _captureDashboardView = captureDashboardView;
            _regionManager = regionManager;
        }

        /// <summary>
        /// The capture views into the capture dashboard, and the dashboard into the shell.
        /// </summary>
        public void Compose()
        {
            // Each call looks up its region by name and throws if that name is not registered, so
            // all three regions must exist when Compose runs.
            _regionManager.AddToRegion(CaptureDashboardRegionNames.CaptureControlContentRegion, _captureControlView);
            _regionManager.AddToRegion(CaptureDashboardRegionNames.CaptureDetailsContentRegion, _captureDetailsView);
            _regionManager.AddToRegion(ShellRegionNames.CaptureDashboardRegion, _captureDashboardView);
        }
    }

    /// <summary>
    /// Composes the program: one container over its assemblies, holding the switches and the
    /// region manager; then the shell, then each module after the modules it depends on.
    /// </summary>
    public class MetadataBootstrapper : MefBootstrapper
    {
        /// <summary>
        /// Supplied by the caller and added to the container in ConfigureContainer, so any part can
        /// import it.
        /// </summary>
        private readonly PacketCaptureCommandLineOptions _options;

        public MetadataBootstrapper(PacketCaptureCommandLineOptions options)
        {
            _options = options;
        }

        protected override void ConfigureAggregateCatalog()
        {
            // Each entry is one type from an assembly to scan. A part in an assembly that is not
            // listed here cannot be imported.
            var assemblies = new[]
            {
                typeof(App), typeof(PacketCaptureCommandLineOptions), typeof(Filters.Models.FilterElement),
                typeof(Airpcap.AirpcapCaptureHandler), typeof(Analyzer.Services.AnalyzerService), typeof(Realtek.RealtekNative),
                typeof(PacketEngine.PacketCollector), typeof(PacketModel.WiFiAccessPointContainer),
                typeof(SharedVisualizationModule.SharedViewsDistributor), typeof(VisualizeModule.VisualizeModuleDefinition),
                typeof(EventAggregator), typeof(global::Infrastructure.Views.ProgressView), typeof(LicenseModule.Interfaces.RefusingLicenseServer),
                typeof(UnilyticsLogger.UnilyticsLogger)
            };
            foreach (var type in assemblies)
            {
                AggregateCatalog.Catalogs.Add(new AssemblyCatalog(type.Assembly));
            }
        }

        protected override void ConfigureContainer()
        {
            // Adds this exact options instance as the export for its type.
            Container.ComposeExportedValue(_options);
        }

        protected override DependencyObject CreateShell()
        {
            // The shell is resolved through the container, so its imports are satisfied before it
            // becomes the shell.
            return Container.GetExportedValue<Shell>();
        }

        protected override void InitializeShell()
        {
            // Shell holds what CreateShell returned, and the cast requires it to be a Window.
            Application.Current.MainWindow = (Window)Shell;
            Application.Current.MainWindow.Show();
        }

        protected override void InitializeModules()
        {
            // Keys each exported module by its ModuleName metadata. Two modules with the same name
            // make ToDictionary throw, and a module without that entry throws on the lookup.
            var modules = Container.GetExports<IModule, IDictionary<string, object>>()
                .ToDictionary(module => (string)module.Metadata["ModuleName"], module => module.Value);
            var initialized = new HashSet<string>();
            foreach (var name in modules.Keys)
            {
                Initialize(name, modules, initialized);
            }
        }

        /// <summary>
        /// Initializes the named module after its dependencies; a name that is no module of the
        /// program is skipped.
        /// </summary>
        private static void Initialize(string name, Dictionary<string, IModule> modules, HashSet<string> initialized)
        {
            IModule module;
            // A name joins the set before its dependencies run. For example, with the keys C then
            // A, where C depends on A, A initializes first, then C, and the later visit to A
            // returns here. In a cycle where A needs B and B needs A, B starts before A.
            if (!modules.TryGetValue(name, out module) || !initialized.Add(name))
            {
                return;
            }
            // Dependencies come from ModuleDependency attributes on the module's own class.
            foreach (var dependency in module.GetType().GetCustomAttributes<ModuleDependencyAttribute>())
            {
                Initialize(dependency.ModuleName, modules, initialized);
            }
            // Runs only after every dependency's Initialize has returned.
            module.Initialize();
        }
    }
}
