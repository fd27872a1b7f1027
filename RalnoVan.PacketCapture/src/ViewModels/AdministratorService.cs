using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Linq;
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

        public bool IsRunningAsAdministrator()
        {
            return System.Environment.IsPrivilegedProcess;
        }

        /// <summary>
        /// Ends this instance and, once it has let go of the single-instance guard, starts the
        /// program again with administrator rights and the same switches.
        /// </summary>
        public void RestartAsAdministrator()
        {
            var switches = System.Environment.GetCommandLineArgs().Skip(1).Select(argument => "\"" + argument + "\"");
            System.Windows.Application.Current.Exit += (sender, args) => Process.Start(
                new ProcessStartInfo(System.Environment.ProcessPath, string.Join(" ", switches)) { UseShellExecute = true, Verb = "runas" });
            System.Windows.Application.Current.Shutdown();
        }
    }
}
