/*
 * Shows the client table once MEF has injected the shared view model. It builds the grid with the
 * same AssociatedDataTables.Create call as the BSSID view. The two views differ only in the column
 * states handed to the settings handler, which here are the client ones.
 */
using RalnoVan.WiFi;
using PacketModel;
using PacketModel.Interfaces;
using PacketModel.Services;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows;
using Microsoft.Win32;
using System.Windows.Controls.Primitives;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.Windows.Services;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for ClientAssociatedDataTableView.xaml
    /// </summary>
    [Export]
    public partial class ClientAssociatedDataTableView : IPartImportsSatisfiedNotification
    {
        #region Properties
        DataGridSettingsHandler itsDataGridSettingsHandler;
        private string _sortColumnName;

        [Import] private AssociatedDataTableViewModel itsViewModel;

        /// <summary>
        /// MEF calls this after itsViewModel is set, so the grid cannot be built any earlier, for
        /// example in a constructor.
        /// </summary>
        public void OnImportsSatisfied()
        {
            var grid = AssociatedDataTables.Create(itsViewModel, true);
            itsDataGridSettingsHandler = new DataGridSettingsHandler(grid, itsViewModel.ItsClientColumnStates);
            Content = grid;
        }
        #endregion
    }
}
