using System.ComponentModel.Composition;
using System.Security.Principal;
using CaptureModule.Interfaces;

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
