using System;
using System.ComponentModel.Composition;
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
        /// <summary>
        /// Injected dependencies, fixed for the object's lifetime.
        /// </summary>
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// These tokens identify the event subscriptions, and unsubscribing needs them.
        /// </summary>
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
    }
}
