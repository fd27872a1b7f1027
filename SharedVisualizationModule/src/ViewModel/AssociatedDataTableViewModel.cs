/*
 * Builds the rows of a table of packet groups from the filtered packets, grouped by the selected
 * group type, and keeps the table's row selection in step with node selection elsewhere. The
 * constructor wires the grid's commands and subscribes to node selection, filter, group type and
 * clear events. Filter, group type and clear events, and every sort or alias edit, go through
 * Rebuild, which regroups the rows, applies aliases, reapplies the stored sort for the current
 * group type and clears the selection. Row selection publishes NodeSelectedEvent, and
 * OnNodeSelected, receiving that event, maps a group back to a row index.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Filters.Interfaces;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Services;
using SharedVisualizationModule.Events;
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
        private SubscriptionToken _filtersChangedSub;
        private SubscriptionToken _groupTypeChangedSub;
        private SubscriptionToken _clearAllDataSub;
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
        /// <summary>
        /// A value of -1 means no row is selected. Rebuild and OnNodeSelected set it and raise
        /// change notification themselves, because this auto-property raises none.
        /// </summary>
        public int ItsSelectedIndex { get; set; }
        public ICommand ItsSelectionChangedCommandHandler { get; private set; }
        public ICommand ItsSortOrderChangedCommandHandler { get; private set; }

        /// <summary>
        /// The table's rows: the packets that pass the filters, grouped by the selected group type.
        /// </summary>
        public List<PacketGroup> ItsRows { get; private set; }

        private readonly IPacketsFilterService _packetsFilterService;
        private readonly WiFiAccessPointContainer _accessPoints;
        private readonly ApAliasService _aliases;
        private readonly AliasWindowViewModel _aliasWindowViewModel;

        [ImportingConstructor]
        public AssociatedDataTableViewModel(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer,
            IAppSettingsAccessor appSettingsAccessor, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer,
            IPacketsFilterService packetsFilterService, WiFiAccessPointContainer accessPoints, ApAliasService aliases,
            AliasWindowViewModel aliasWindowViewModel)
        {
            _eventAggregator = eventAggregator;
            _packetCollectionContainer = packetCollectionContainer;
            _appSettingsAccessor = appSettingsAccessor;
            _selectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
            _packetsFilterService = packetsFilterService;
            _accessPoints = accessPoints;
            _aliases = aliases;
            _aliasWindowViewModel = aliasWindowViewModel;
            ItsBssidColumnStates = new Dictionary<string, bool>();
            ItsClientColumnStates = new Dictionary<string, bool>();
            ItsSubframeColumnStates = new Dictionary<string, bool>();
            // Selection change and double click both run Select, so either one publishes the row
            // as the active node.
            ItsSelectionChangedCommandHandler = new DelegateCommand<object>(Select);
            ItsMouseDoubleClickCommandHandler = new DelegateCommand<object>(Select);
            // The command parameter must be a DataGridColumn. Any other non-null object throws on
            // the cast.
            ItsSortOrderChangedCommandHandler = new DelegateCommand<object>(column => Sort((DataGridColumn)column));
            // A null parameter passes the cast and EditAlias returns at once. A non-null object
            // that is not a PacketGroup throws.
            ItsEditAliasCommandHandler = new DelegateCommand<object>(row => EditAlias((PacketGroup)row));
            _selectedNodeViewModelChangedSub = eventAggregator.GetEvent<NodeSelectedEvent>().Subscribe(OnNodeSelected);
            // These three events ignore their payload and rebuild the whole table.
            _filtersChangedSub = eventAggregator.GetEvent<FiltersChangedEvent>().Subscribe(args => Rebuild());
            _groupTypeChangedSub = eventAggregator.GetEvent<GroupTypeChangedEvent>().Subscribe(args => Rebuild());
            _clearAllDataSub = eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => Rebuild());
            // Builds the rows once, so the table has data before any event arrives.
            Rebuild();
        }

        private void Rebuild()
        {
            // The group type is read again on every rebuild, so a change made through the
            // synchronizer takes effect here.
            ItsSelectedGroupType = _selectedGroupTypeSynchronizer.ItsSelectedGroupType;
            var rows = PacketGroup.GroupBy(_packetsFilterService.ItsFilteredPackets, ItsSelectedGroupType, _accessPoints.ItsAccessPoints);
            rows.ForEach(_aliases.ShowAlias);
            // Any group type other than Bssid or Client uses the subframe sort slots. For example,
            // after a Client column is sorted descending, a rebuild in Client mode sorts by that
            // column, descending.
            var sortColumn = ItsSelectedGroupType == GroupType.Bssid ? _currentBssidSortColumn
                : ItsSelectedGroupType == GroupType.Client ? _currentClientSortColumn : _currentSubframeSortColumn;
            var sortDirection = ItsSelectedGroupType == GroupType.Bssid ? _currentBssidSortDirection
                : ItsSelectedGroupType == GroupType.Client ? _currentClientSortDirection : _currentSubframeSortDirection;
            // Until a column has been clicked for this group type, the rows keep the order GroupBy
            // gives them. After that they are sorted by the column's SortMemberPath.
            ItsRows = sortColumn == null ? rows : PacketGroup.Sort(rows, sortColumn.SortMemberPath, sortDirection == ListSortDirection.Descending);
            // Row indexes from the old list do not hold for the new one, so the selection is
            // cleared on every rebuild, including one caused by a sort or an alias edit.
            ItsSelectedIndex = -1;
            // An empty property name signals that all properties changed, so the view rereads the
            // rows, the selected index and the group type together.
            RaisePropertyChanged(string.Empty);
            if (sortColumn != null)
            {
                // Shows the stored direction in the column header. A table that has never been
                // sorted keeps its headers unmarked.
                sortColumn.SortDirection = sortDirection;
            }
        }

        /// <summary>
        /// A node of the table's group type, picked in the pies or the table, selects its row.
        /// </summary>
        private void OnNodeSelected(PacketGroup group)
        {
            // Rows are matched by name. A group of another type, or a name with no matching row,
            // gives -1, which clears the selection.
            ItsSelectedIndex = group.ItsGroupType == ItsSelectedGroupType ? ItsRows.FindIndex(row => row.ItsName == group.ItsName) : -1;
            RaisePropertyChanged(nameof(ItsSelectedIndex));
        }

        /// <summary>
        /// The row becomes the active selection, as an arc of the pies does.
        /// </summary>
        private void Select(object row)
        {
            // Grid parameters that are null or not a PacketGroup publish nothing.
            if (row is PacketGroup)
            {
                _eventAggregator.GetEvent<NodeSelectedEvent>().Publish((PacketGroup)row);
            }
        }

        /// <summary>
        /// Sorts by the clicked column, the other way round when it is the column sorted by; each
        /// table keeps its own column and direction.
        /// </summary>
        private void Sort(DataGridColumn column)
        {
            var bssid = ItsSelectedGroupType == GroupType.Bssid;
            var client = ItsSelectedGroupType == GroupType.Client;
            var current = bssid ? _currentBssidSortColumn : client ? _currentClientSortColumn : _currentSubframeSortColumn;
            var currentDirection = bssid ? _currentBssidSortDirection : client ? _currentClientSortDirection : _currentSubframeSortDirection;
            // Example: a column that is already sorted ascending flips to descending when clicked
            // again. Any other click sorts ascending, whether it is a new column or the current
            // column while descending.
            var direction = current == column && currentDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            if (bssid)
            {
                // Only the BSSID table records the sort it had before this click.
                _lastBssidSortColumn = _currentBssidSortColumn;
                _lastBssidSortDirection = _currentBssidSortDirection;
                _currentBssidSortColumn = column;
                _currentBssidSortDirection = direction;
            }
            else if (client)
            {
                _currentClientSortColumn = column;
                _currentClientSortDirection = direction;
            }
            else
            {
                _currentSubframeSortColumn = column;
                _currentSubframeSortDirection = direction;
            }
            // Rebuild applies the new sort and also clears the selection.
            Rebuild();
        }

        /// <summary>
        /// Opens the alias editor for the row's BSSID, then shows the alias.
        /// </summary>
        private void EditAlias(PacketGroup row)
        {
            // A row with no access point has no BSSID to alias, so no editor opens.
            if (row?.ItsAccessPoint == null)
            {
                return;
            }
            // The shared alias view model is filled before the dialog opens. The new alias starts
            // as the current one, and the finished command saves whatever ItsNewAlias holds.
            _aliasWindowViewModel.ItsBssid = row.ItsAccessPoint.ItsBssid;
            _aliasWindowViewModel.ItsCurrentAlias = _aliases.GetAlias(row.ItsAccessPoint.ItsBssid.ItsValue);
            _aliasWindowViewModel.ItsNewAlias = _aliasWindowViewModel.ItsCurrentAlias;
            // ShowDialog blocks until the window closes, so the rebuild that follows sees any
            // alias that was saved.
            new AliasWindow { DataContext = _aliasWindowViewModel }.ShowDialog();
            Rebuild();
        }
    }
}
