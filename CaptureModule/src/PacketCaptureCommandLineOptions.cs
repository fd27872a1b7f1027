/*
 * Adds three capture switches to the shared command-line options; the CommandLine library fills
 * each from its Option attribute.
 */
using RalnoVan.Infrastructure.Windows.CommandLine;
using CommandLine;

namespace CaptureModule
{
    public class PacketCaptureCommandLineOptions : CommandLineOptions
    {
        [Option("doNotInstallRealtekDrivers", DefaultValue = false)]
        public bool ItsDoNotInstallRealtekDrivers { get; set; }

        /// <summary>
        /// The 0 default cannot be told apart from an explicitly passed 0.
        /// </summary>
        [Option("processId", DefaultValue = 0)]
        public int ItsParentProcessId { get; set; }

        [Option("channel", DefaultValue = 0)]
        public int ItsChannel { get; set; }

        // Private fields below
        private bool itsIsParentProcessIdSet;
        private int itsCaptureStopRetries;
        private int itsCaptureStartRetries;
    }
}
