namespace RalnoVan.PacketCapture.Views
{
    // This class provides the names for the places in the dashboard where views
    // might be placed.
    public class CaptureDashboardRegionNames
    {
        /// <summary>
        /// This name denotes the view that should exist on the hamburger section
        /// section of the dashboard.
        /// </summary>
        public const string CaptureControlContentRegion = "CaptureControlContentRegion";

        /// <summary>
        /// This name denotes the view that should exist in the actual capture
        /// section of the dashboard.
        /// </summary>
        public const string CaptureDetailsContentRegion = "CaptureDetailsContentRegion";
    }
}
