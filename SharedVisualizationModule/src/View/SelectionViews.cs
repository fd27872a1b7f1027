using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Details of the selected access point.
    /// </summary>
    public class BssidActiveSelectionView : UserControl
    {
        /// <summary>
        /// Registered as object with a null default and no change callback, so any value is
        /// accepted and setting it triggers nothing in this class.
        /// </summary>
        public static readonly DependencyProperty BssidNodeProperty = DependencyProperty.Register(
            "BssidNode", typeof(object), typeof(BssidActiveSelectionView), new FrameworkPropertyMetadata(null));

        public BssidActiveSelectionView()
        {
            // The access point and client views pass true; the frame type, network name and radio
            // views pass false.
            Content = SelectionLines.Node(true);
        }
    }

    /// <summary>
    /// Details of the selected client or group.
    /// </summary>
    public class ClientActiveSelectionView : UserControl
    {
        public static readonly DependencyProperty ClientNodeProperty = DependencyProperty.Register(
            "ClientNode", typeof(object), typeof(ClientActiveSelectionView), new FrameworkPropertyMetadata(null));

        public ClientActiveSelectionView()
        {
            Content = SelectionLines.Node(true);
        }
    }

    /// <summary>
    /// Details of the selected frame type.
    /// </summary>
    public class SubframeActiveSelectionView : UserControl
    {
        public static readonly DependencyProperty SubframeNodeProperty = DependencyProperty.Register(
            "SubframeNode", typeof(object), typeof(SubframeActiveSelectionView), new FrameworkPropertyMetadata(null));

        public SubframeActiveSelectionView()
        {
            Content = SelectionLines.Node(false);
        }
    }

    /// <summary>
    /// Details of the selected network name.
    /// </summary>
    public class EssidActiveSelectionView : UserControl
    {
        public EssidActiveSelectionView()
        {
            Content = SelectionLines.Node(false);
        }
    }

    /// <summary>
    /// Details of the selected radio.
    /// </summary>
    public class RadioActiveSelectionView : UserControl
    {
        public RadioActiveSelectionView()
        {
            Content = SelectionLines.Node(false);
        }
    }

    /// <summary>
    /// Details of the whole capture, when nothing is selected.
    /// </summary>
    public class RootActiveSelectionView : UserControl
    {
        public RootActiveSelectionView()
        {
            // The arguments alternate a label and a path. Every path starts at
            // ItsRootNodeViewModel, which ParentActiveSelectionViewModel exposes and replaces on
            // each Show, so these lines follow whatever root that view model last built.
            Content = SelectionLines.Create("Start", "ItsRootNodeViewModel.ItsDateRange.ItsStart", "End", "ItsRootNodeViewModel.ItsDateRange.ItsEnd",
                "Airtime unknown for some packets", "ItsRootNodeViewModel.ItsAirTimeIsInvalid");
        }
    }

    /// <summary>
    /// The table of network names.
    /// </summary>
    [Export]
    public class EssidAssociatedDataTableView : UserControl
    {
        /// <summary>
        /// MEF creates this view only through this constructor, injecting the view model it binds
        /// the table to.
        /// </summary>
        [ImportingConstructor]
        public EssidAssociatedDataTableView(SharedVisualizationModule.ViewModel.AssociatedDataTableViewModel viewModel)
        {
            var grid = AssociatedDataTables.Create(viewModel, false);
            // The handler is created before the grid becomes Content and is not kept in a field.
            // All three table views hand it the view model's ItsSubframeColumnStates rather than a
            // per-table state.
            new RalnoVan.Infrastructure.Windows.Services.DataGridSettingsHandler(grid, viewModel.ItsSubframeColumnStates);
            Content = grid;
        }
    }

    /// <summary>
    /// The table of radios.
    /// </summary>
    [Export]
    public class RadioAssociatedDataTableView : UserControl
    {
        [ImportingConstructor]
        public RadioAssociatedDataTableView(SharedVisualizationModule.ViewModel.AssociatedDataTableViewModel viewModel)
        {
            var grid = AssociatedDataTables.Create(viewModel, false);
            new RalnoVan.Infrastructure.Windows.Services.DataGridSettingsHandler(grid, viewModel.ItsSubframeColumnStates);
            Content = grid;
        }
    }

    /// <summary>
    /// The table of frame types.
    /// </summary>
    [Export]
    public class SubframeAssociatedDataTableView : UserControl
    {
        [ImportingConstructor]
        public SubframeAssociatedDataTableView(SharedVisualizationModule.ViewModel.AssociatedDataTableViewModel viewModel)
        {
            var grid = AssociatedDataTables.Create(viewModel, false);
            new RalnoVan.Infrastructure.Windows.Services.DataGridSettingsHandler(grid, viewModel.ItsSubframeColumnStates);
            Content = grid;
        }
        /// <summary>
        /// Static, so it is registered once for the type however the members are ordered in the
        /// class.
        /// </summary>
        public static readonly DependencyProperty SubframeListProperty = DependencyProperty.Register(
            "SubframeList", typeof(object), typeof(SubframeAssociatedDataTableView), new FrameworkPropertyMetadata(null));
    }
}
