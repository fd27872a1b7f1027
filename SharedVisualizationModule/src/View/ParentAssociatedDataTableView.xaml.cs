/*
 * Shows one of five table views, chosen by ItsSelectedGroupType of the shared
 * AssociatedDataTableViewModel. MEF injects all five tables and the view model. Once they are in,
 * OnImportsSatisfied picks the table and picks it again on every property change of the view
 * model. BSSID, client, ESSID and radio each map to their own table, and any other group type
 * falls through to the subframe table.
 */
using Filters.Models;
using RalnoVan.ReportBuilder;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.Shared.CoreWiFi.Interfaces;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;
using PacketModel;
using PacketModel.Interfaces;
using SharedVisualizationModule.ViewModel;
using Filters.Services;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for ParentAssociatedDataTableView.xaml
    /// </summary>
    [Export]
    public partial class ParentAssociatedDataTableView : IReportControlsHost, IPartImportsSatisfiedNotification
    {
        public static readonly DependencyProperty BssidListProperty = DependencyProperty.Register(
           "BssidList", typeof(object), typeof(ParentAssociatedDataTableView),
           new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ClientListProperty = DependencyProperty.Register(
            "ClientList", typeof(object), typeof(ParentAssociatedDataTableView),
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty BssidGroupListProperty = DependencyProperty.Register(
            "BssidGroupList", typeof(JsonObservableCollection<Filters.Models.Node>), typeof(ParentAssociatedDataTableView),
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Shares the subframe table's property through AddOwner, with a null default for this
        /// owner.
        /// </summary>
        public static readonly DependencyProperty SubframeListProperty = SubframeAssociatedDataTableView.SubframeListProperty.AddOwner(
            typeof(ParentAssociatedDataTableView),
            new FrameworkPropertyMetadata(null));

        #region Fields and Properties

        /// <summary>
        /// MEF sets these before OnImportsSatisfied runs, which is why the first ShowTable call
        /// happens there and not in a constructor.
        /// </summary>
        [Import] private BssidAssociatedDataTableView _itsBssidTableView;

        [Import] private ClientAssociatedDataTableView _itsClientTableView;

        [Import] private EssidAssociatedDataTableView _itsEssidTableView;

        [Import] private RadioAssociatedDataTableView _itsRadioTableView;

        [Import] private SubframeAssociatedDataTableView _itsSubframeTableView;

        [Import] private AssociatedDataTableViewModel itsViewModel;

        private SelectedGroupTypeSynchronizer _selectedGroupTypeItsChangedHandler;

        #endregion

        public void OnImportsSatisfied()
        {
            ShowTable();
            // Any property change re-evaluates the table, whichever property it was.
            itsViewModel.PropertyChanged += (sender, args) => ShowTable();
        }

        /// <summary>
        /// The table of the selected group type.
        /// </summary>
        private void ShowTable()
        {
            var groupType = itsViewModel.ItsSelectedGroupType;
            // Example: GroupType.Essid shows the ESSID table. Casting one branch to object lets
            // the conditional mix the different table view types.
            Content = groupType == GroupType.Bssid ? _itsBssidTableView : groupType == GroupType.Client ? _itsClientTableView
                : groupType == GroupType.Essid ? _itsEssidTableView : groupType == GroupType.Radio ? (object)_itsRadioTableView : _itsSubframeTableView;
        }
    }
}
