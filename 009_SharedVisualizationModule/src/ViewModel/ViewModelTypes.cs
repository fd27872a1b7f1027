using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Backs the breadcrumb that shows the path to the selected arc.
    /// </summary>
    [Export]
    public class BreadcrumbViewModel : NotificationObject
    {
    }

    public enum AxisLabelPlacementEnumeration
    {
        Below,
        Above
    }

    public enum AxisTickMarkEnumeration
    {
        None,
        Inside,
        Outside
    }
}

namespace SharedVisualizationModule.Constants
{
    public static class DrawingConstants
    {
        /// <summary>
        /// The unit of signal strength.
        /// </summary>
        public const string UNIT_LABEL_RSSI = "dBm";
    }
}
