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
    

        /// <summary>
        /// Holds no subscription or cancellation source of its own yet.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
