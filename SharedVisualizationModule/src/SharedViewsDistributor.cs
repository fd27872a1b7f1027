/*
 * Gathers the shared views into one MEF export. When the container composes it, each [Import]
 * property receives the exported active-selection, filters, progress, SlidieComboView and
 * associated-data-table views, and other modules can take them from here.
 */
using System.ComponentModel.Composition;
using Filters.Models;
using Filters.Views;
using RalnoVan.WiFi.Enums;
using SharedVisualizationModule.View;
using GroupType = RalnoVan.WiFi.Enums.GroupType;

namespace SharedVisualizationModule
{
    [Export]
    public class SharedViewsDistributor
    {
        [Import] private IHeaderTabElement tabElement;

        private ParentActiveSelectionView _activeSelectionView;
        private FiltersView _filtersView;
        private Infrastructure.Views.ProgressView _progressView;
        private SlidieComboView _slidieComboView;
        private ParentAssociatedDataTableView _associatedDataTable;

        [Import]
        public ParentActiveSelectionView ItsActiveSelectionView { get; set; }

        /// <summary>
        /// A write-only import whose setter keeps nothing. It still has to be satisfied, so
        /// composing this class fails if no IFilterTabHandler is exported.
        /// </summary>
        [Import]
        private IFilterTabHandler ItsFilterTabHandler
        {
            set { }
        }

        [Import]
        public FiltersView ItsFiltersView { get; set; }
        [Import]
        public Infrastructure.Views.ProgressView ItsProgressView { get; set; }
        [Import]
        public SlidieComboView ItsSlidieComboView { get; set; }

        [Import]
        public ParentAssociatedDataTableView ItsAssociatedDataTableView { get; set; }
    }
}
