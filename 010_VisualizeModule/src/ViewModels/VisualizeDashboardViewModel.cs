using System;
using System.ComponentModel.Composition;
using System.Windows;
using Infrastructure.Enums;
using Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.Infrastructure.Windows.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace VisualizeModule.ViewModels
{
    [Export]
    class VisualizeDashboardViewModel : NotificationObject, IDashboardView, IDisposable
    {
        #region Public Variables

        #region Properties

        public bool ItsCanBecomeActiveFlag { get; set; }
        public Tuple<int, int> ProgressRange { get; set; }
        public bool ItsProcessingActiveFlag { get; set; }
        public string ItsTabTag { get; set; }

        public string ItsTitle
        {
            get { return "Visualize"; }
        }

        #endregion
        #region Consts

        private const string VISUALIZE = "_visualize";

        #endregion

        #endregion

        #region Private Variables

        #region Fields

        private bool _processingActiveFlag;
        private bool _canBecomeActiveFlag;

        #endregion

        #region Services / Aggregators

        private readonly IEventAggregator _EventAggregator;
        private readonly ProcessingProgressNotifier _progressNotifer;

        private string _titlebarModifier;
        private Tuple<int, int> _progressRange;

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
