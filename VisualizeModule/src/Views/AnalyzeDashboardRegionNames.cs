/*
 * Holds string constants naming the analyze dashboard's regions; the module definition passes them
 * to the region manager to place its views.
 */
namespace VisualizeModule.Views
{
    public class AnalyzeDashboardRegionNames
    {
        public const string AnalyzeFileInfoRegion = "AnalyzeFileInfoRegion";
        public const string AnalyzeNetworksTableRegion = "AnalyzeNetworksTableRegion ";
        public const string AnalyzeObservationsRegion = "AnalyzeObservationsRegion";
        public const string AnalyzeProgressViewRegion = "AnalyzeProgressViewRegion";
    }
}
