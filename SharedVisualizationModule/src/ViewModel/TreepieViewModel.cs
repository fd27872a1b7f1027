/*
 * Builds the chain of pies that drills into packet groups. _itsPath holds the groups drilled into.
 * Rebuild asks PacketGroup.Drill for one group list per level, from the filtered packets, the
 * selected group type and the access points, and turns each list into a pie whose arcs are sized
 * by the selected measure. Selecting an arc cuts the path at that arc's pie, appends its group,
 * rebuilds and publishes NodeSelectedEvent, while GoBackTo trims the path. Filter changes rebuild
 * in place. Clearing data or changing the group type returns to the top pie. A requested measure
 * rebuilds with that measure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Filters.Interfaces;
using PacketModel;
using PacketModel.Services;
using SharedVisualizationModule.Events;
using System.ComponentModel.Composition;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using Infrastructure.Enums;
using Infrastructure.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Interfaces;
using SharedVisualizationModule.Constants;
using Filters.Services;
using DisplayColor = System.Windows.Media.Color;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public sealed partial class TreepieViewModel : NotificationObject, IDisposable
    {
        private const int ARC_BYTES = 0;
        private const int ARC_PACKETS = 1;
        private const int ARC_RETRY_PACKETS = 2;
        private const int ARC_BROADCAST_PACKET = 3;

        private bool _itsArcVisibilityFlag;
        private bool _itsAtHomeFlag;
        private bool _itsClearOldTreepiesInViewFlag;
        private bool _itsDisposedFlag;
        private readonly IEventAggregator _itsEventAggregator;
        private readonly IAppSettingsAccessor _itsAppSettingsAccessor;
        private SubscriptionToken _itsClearAllDataToken;
        private Arc _itsHighlightedArc;
        private TreepieTypeEnum _itsSelectedTreepie;
        private bool _itsSplashTextVisibilityFlag;
        private SubscriptionToken _itsNewApFoundToken;
        private readonly IPacketCollectionContainer _itsPacketCollectionContainer;
        private SubscriptionToken _itsPacketsUpdatedToken;
        private SubscriptionToken _itsChangeAppModeToken;
        private SubscriptionToken _itsChangePacketSourceModeToken;
        private Arc _itsSelectedArc;
        private bool _itsTorchTransferedFlag;
        private SubscriptionToken _itsAirTimeCalculatedToken;
        private SubscriptionToken _itsSelectedFilterChangedToken;
        private SubscriptionToken _itsResetTriggerToken;
        private Dictionary<TreepieTypeEnum, int> _itsTreepieIndexDictionary;
        private CancellationTokenSource _itsCancellationTokenSource;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IWorkflowStatusProvider _itsWorkflowStatusProvider;
        private readonly IUnilyticsLogger _itsUnilyticsLogger;
        private SubscriptionToken _itsWorkflowStatusToken;
        private ICommand _itsSwitchCommand;
        private double _itsTreepieRadius;
        private List<TreepieBaseViewModel> _itsTreepies;
        private bool _itsVisualizeTreepieFlag;

        public bool ItsArcVisibilityFlag { get; set; }

        /// <summary>
        /// Setting it goes home: the top pie only, with nothing selected.
        /// </summary>
        public bool ItsAtHomeFlag
        {
            get { return _itsAtHomeFlag; }
            set
            {
                // Setting false does nothing here; home is left only by selecting an arc.
                if (value)
                {
                    // GoBackTo(0) empties the path and clears the selected arc, and its Rebuild
                    // then sets the flag to true.
                    GoBackTo(0);
                }
            }
        }
        public bool ItsClearOldTreepiesInViewFlag { get; set; }
        public Arc ItsHighlightedArc { get; set; }
        /// <summary>
        /// Selecting an arc drills into it: the next pie splits its group by the next kind, in
        /// place of the pies below the arc's.
        /// </summary>
        public Arc ItsSelectedArc
        {
            get { return _itsSelectedArc; }
            set
            {
                // A value that is not a GroupArc, including null, is ignored, and so is an arc
                // that none of the current pies holds.
                var arc = value as GroupArc;
                var level = ItsTreepies.FindIndex(treepie => treepie.ItsArcList.Contains(arc));
                if (arc == null || level < 0)
                {
                    return;
                }
                _itsSelectedArc = arc;
                // Example: with path [A, B], an arc from pie 1, the pie of A's groups, trims the
                // path to [A] and then appends that arc's group C, giving [A, C]. Pie n shows the
                // groups inside path[n-1], so the pies below the selected arc are replaced.
                _itsPath.RemoveRange(level, _itsPath.Count - level);
                _itsPath.Add(arc.ItsGroup);
                _itsAtHomeFlag = false;
                // Flipped rather than set, so each selection changes its value.
                _itsTorchTransferedFlag = !_itsTorchTransferedFlag;
                // Rebuild notifies all properties before the event below goes out.
                Rebuild();
                // Subscribers receive the group after the pies already reflect the new path.
                _itsEventAggregator.GetEvent<NodeSelectedEvent>().Publish(arc.ItsGroup);
            }
        }

        /// <summary>
        /// The measure that sizes the arcs; changing it redraws the pies.
        /// </summary>
        public TreepieTypeEnum ItsSelectedTreepie
        {
            get { return _itsSelectedTreepie; }
            set
            {
                // There is no equality check, so setting the same measure still rebuilds.
                _itsSelectedTreepie = value;
                Rebuild();
            }
        }
        public bool ItsSplashTextVisibilityFlag { get; set; }
        public ICommand ItsSwitchCommand { get; private set; }
        public bool ItsTorchTransferedFlag { get { return _itsTorchTransferedFlag; } set { _itsTorchTransferedFlag = value; } }
        public double ItsTreepieRadius { get; set; }
        public List<TreepieBaseViewModel> ItsTreepies { get; private set; }
        public bool ItsVisualizeTreepieFlag { get; set; }

        /// <summary>
        /// The pies below the top one.
        /// </summary>
        public List<TreepieBaseViewModel> ItsDrillTreepies => ItsTreepies.Skip(1).ToList();

        private readonly IPacketsFilterService _itsPacketsFilterService;
        private readonly WiFiAccessPointContainer _itsAccessPoints;
        private SubscriptionToken _itsGroupTypeChangedToken;
        private SubscriptionToken _itsRequestChangeMainTreepieToken;

        /// <summary>
        /// The groups drilled into, from the top pie down.
        /// </summary>
        private readonly List<PacketGroup> _itsPath = new List<PacketGroup>();

        [ImportingConstructor]
        public TreepieViewModel(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor,
            IPacketCollectionContainer packetCollectionContainer, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer,
            IWorkflowStatusProvider workflowStatusProvider, IUnilyticsLogger unilyticsLogger, IPacketsFilterService packetsFilterService,
            WiFiAccessPointContainer accessPoints)
        {
            _itsEventAggregator = eventAggregator;
            _itsAppSettingsAccessor = appSettingsAccessor;
            _itsPacketCollectionContainer = packetCollectionContainer;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _itsWorkflowStatusProvider = workflowStatusProvider;
            _itsUnilyticsLogger = unilyticsLogger;
            _itsPacketsFilterService = packetsFilterService;
            _itsAccessPoints = accessPoints;
            // Starts at home with an empty path; the first Rebuild below keeps it that way.
            _itsAtHomeFlag = true;
            ItsTreepieRadius = 120;
            ItsArcVisibilityFlag = ItsVisualizeTreepieFlag = true;
            ItsTreepies = new List<TreepieBaseViewModel>();
            // The command parameter is unboxed to TreepieTypeEnum, so a null parameter or one of
            // another type throws.
            ItsSwitchCommand = new DelegateCommand<object>(measure => ItsSelectedTreepie = (TreepieTypeEnum)measure);
            // Filter changes keep the path and only rebuild, so a drill-down survives refiltering.
            // Clearing data or a group type change discards the path.
            _itsSelectedFilterChangedToken = eventAggregator.GetEvent<FiltersChangedEvent>().Subscribe(args => Rebuild());
            _itsClearAllDataToken = eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => GoBackTo(0));
            _itsGroupTypeChangedToken = eventAggregator.GetEvent<GroupTypeChangedEvent>().Subscribe(args => GoBackTo(0));
            _itsRequestChangeMainTreepieToken = eventAggregator.GetEvent<RequestChangeMainTreepieEvent>().Subscribe(measure => ItsSelectedTreepie = measure);
            // Built once here, so ItsTreepies holds the top pie before any event arrives.
            Rebuild();
        }

        /// <summary>
        /// Back to the pie at the level, dropping the selections below it.
        /// </summary>
        public void GoBackTo(int level)
        {
            // level must be between 0 and the path length, or RemoveRange throws. Example:
            // GoBackTo(1) on path [A, B, C] leaves [A].
            _itsPath.RemoveRange(level, _itsPath.Count - level);
            _itsAtHomeFlag = level == 0;
            // The field is cleared directly, which bypasses the drill logic in the ItsSelectedArc
            // setter.
            _itsSelectedArc = null;
            Rebuild();
        }

        /// <summary>
        /// The top pie of the packets that pass the filters, grouped by the selected group type,
        /// then one pie per group drilled into, of its packets that pass them.
        /// </summary>
        private void Rebuild()
        {
            var packets = (IEnumerable<ParserLibInterface.IPacketDescriptor>)_itsPacketsFilterService.ItsFilteredPackets;
            var groupType = _selectedGroupTypeSynchronizer.ItsSelectedGroupType;
            var levels = PacketGroup.Drill(packets, groupType, _itsPath, _itsAccessPoints.ItsAccessPoints);
            // Pie 0 is titled All, and pie n takes the name of _itsPath[n-1]. Drill must therefore
            // return at most one more list than there are path entries.
            ItsTreepies = levels.Select((groups, level) => Treepie(level == 0 ? "All" : _itsPath[level - 1].ItsName, groups)).ToList();
            // At home exactly when nothing is drilled into.
            _itsAtHomeFlag = _itsPath.Count == 0;
            // The splash check counts all loaded packets, not the filtered ones, so a filter that
            // hides everything leaves the splash off.
            ItsSplashTextVisibilityFlag = _itsPacketCollectionContainer.ItsPackets.Count == 0;
            // The empty name makes listeners read every property again, including ItsTreepies and
            // ItsDrillTreepies.
            RaisePropertyChanged(string.Empty);
        }

        /// <summary>
        /// One arc a group, sized by its share of the measure; the groups below TINY_CHUNK_ANGLE
        /// are one AggregateArc.
        /// </summary>
        private TreepieBaseViewModel Treepie(string title, List<PacketGroup> groups)
        {
            // The total includes every group, tiny or not, so when it is above zero all the
            // shares, aggregate included, add up to 1.
            var total = groups.Sum(group => group.Measure(_itsSelectedTreepie));
            var arcs = new List<Arc>();
            double preceding = 0, tiny = 0;
            var tinyData = new ArcData();
            foreach (var group in groups)
            {
                // A zero total gives each group a share of 0. If that is below TINY_CHUNK_ANGLE,
                // tiny stays 0 and no aggregate arc is added, which leaves the pie with no arcs.
                var share = total > 0 ? group.Measure(_itsSelectedTreepie) / total : 0;
                var data = new ArcData { ItsPacketCount = group.ItsPackets.Count, ItsBytes = group.ItsBytes, ItsTime = group.ItsAirTimeUs };
                // Example: a share of 0.004 is 1.44 degrees, and it joins the aggregate whenever
                // TINY_CHUNK_ANGLE is larger than that.
                if (share * 360 < Arc.TINY_CHUNK_ANGLE)
                {
                    tiny += share;
                    tinyData.ItsPacketCount += data.ItsPacketCount;
                    tinyData.ItsBytes += data.ItsBytes;
                    tinyData.ItsTime += data.ItsTime;
                    continue;
                }
                // Each arc gets its index among the drawn arcs (tiny groups take none), the summed
                // share of the arcs drawn before it, its own share and its counts.
                arcs.Add(new GroupArc(group, arcs.Count, preceding, share, data));
                preceding += share;
            }
            if (tiny > 0)
            {
                // The aggregate always comes after the other arcs. Example: shares of 0.7, 0.29,
                // 0.005 and 0.005, with the last two below the angle, give arcs of 0.7 and 0.29
                // plus one aggregate of 0.01 that follows a preceding share of 0.99.
                arcs.Add(new AggregateArc(preceding, tiny, tinyData, _itsSelectedTreepie));
            }
            // ItsOrigin and the air-time flag keep their defaults.
            return new TreepieBaseViewModel { ItsTitle = title, ItsArcList = arcs, ItsTreepieType = _itsSelectedTreepie };
        }
    }
}
