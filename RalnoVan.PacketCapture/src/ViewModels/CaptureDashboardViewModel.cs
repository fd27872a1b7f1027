using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.ViewModels;

namespace RalnoVan.PacketCapture.ViewModels
{
    /// <summary>
    /// Backs the capture dashboard, which hosts the capture control and capture details views.
    /// </summary>
    [Export]
    public class CaptureDashboardViewModel : NotificationObject
    {
    }
}
