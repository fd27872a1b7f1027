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

        /// <summary>
        /// The load's progress out of 100.
        /// </summary>
        public Tuple<int, int> ProgressRange { get; set; }
        public bool ItsProcessingActiveFlag { get; set; }

        /// <summary>
        /// Why the last capture file could not be loaded; null when it was.
        /// </summary>
        public string ItsLoadErrorMessage
        {
            get { return _loadErrorMessage; }
            set { SetPropertyAndNotify(nameof(ItsLoadErrorMessage), ref _loadErrorMessage, value); }
        }

        private string _loadErrorMessage;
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
    

        private readonly SubscriptionToken[] _subscriptions;

        [ImportingConstructor]
        public VisualizeDashboardViewModel(IEventAggregator eventAggregator, ProcessingProgressNotifier progressNotifier,
            PacketModel.Interfaces.IPacketCollectionContainer packetCollectionContainer)
        {
            _EventAggregator = eventAggregator;
            _progressNotifer = progressNotifier;
            ProgressRange = Tuple.Create(0, 100);
            _progressNotifer.PropertyChanged += (sender, args) =>
            {
                ItsProcessingActiveFlag = _progressNotifer.ItsActiveFlag;
                ProgressRange = Tuple.Create((int)(_progressNotifer.ItsValue * 100), 100);
                RaisePropertyChanged(string.Empty);
            };
            _subscriptions = new[]
            {
                eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => CanBecomeActive(packetCollectionContainer.ItsPackets.Count > 0)),
                eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args =>
                {
                    ItsLoadErrorMessage = null;
                    CanBecomeActive(false);
                })
            };
        }

        private void CanBecomeActive(bool canBecomeActive)
        {
            ItsCanBecomeActiveFlag = canBecomeActive;
            RaisePropertyChanged(nameof(ItsCanBecomeActiveFlag));
        }

        public void Dispose()
        {
            foreach (var subscription in _subscriptions)
            {
                subscription.Dispose();
            }
        }
    }
}
