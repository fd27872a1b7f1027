/*
 * Switches this view's content between selection views by the group type of the node selected in
 * ParentActiveSelectionViewModel. The root, BSSID, client, ESSID and radio views are built once in
 * the constructor and reused. Any other group type gets a new SubframeActiveSelectionView on each
 * switch. After MEF injects the view model, OnImportsSatisfied makes it the data context, shows
 * the current node, and picks the view again on every property change of the view model. Three of
 * the dependency properties are shared with the child views through AddOwner, so one property
 * identity serves both types.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.ReportBuilder;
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
    /// Interaction logic for ParentActiveSelectionView.xaml
    /// </summary>
    [Export]
    public partial class ParentActiveSelectionView : IReportControlsHost, IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// AddOwner reuses the BSSID child view's property instead of registering a new one, and
        /// the metadata given here sets a null default for this owner.
        /// </summary>
        public static readonly DependencyProperty BssidNodeProperty = BssidActiveSelectionView.BssidNodeProperty.AddOwner(
            typeof(ParentActiveSelectionView), 
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ClientNodeProperty = ClientActiveSelectionView.ClientNodeProperty.AddOwner(
            typeof(ParentActiveSelectionView), 
            new FrameworkPropertyMetadata(null));

        /// <summary>
        /// Registered here rather than shared with a child view; it holds a Filters.Models.Node and
        /// defaults to null.
        /// </summary>
        public static readonly DependencyProperty BssidGroupNodeProperty = DependencyProperty.Register(
            "BssidGroupNode", typeof(Filters.Models.Node), typeof(ParentActiveSelectionView), 
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty SubframeNodeProperty = SubframeActiveSelectionView.SubframeNodeProperty.AddOwner(
            typeof (ParentActiveSelectionView), 
            new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty RootNodeProperty =
            DependencyProperty.Register("RootNode", typeof (IBaseSelectionNode), typeof (ParentActiveSelectionView),
                new FrameworkPropertyMetadata(null));

        #region Fields and Properties

        private readonly BssidActiveSelectionView _itsBssidActiveSelectionView;
        private readonly ClientActiveSelectionView _itsClientActiveSelectionView;
        private readonly EssidActiveSelectionView _itsEssidActiveSelectionView;
        private readonly ClientActiveSelectionView _itsGroupActiveSelectionView;
        private readonly RootActiveSelectionView _itsRootActiveSelectionView;
        private RadioActiveSelectionView _itsRadioActiveSelectionView;
        private SelectedGroupTypeSynchronizer _selectedGroupTypeItsChangedHandler;

        public string ItsContainerName { get; set; }

        public bool ItsContainerVisiblityFlag {get; set;}

        [Import]
        private ParentActiveSelectionViewModel itsViewModel { get; set; }

        #endregion

        public ParentActiveSelectionView()
        {
            _itsBssidActiveSelectionView = new BssidActiveSelectionView();
            _itsClientActiveSelectionView = new ClientActiveSelectionView();
            _itsEssidActiveSelectionView = new EssidActiveSelectionView();
            _itsRadioActiveSelectionView = new RadioActiveSelectionView();
            _itsRootActiveSelectionView = new RootActiveSelectionView();
        }

        public void OnImportsSatisfied()
        {
            // Set before ShowNode so that a child view placed as Content inherits this data
            // context, unless that child sets its own.
            DataContext = itsViewModel;
            ShowNode();
            // Any property change of the view model, whatever its name, picks the view again.
            itsViewModel.PropertyChanged += (sender, args) => ShowNode();
        }

        /// <summary>
        /// The selection view of the picked node's kind, or the whole capture's with none.
        /// </summary>
        private void ShowNode()
        {
            var node = itsViewModel.ItsSelectedNodeViewModel;
            // When no node is selected, the group type is null, which selects the root view.
            var groupType = node == null ? (GroupType?)null : node.ItsSelectedGroupType;
            // Example: a node of GroupType.Client shows the reused client view. A type that
            // matches none of the comparisons builds a fresh subframe view on every call, so that
            // view keeps no state between switches. The object cast gives the conditional a common
            // type.
            Content = groupType == null ? _itsRootActiveSelectionView : groupType == GroupType.Bssid ? _itsBssidActiveSelectionView
                : groupType == GroupType.Client ? _itsClientActiveSelectionView : groupType == GroupType.Essid ? _itsEssidActiveSelectionView
                : groupType == GroupType.Radio ? _itsRadioActiveSelectionView : (object)new SubframeActiveSelectionView();
        }
    }
}
