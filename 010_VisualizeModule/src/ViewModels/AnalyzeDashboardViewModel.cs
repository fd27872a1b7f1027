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
        public AnalyzeDashboardViewModel(IEventAggregator eventAggregator, PacketModel.Interfaces.IPacketCollectionContainer packetCollectionContainer)
        {
            _EventAggregator = eventAggregator;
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
