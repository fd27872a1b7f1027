/*
 * Registers a Prism module that places the visualize and analyze dashboards and their child views
 * into named regions, and loads each stopped capture's file into the packet model. The constructor
 * receives the event aggregator, packet container and visualize dashboard view model, and
 * subscribes to the capture-stopped event. Initialize, called by Prism's module loading, uses only
 * the imported views and the region manager. A one-slot semaphore lets capture-stopped handlers
 * run one load at a time, and a failed load becomes an error message on the visualize dashboard
 * view model. Dispose ends the subscription.
 */
using Infrastructure;
using RalnoVan.Analyzer;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;
using SharedVisualizationModule;
using SharedVisualizationModule.ViewModel;
using System;
using System.ComponentModel.Composition;
using System.Windows;
using VisualizeModule.ViewModels;
using VisualizeModule.Views;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RalnoVan.Tests")]

namespace VisualizeModule
{
    /// <summary>
    /// The dependency attributes make Prism initialize the named modules before this one.
    /// </summary>
    [RalnoVanModule(typeof(VisualizeModuleDefinition), Guid = "B9680801-B2F4-4F83-B6BF-E7A68DA8DE0A")]
    [ModuleDependency("SharedVisualizationModuleDefinition")]
    [ModuleDependency("AnalyzerModuleDefinition")]
    public class VisualizeModuleDefinition : IModule, IDisposable
    {
        /// <summary>
        /// MEF sets the imported fields after the importing constructor returns, so only Initialize
        /// and later calls can rely on them.
        /// </summary>
        [Import]
        private IAppSettingsAccessor _settings;
        [Import]
        private IEventAggregator _eventAggregator;
        [Import]
        private VisualizeDashboardView _visualizeDashboardView;
        [Import]
        private ChannelObservationsView _channelObservationsView;
        [Import]
        private IRegionManager _regionManager;
        [Import]
        private AssociatedDataTableViewModel _dataTableViewModel;
        [Import]
        private TreepiesView _treepiesView;
        [Import]
        private SharedViewsDistributor _sharedViewsLoader;
        [Import]
        private IReportBuilderService _reportBuilderService;
        [Import]
        private ParentActiveSelectionViewModel _parentActiveSelectionViewModel;
        [Import]
        private FileDetailsView _fileDetailsView;
        [Import]
        private FileDetailsViewModel _fileDetailsViewModel;
        [Import]
        private NetworkListView _networkListView;
        [Import]
        private AnalyzeDashboardView _analyzeDashboardView;
        [Import]
        private VisualizeDashboardViewModel _visualizeDashboardViewModel;
        [Import]
        private AnalyzeDashboardViewModel _analyzeDashboardViewModel;
        [Import]
        private CrashRecoveryDashboardNavigator _crashRecoveryService;

        /// <summary>
        /// True from the moment a load holds the semaphore until LoadAsync has handed back its task
        /// or thrown.
        /// </summary>
        private bool _resamplingFileStarting;

        private readonly PacketModel.Interfaces.IPacketCollectionContainer _packetCollectionContainer;

        /// <summary>
        /// Kept so Dispose can end the capture-stopped subscription.
        /// </summary>
        private readonly SubscriptionToken _captureStoppedToken;

        /// <summary>
        /// One load at a time: a capture stopped during a load is loaded after it.
        /// </summary>
        private readonly System.Threading.SemaphoreSlim _loading = new System.Threading.SemaphoreSlim(1);

        /// <summary>
        /// A stopped capture's file is loaded into the packet model.
        /// </summary>
        [ImportingConstructor]
        internal VisualizeModuleDefinition(IEventAggregator eventAggregator, PacketModel.Interfaces.IPacketCollectionContainer packetCollectionContainer,
            VisualizeDashboardViewModel visualizeDashboardViewModel)
        {
            _eventAggregator = eventAggregator;
            _packetCollectionContainer = packetCollectionContainer;
            _visualizeDashboardViewModel = visualizeDashboardViewModel;
            // Subscribing here means capture-stopped events are handled from creation on, before
            // Initialize; the handler touches only fields set here or by initializers.
            _captureStoppedToken = eventAggregator.GetEvent<RalnoVan.PacketCapture.Events.CaptureStoppedEvent>().Subscribe(OnCaptureStopped);
        }

        /// <summary>
        /// A file that cannot be read ends the load with a message that says so.
        /// </summary>
        private async void OnCaptureStopped(string captureFilePath)
        {
            // A capture that stops while a load runs waits here, so at most one load runs at a
            // time.
            await _loading.WaitAsync();
            _resamplingFileStarting = true;
            try
            {
                // If LoadAsync throws before returning a task, the assignment after the catch
                // clears the flag instead.
                var load = _packetCollectionContainer.LoadAsync(captureFilePath);
                _resamplingFileStarting = false;
                // Awaiting rethrows a failed load's exception, so synchronous and asynchronous
                // failures both reach the catch.
                await load;
            }
            catch (Exception exception)
            {
                // The handler is async void, so the publisher cannot await it; the error is kept
                // here as a message on the dashboard view model.
                _visualizeDashboardViewModel.ItsLoadErrorMessage = "The capture file could not be read: " + exception.Message;
            }
            // Placed after the catch, these lines run after a successful load and after a caught
            // failure, letting the next waiting load start.
            _resamplingFileStarting = false;
            _loading.Release();
        }

        /// <summary>
        /// The two dashboards into the workflow tabs, and the views into their regions.
        /// </summary>
        public void Initialize()
        {
            // Each call looks its region up by name in the region manager, so the name must match
            // a region registered with it.
            _regionManager.AddToRegion(ShellRegionNames.WorkflowTabRegion, _visualizeDashboardView);
            _regionManager.AddToRegion(ShellRegionNames.WorkflowTabRegion, _analyzeDashboardView);
            // Five visualize regions take views from the shared views distributor; the treepies
            // view is this module's own import.
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeFiltersViewRegion, _sharedViewsLoader.ItsFiltersView);
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeProgressViewRegion, _sharedViewsLoader.ItsProgressView);
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeTreepiesRegion, _treepiesView);
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeSlidieComboRegion, _sharedViewsLoader.ItsSlidieComboView);
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeRingInfoRegion, _sharedViewsLoader.ItsActiveSelectionView);
            _regionManager.AddToRegion(VisualizeDashboardRegionNames.VisualizeDataTableRegion, _sharedViewsLoader.ItsAssociatedDataTableView);
            _regionManager.AddToRegion(AnalyzeDashboardRegionNames.AnalyzeFileInfoRegion, _fileDetailsView);
            // The analyze progress region gets a ProgressView created here, while the visualize
            // progress region gets the distributor's instance.
            _regionManager.AddToRegion(AnalyzeDashboardRegionNames.AnalyzeProgressViewRegion, new global::Infrastructure.Views.ProgressView());
            _regionManager.AddToRegion(AnalyzeDashboardRegionNames.AnalyzeNetworksTableRegion, _networkListView);
            _regionManager.AddToRegion(AnalyzeDashboardRegionNames.AnalyzeObservationsRegion, _channelObservationsView);
        }

        public void Dispose()
        {
            // Later capture-stopped events no longer start loads on this instance.
            _captureStoppedToken.Dispose();
        }
    }
}
