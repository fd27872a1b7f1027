using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Threading;

namespace RalnoVan.Airpcap
{
    /// <summary>
    /// Importers must ask for this exact contract name together with ICaptureHandler.
    /// </summary>
    [Export("AirpcapCaptureHandler", typeof(CaptureModule.Interfaces.ICaptureHandler))]
    public class AirpcapCaptureHandler : CaptureModule.Interfaces.ICaptureHandler
    {
        /// <summary>
        /// The escapes yield the Windows device path form with two leading backslashes, a dot and a
        /// backslash.
        /// </summary>
        private const string AnyAdapterName = "\\\\.\\airpcap_any";
        private readonly CaptureModule.Services.LivePacketCounter packetCounter;
        private List<CaptureModule.CaptureDevice> adapters;
        private int adapterIndex;
        private bool stopRequested;
        /// <summary>
        /// Readonly, so it can be set only during construction.
        /// </summary>
        private readonly bool isInitialized;
        private CancellationTokenSource captureCancellation;
        private List<string> captureFileNames;
        private string captureDirectory;
        private bool hasAdapters;

        public List<CaptureModule.CaptureDevice> ItsAdapterList { get; }
        public int ItsBondingValue { get; set; }
        public bool ItsBondingSupportedFlag { get; }
        public bool ItsAutoChannelWidthFlag { get; }
        public int ItsPriority { get; }
        public bool ItsSupportsMultipleCaptureStreamsFlag { get; }
        public string ItsCaptureFileName { get; private set; }
        /// <summary>
        /// Private setter, so only this handler can change the running state or the capture file
        /// name.
        /// </summary>
        public bool ItsCaptureActiveFlag { get; private set; }
        public bool ItsTrimmingSupportedFlag { get; }
        public bool ItsTrimDataPacketsFlag { get; set; }
    }
}
