using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Filters.Services;
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Models;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using RalnoVan.WiFi.Interfaces;
using PacketModel;
using PacketModel.Interfaces;
using SharedVisualizationModule.View;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class AssociatedDataTableViewModel : NotificationObject, IReportDelegate, IDisposable
    {
        /// <summary>
        /// Each table keeps its own sort column and direction, so sorting one table leaves the
        /// others as they are.
        /// </summary>
        private DataGridColumn _currentBssidSortColumn;
        private ListSortDirection _currentBssidSortDirection;
        private DataGridColumn _currentClientSortColumn;
        private ListSortDirection _currentClientSortDirection;
        private DataGridColumn _currentSubframeSortColumn;
        private ListSortDirection _currentSubframeSortDirection;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// The BSSID table also keeps its previous sort, separate from its current one.
        /// </summary>
        private DataGridColumn _lastBssidSortColumn;
        private ListSortDirection _lastBssidSortDirection;
        private readonly IPacketCollectionContainer _packetCollectionContainer;
        /// <summary>
        /// These tokens identify the event subscriptions, and unsubscribing needs them.
        /// </summary>
        private SubscriptionToken _requestOpenSelectedAPActiveDetailsViewSub;
        private SubscriptionToken _requestOpenSelectedClientActiveDetailsViewSub;
        private int _selectedIndex;
        private SubscriptionToken _selectedNodeViewModelChangedSub;
        private SubscriptionToken _selectionTabUpdatedSub;
        /// <summary>
        /// Two separate token sources, so one background job can be cancelled without the other.
        /// </summary>
        private CancellationTokenSource _syncTokenSource;
        private CancellationTokenSource _tcs;
        private IAppSettingsAccessor _appSettingsAccessor;
        private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private GroupType _selectedGroupType;
        private ICommand _editAliasCommandHandler;
        /// <summary>
        /// Column visibility for each table, keyed by column name.
        /// </summary>
        private Dictionary<string, bool> _bssidColumnStates;
        private Dictionary<string, bool> _clientColumnStates;
        private Dictionary<string, bool> _subframeColumnStates;
        private ICommand _mouseDoubleClickCommandHandler;
        private ICommand _selectionChangedCommandHandler;
        private ICommand _sortOrderChangedCommandHandler;

        public ICommand ItsEditAliasCommandHandler { get; private set; }
        public Dictionary<string, bool> ItsBssidColumnStates { get; private set; }
        public Dictionary<string, bool> ItsClientColumnStates { get; private set; }
        public Dictionary<string, bool> ItsSubframeColumnStates { get; private set; }
        public ICommand ItsMouseDoubleClickCommandHandler { get; private set; }
        public string ItsReportName { get; }
        public GroupType ItsSelectedGroupType { get; private set; }
        public int ItsSelectedIndex { get; set; }
        public ICommand ItsSelectionChangedCommandHandler { get; private set; }
        public ICommand ItsSortOrderChangedCommandHandler { get; private set; }
    }
}
