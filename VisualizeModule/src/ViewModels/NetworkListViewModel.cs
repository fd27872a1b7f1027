using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Input;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Analyzer.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi;
using Filters.Services;
using RalnoVan.Shared.CoreWiFi;


namespace VisualizeModule.ViewModels
{
    [Export]
    public class NetworkListViewModel : NotificationObject, IDisposable
    {
        #region Public Variables

        #region Commands

        public ICommand ItsApStarredCommand { get; set; }
        public ICommand ItsSearchCommand { get; set; }

        #endregion

        #region Properties

        public ObservableCollection<WiFiAccessPoint> ItsFilteredAccessPointCollection { get; set; }
 
        public Duration ItsSearchEventTimeDelay { get; set; }

        public string ItsSearchText { get; set; }

        #endregion

        #endregion Public Variables

        #region Private Variables

        #region Services / Aggregators

        private readonly AnalyzerService _analyzerService;
        private readonly IEventAggregator _eventAggregator;

        #endregion

        #region Fields

        private ObservableCollection<WiFiAccessPoint> _accessPointCollection;
        private List<WiFiAccessPoint> _lastWiFiSortedList;

        private Duration _searchEventTimeDelay;
        private string _searchText;

        #endregion

        #region Services / Containers / Repos

        private readonly WiFiAccessPointContainer _wiFiAccessPointContainer;

        #endregion

        #region Services

        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private readonly IUnilyticsLogger _unilyticsLogger;

        #endregion

        #region Commands

        private ICommand _apStarredCommand;
        private ICommand _searchCommand;

        #endregion

        #region Static

        private static Predicate<WiFiAccessPoint> _hideAllUnassociatedApClientsPredicate;

        private static Predicate<WiFiAccessPoint> _hideAllHiddenAccessPointsPredicate;

        private static Predicate<WiFiAccessPoint> _searchPredicate;

        #endregion

        #endregion Private Variables
    

        private readonly SubscriptionToken _packetsUpdatedToken;

        [ImportingConstructor]
        public NetworkListViewModel(AnalyzerService analyzerService, IEventAggregator eventAggregator, WiFiAccessPointContainer wiFiAccessPointContainer,
            SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer, IUnilyticsLogger unilyticsLogger)
        {
            _analyzerService = analyzerService;
            _eventAggregator = eventAggregator;
            _wiFiAccessPointContainer = wiFiAccessPointContainer;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _unilyticsLogger = unilyticsLogger;
            ItsSearchEventTimeDelay = new Duration(TimeSpan.FromMilliseconds(300));
            ItsSearchCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(Search);
            ItsApStarredCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand<object>(accessPoint =>
                ((WiFiAccessPoint)accessPoint).ItsSelectedFlag = !((WiFiAccessPoint)accessPoint).ItsSelectedFlag);
            _packetsUpdatedToken = eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => Search());
            eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => Search());
            Search();
        }

        /// <summary>
        /// The loaded access points whose SSID or BSSID holds ItsSearchText, sorted.
        /// </summary>
        private void Search()
        {
            _lastWiFiSortedList = _wiFiAccessPointContainer.Search(ItsSearchText);
            ItsFilteredAccessPointCollection = new ObservableCollection<WiFiAccessPoint>(_lastWiFiSortedList);
            RaisePropertyChanged(nameof(ItsFilteredAccessPointCollection));
        }

        public void Dispose()
        {
            _packetsUpdatedToken.Dispose();
        }
    }
}
