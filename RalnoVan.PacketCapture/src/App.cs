/*
 * Starts the application only if the single-instance guard is acquired and the command line
 * parses, then passes the parsed options to MetadataBootstrapper. The guard stays held until
 * OnExit disposes it.
 */
using System.Windows;

namespace RalnoVan.PacketCapture
{
    public partial class App : Application
    {
        SingleInstanceGuard m_mutex;
        bool m_startDemo;

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // Created before TryAcquire so OnExit always has a guard to dispose, even after an
            // early Shutdown.
            m_mutex = new SingleInstanceGuard();
            if (!m_mutex.TryAcquire("RalnoVan.PacketCapture.SingleInstance"))
            {
                Shutdown();
                return;
            }
            var options = new CaptureModule.PacketCaptureCommandLineOptions();
            if (!options.Parse(e.Args))
            {
                MessageBox.Show("The command line could not be read: " + string.Join(" ", e.Args), "Packet Capture");
                // Exit code 1 tells a bad command line apart from the plain Shutdown used when
                // another instance holds the guard.
                Shutdown(1);
                return;
            }
            new MetadataBootstrapper(options).Run();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_mutex.Dispose();
            base.OnExit(e);
        }
    }
}
