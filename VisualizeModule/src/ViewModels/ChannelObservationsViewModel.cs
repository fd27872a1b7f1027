using System;
using RalnoVan.Analyzer.Models;
using RalnoVan.Analyzer.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger.Interfaces;
using Microsoft.Practices.Prism.Regions;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;

namespace VisualizeModule.ViewModels
{
    [Export]
    public class ChannelObservationsViewModel : RalnoVan.Infrastructure.ViewModels.NotificationObject, IReportRegistar, IDisposable
    {
        #region Private Variables

        #region Events / Containers

        private readonly AnalyzerService _analyzerService;
        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region Fields

        private ObservableCollection<ChannelObservationReport> _channelObservationReports;

        private bool _hasSelectedAccessPointsFlag;

        private bool _processingActiveFlag;

        [Import]
        private IRegionManager _regionManager;

        private IReportBuilderService _reportBuilderService;

        public readonly object _reportLock = new object();

        #endregion

        #endregion //Private Variables

        #region Public Variables

        #region Properties

        public ObservableCollection<ChannelObservationReport> ItsChannelObservationReports { get; set; }
        public bool ItsHasSelectedAccessPointsFlag { get; set; }
        public bool ItsProgressFlag { get; set; }

        [Import]
        public IReportBuilderService ItsReportBuilderService { get; set; }

        #endregion

        #endregion

    

        private readonly SubscriptionToken _analyzeStartedToken;

        [ImportingConstructor]
        public ChannelObservationsViewModel(AnalyzerService analyzerService, IEventAggregator eventAggregator)
        {
            _analyzerService = analyzerService;
            _eventAggregator = eventAggregator;
            ItsChannelObservationReports = new ObservableCollection<ChannelObservationReport>();
            _analyzeStartedToken = eventAggregator.GetEvent<RalnoVan.Analyzer.AnalyzeStartedEvent>().Subscribe(args =>
            {
                ItsProgressFlag = true;
                RaisePropertyChanged(nameof(ItsProgressFlag));
            });
            _analyzerService.ChannelObservationReportsAvailableEvent += OnReportsAvailable;
            eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => OnReportsAvailable(this, new ObservationReportEventArgs(new ChannelObservationReport[0])));
        }

        /// <summary>
        /// The reports of the starred access points; none when nothing is starred.
        /// </summary>
        private void OnReportsAvailable(object sender, ObservationReportEventArgs args)
        {
            ItsChannelObservationReports = new ObservableCollection<ChannelObservationReport>(args.ItsReports);
            ItsHasSelectedAccessPointsFlag = args.ItsReports.Count > 0;
            ItsProgressFlag = false;
            RaisePropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            _analyzeStartedToken.Dispose();
            _analyzerService.ChannelObservationReportsAvailableEvent -= OnReportsAvailable;
        }
    }
}
