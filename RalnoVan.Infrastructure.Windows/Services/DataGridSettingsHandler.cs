using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace RalnoVan.Infrastructure.Windows.Services
{
    /// <summary>
    /// Saves and restores a data grid's column layout.
    /// </summary>
    public class DataGridSettingsHandler
    {
        /// <summary>
        /// Shows the grid's columns as the states say, keyed by header, and keeps each column's
        /// visibility in them as the user turns columns on or off from the headers' menu.
        /// </summary>
        public DataGridSettingsHandler(DataGrid grid, Dictionary<string, bool> columnStates)
        {
            var menu = new ContextMenu();
            foreach (var column in grid.Columns)
            {
                var header = (string)column.Header;
                bool visible;
                column.Visibility = !columnStates.TryGetValue(header, out visible) || visible ? Visibility.Visible : Visibility.Collapsed;
                var item = new MenuItem { Header = header, IsCheckable = true, IsChecked = column.Visibility == Visibility.Visible };
                item.Click += (sender, args) =>
                {
                    column.Visibility = item.IsChecked ? Visibility.Visible : Visibility.Collapsed;
                    columnStates[header] = item.IsChecked;
                };
                menu.Items.Add(item);
            }
            grid.ColumnHeaderStyle = new Style(typeof(DataGridColumnHeader)) { Setters = { new Setter(FrameworkElement.ContextMenuProperty, menu) } };
        }
    }
}
