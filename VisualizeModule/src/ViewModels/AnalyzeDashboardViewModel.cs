using System;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using Infrastructure.Enums;
using RalnoVan.Infrastructure.Windows.Interfaces;

namespace VisualizeModule.ViewModels
{
    [Export]
    class AnalyzeDashboardViewModel : NotificationObject, IDashboardView
    {
        #region Public Variables

        #region Properties

        public bool ItsCanBecomeActiveFlag { get; set; }
        public string ItsTabTag { get; set; }

        /// <summary>
        /// The load's progress out of 100, while ItsProcessingActiveFlag.
        /// </summary>
        public Tuple<int, int> ProgressRange { get; private set; }
        public bool ItsProcessingActiveFlag { get { return _processingActiveFlag; } }

        public string ItsTitle
        {
            get { return "Analyze"; }
        }

        #endregion

        #region Consts

        private const string ANALYZE = "_analyze";

        #endregion

        #endregion

        #region Private Variables

        #region Fields

        private bool _processingActiveFlag;

        #endregion

        #region Services / Aggregators

        private readonly IEventAggregator _EventAggregator;

        private string _titlebarModifier;

        [ImportingConstructor]
        public AnalyzeDashboardViewModel(IEventAggregator eventAggregator, PacketModel.Interfaces.IPacketCollectionContainer packetCollectionContainer,
            global::Infrastructure.ViewModels.ProcessingProgressNotifier progressNotifier)
        {
            _EventAggregator = eventAggregator;
            progressNotifier.PropertyChanged += (sender, args) =>
            {
                _processingActiveFlag = progressNotifier.ItsActiveFlag;
                ProgressRange = Tuple.Create((int)(progressNotifier.ItsValue * 100), 100);
                RaisePropertyChanged(string.Empty);
            };
            eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => CanBecomeActive(packetCollectionContainer.ItsPackets.Count > 0));
            eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => CanBecomeActive(false));
        }

        private void CanBecomeActive(bool canBecomeActive)
        {
            ItsCanBecomeActiveFlag = canBecomeActive;
            RaisePropertyChanged(nameof(ItsCanBecomeActiveFlag));
        }

        #endregion

        #endregion
    }
}
