/*
 * Holds string constants naming the visualize dashboard's regions, each value spelled like its
 * constant's name. The module definition's Initialize adds a view to six of them.
 */
namespace VisualizeModule.Views
{
    public class VisualizeDashboardRegionNames
    {
        public const string VisualizeDataTableRegion = "VisualizeDataTableRegion";
        public const string VisualizeFiltersViewRegion = "VisualizeFiltersViewRegion";
        public const string VisualizeProgressViewRegion = "VisualizeProgressViewRegion";
        public const string VisualizeRingInfoRegion = "VisualizeRingInfoRegion";
        /// <summary>
        /// The region manager finds regions by this exact string, so a spelling change must match
        /// wherever the region is registered.
        /// </summary>
        public const string VisualizeSlidieComboRegion = "VisualizeSlidieComboRegion";
        public const string VisualizeSplitterRegion = "VisualizeSplitterRegion";
        public const string VisualizeTreepieSelectorRegion = "VisualizeTreepieSelectorRegion";
        public const string VisualizeTreepiesRegion = "VisualizeTreepiesRegion";
    }
}
