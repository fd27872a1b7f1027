using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Data;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Edits the alias of an access point.
    /// </summary>
    public partial class AliasWindow : Window
    {
        public AliasWindow()
        {
            InitializeComponent();
        }

        private void OnDone(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }

    /// <summary>
    /// The data grid of the table views, bound to the view model's rows and commands.
    /// </summary>
    internal static class AssociatedDataTables
    {
        public static DataGrid Create(AssociatedDataTableViewModel viewModel, bool withAccessPoint)
        {
            var grid = new DataGrid { AutoGenerateColumns = false, IsReadOnly = true };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(viewModel.ItsRows)) { Source = viewModel });
            grid.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(viewModel.ItsSelectedIndex)) { Source = viewModel });
            // These are pairs of column header and bound property path.
            var columns = withAccessPoint
                ? new[] { "Name", "ItsDisplayName", "SSID", "ItsSsid", "Access point", "ItsAccessPointName" }
                : new[] { "Name", "ItsDisplayName" };
            columns = columns.Concat(new[] { "Packets", "ItsPacketCount", "Bytes", "ItsBytes", "Airtime (µs)", "ItsAirTimeUs",
                "RSSI (dBm)", "ItsAverageRssi", "Channels", "ItsChannels" }).ToArray();
            // The step is 2, so the array must have an even length.
            for (var i = 0; i < columns.Length; i += 2)
            {
                // "0.#" shows at most one decimal: 3.14 becomes "3.1", and 42 stays "42". Sorting
                // uses the same path as the binding.
                grid.Columns.Add(new DataGridTextColumn { Header = columns[i], Binding = new Binding(columns[i + 1]) { StringFormat = "{0:0.#}" }, SortMemberPath = columns[i + 1] });
            }
            grid.Sorting += (sender, args) =>
            {
                // Marking the event handled stops the grid's own sort, so the view model alone
                // orders the rows.
                args.Handled = true;
                viewModel.ItsSortOrderChangedCommandHandler.Execute(args.Column);
            };
            // SelectedItem may be null when the selection is cleared.
            grid.SelectionChanged += (sender, args) => viewModel.ItsSelectionChangedCommandHandler.Execute(grid.SelectedItem);
            grid.MouseDoubleClick += (sender, args) => viewModel.ItsMouseDoubleClickCommandHandler.Execute(grid.SelectedItem);
            if (withAccessPoint)
            {
                var alias = new MenuItem { Header = "Alias..." };
                alias.Click += (sender, args) => viewModel.ItsEditAliasCommandHandler.Execute(grid.SelectedItem);
                // The alias menu exists only for grids with access point columns.
                grid.ContextMenu = new ContextMenu { Items = { alias } };
            }
            return grid;
        }
    }

    /// <summary>
    /// The active selection views' lines: a label and a bound value each.
    /// </summary>
    internal static class SelectionLines
    {
        public static StackPanel Create(params string[] labelsAndPaths)
        {
            var lines = new StackPanel { Margin = new Thickness(4) };
            for (var i = 0; i < labelsAndPaths.Length; i += 2)
            {
                var value = new TextBlock();
                // The label is part of the format, e.g. "Packets: 42". With no Source set, the
                // binding uses the DataContext.
                value.SetBinding(TextBlock.TextProperty, new Binding(labelsAndPaths[i + 1]) { StringFormat = labelsAndPaths[i] + ": {0}" });
                lines.Children.Add(value);
            }
            return lines;
        }

        public static StackPanel Node(bool withAccessPoint)
        {
            // The trailing dot lets each property name be appended directly.
            const string node = "ItsSelectedNodeViewModel.ItsGroup.";
            var lines = Create(new[] { "Name", node + "ItsDisplayName", "Packets", node + "ItsPacketCount", "Bytes", node + "ItsBytes",
                "Airtime (µs)", node + "ItsAirTimeUs", "Channels", node + "ItsChannels" }
                .Concat(withAccessPoint ? new[] { "SSID", node + "ItsSsid", "Access point", node + "ItsAccessPointName" } : new string[0]).ToArray());
            if (withAccessPoint)
            {
                var select = new Button { Content = "Select access point" };
                select.SetBinding(ButtonBase.CommandProperty, new Binding("ItsSelectedNodeViewModel.ItsSelectApCommand"));
                // Whether the button is enabled comes from its own flag, not from the command.
                select.SetBinding(UIElement.IsEnabledProperty, new Binding("ItsSelectedNodeViewModel.ItsSelectionEnabledFlag"));
                lines.Children.Add(select);
            }
            return lines;
        }
    }
}
