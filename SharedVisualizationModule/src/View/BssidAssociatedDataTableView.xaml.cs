/*
 * Shows the BSSID table once MEF has injected the shared view model. OnImportsSatisfied builds the
 * grid from that view model, attaches a settings handler with the model's BSSID column states, and
 * makes the grid this view's content.
 */
using RalnoVan.Infrastructure.Windows.Services;
using RalnoVan.WiFi;
using SharedVisualizationModule.ViewModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SharedVisualizationModule.View
{
    [Export]
    public partial class BssidAssociatedDataTableView : IPartImportsSatisfiedNotification
    {
        #region Variabled and Properties

        private DataGridSettingsHandler _itsBssidGridSettingsHandler;
        private DataGridSettingsHandler _itsClientGridSettingsHandler;
        private string _sortColumnName;

        [Import] private AssociatedDataTableViewModel itsViewModel;

        public void OnImportsSatisfied()
        {
            // This runs after MEF has set itsViewModel, so it is the earliest point where the grid
            // can be built.
            var grid = AssociatedDataTables.Create(itsViewModel, true);
            _itsBssidGridSettingsHandler = new DataGridSettingsHandler(grid, itsViewModel.ItsBssidColumnStates);
            Content = grid;
        }

        #endregion
    }
}
