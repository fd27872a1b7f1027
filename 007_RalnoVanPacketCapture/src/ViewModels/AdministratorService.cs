using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Logging;
using RalnoVan.PacketCaptureCommon;
using System.Security.Principal;
using CaptureModule.Interfaces;
using CaptureModule.BackgroundCaptureControl;

namespace RalnoVan.PacketCapture.ViewModels
{
    /// <summary>
    /// Exported by concrete type, so importers must ask for AdministratorService itself rather than
    /// an interface.
    /// </summary>
    [Export]
    public class AdministratorService
    {
        #region Variables (static, protected, and private)

        private readonly IProcessInterCommunication _processInterCommunication;

        #endregion
    }
}
