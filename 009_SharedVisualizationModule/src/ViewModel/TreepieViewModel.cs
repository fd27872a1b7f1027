using System;
using System.Collections.Generic;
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
        /// <summary>
        /// Indexes of the arc categories; they must match the order in which arc values are
        /// produced.
        /// </summary>
        private const int ARC_BYTES = 0;
        private const int ARC_PACKETS = 1;
        private const int ARC_RETRY_PACKETS = 2;
        private const int ARC_BROADCAST_PACKET = 3;

        private bool _itsArcVisibilityFlag;
        /// <summary>
        /// True while the pies show the top level; other views use it to show or hide the back
        /// control.
        /// </summary>
        private bool _itsAtHomeFlag;
        private bool _itsClearOldTreepiesInViewFlag;
        /// <summary>
        /// Set on first Dispose so later event callbacks and a second Dispose do nothing.
        /// </summary>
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
        /// <summary>
        /// Changed to hand the highlight from one pie to the next when the user drills into an arc.
        /// </summary>
        private bool _itsTorchTransferedFlag;
        private SubscriptionToken _itsAirTimeCalculatedToken;
        private SubscriptionToken _itsSelectedFilterChangedToken;
        private SubscriptionToken _itsResetTriggerToken;
        /// <summary>
        /// Maps each pie type to its position in ItsTreepies; it must be rebuilt whenever that list
        /// changes.
        /// </summary>
        private Dictionary<TreepieTypeEnum, int> _itsTreepieIndexDictionary;
        /// <summary>
        /// Cancels background arc calculations that a newer packet update makes stale.
        /// </summary>
        private CancellationTokenSource _itsCancellationTokenSource;
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IWorkflowStatusProvider _itsWorkflowStatusProvider;
        private readonly IUnilyticsLogger _itsUnilyticsLogger;
        private SubscriptionToken _itsWorkflowStatusToken;
        private ICommand _itsSwitchCommand;
        private double _itsTreepieRadius;
        private List<TreepieBaseViewModel> _itsTreepies;
        /// <summary>
        /// False suspends drawing of the pies while data is still being loaded or cleared.
        /// </summary>
        private bool _itsVisualizeTreepieFlag;

        public bool ItsArcVisibilityFlag { get; set; }
        public bool ItsAtHomeFlag { get; set; }
        public bool ItsClearOldTreepiesInViewFlag { get; set; }
        public Arc ItsHighlightedArc { get; set; }
        public Arc ItsSelectedArc { get; set; }
        public TreepieTypeEnum ItsSelectedTreepie { get; set; }
        public bool ItsSplashTextVisibilityFlag { get; set; }
        public ICommand ItsSwitchCommand { get; private set; }
        public bool ItsTorchTransferedFlag { get; set; }
        public double ItsTreepieRadius { get; set; }
        public List<TreepieBaseViewModel> ItsTreepies { get; private set; }
        public bool ItsVisualizeTreepieFlag { get; set; }
    }
}
