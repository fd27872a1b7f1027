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

    

        /// <summary>
        /// Holds no subscription or cancellation source of its own yet.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
