/*
 * Backs the active-selection panel. It reads the filtered packets and builds a RootNodeViewModel
 * from their time range and an airtime-invalid flag, then wraps the picked PacketGroup in a
 * SelectedNodeViewModel. Filter and group-type changes clear the selection, while
 * NodeSelectedEvent shows the published group. Picking an access point inside the selected node
 * publishes that event again, so every route ends in Show.
 */
using System;
using System.ComponentModel.Composition;
using System.Linq;
using Filters.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Models;
using PacketModel;
using PacketModel.Services;
using SharedVisualizationModule.Events;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class ParentActiveSelectionViewModel : NotificationObject, IReportDelegate, IDisposable
    {
        private DateRange _presenceTimeRange;
        private readonly IEventAggregator _eventAggregator;
        private SubscriptionToken _dateChangedSub;
        private SubscriptionToken _requestJSONChangedSub;
        private SelectedNodeViewModel _selectedNodeViewModel;
        private RootNodeViewModel _rootNodeViewModel;
        private SubscriptionToken _selectionTabUpdatedSub;
        private readonly WiFiAccessPointContainer _wifiAccessPointContainer;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;

        public string ItsReportName { get; }
        public SelectedNodeViewModel ItsSelectedNodeViewModel { get; set; }
        public RootNodeViewModel ItsRootNodeViewModel { get; set; }

        private readonly Filters.Interfaces.IPacketsFilterService _packetsFilterService;
        private readonly ApAliasService _aliases;

        [ImportingConstructor]
        public ParentActiveSelectionViewModel(IEventAggregator eventAggregator, WiFiAccessPointContainer wifiAccessPointContainer,
            SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, Filters.Interfaces.IPacketsFilterService packetsFilterService, ApAliasService aliases)
        {
            _eventAggregator = eventAggregator;
            _wifiAccessPointContainer = wifiAccessPointContainer;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _packetsFilterService = packetsFilterService;
            _aliases = aliases;
            // These subscriptions are made before the first Show, which fills the root view at
            // once from whatever packets are filtered now.
            _dateChangedSub = eventAggregator.GetEvent<FiltersChangedEvent>().Subscribe(args => Show(null));
            _selectionTabUpdatedSub = eventAggregator.GetEvent<NodeSelectedEvent>().Subscribe(Show);
            eventAggregator.GetEvent<GroupTypeChangedEvent>().Subscribe(args => Show(null));
            Show(null);
        }

        /// <summary>
        /// The picked node, or with none the packets shown and their time range.
        /// </summary>
        private void Show(PacketGroup group)
        {
            var packets = _packetsFilterService.ItsFilteredPackets;
            _presenceTimeRange = DateRange.Of(packets);
            // Air time counts as invalid as soon as any filtered packet has a data rate of 0.
            ItsRootNodeViewModel = new RootNodeViewModel(_presenceTimeRange, packets.Any(packet => packet.ItsDataRateMbps == 0));
            if (group != null)
            {
                _aliases.ShowAlias(group);
            }
            ItsSelectedNodeViewModel = group == null ? null : new SelectedNodeViewModel(group, SelectAccessPoint);
            // An empty property name tells WPF bindings that every property changed, so both node
            // view models refresh together.
            RaisePropertyChanged(string.Empty);
        }

        private void SelectAccessPoint(RalnoVan.Shared.CoreWiFi.WiFiAccessPoint accessPoint)
        {
            var packets = _packetsFilterService.ItsFilteredPackets.Where(packet => packet.ItsBssid == accessPoint.ItsBssid.ItsValue);
            // Groups the chosen BSSID's filtered packets by BSSID and publishes the group. Single
            // throws unless exactly one group results, so the access point must have filtered
            // packets.
            _eventAggregator.GetEvent<NodeSelectedEvent>().Publish(
                PacketGroup.GroupBy(packets, RalnoVan.WiFi.Enums.GroupType.Bssid, _wifiAccessPointContainer.ItsAccessPoints).Single());
        }
    }
}
