using System.Collections.Generic;

namespace CaptureModule.Interfaces
{
    /// <summary>
    /// One kind of capture adapter: lists its devices and captures from one of them into a file.
    /// </summary>
    public interface ICaptureHandler
    {
        List<CaptureDevice> ItsAdapterList { get; }
        int ItsBondingValue { get; set; }
        bool ItsBondingSupportedFlag { get; }
        bool ItsAutoChannelWidthFlag { get; }
        int ItsPriority { get; }
        bool ItsSupportsMultipleCaptureStreamsFlag { get; }
        string ItsCaptureFileName { get; }
        bool ItsCaptureActiveFlag { get; }
        bool ItsTrimmingSupportedFlag { get; }
        bool ItsTrimDataPacketsFlag { get; set; }

        /// <summary>
        /// Starts capturing on the device's configured channel and bonding into a new capture file.
        /// </summary>
        /// <returns>False when the device could not be opened or a capture is already running.</returns>
        bool StartCapture(CaptureDevice device);

        /// <summary>
        /// Ends the running capture and closes its file.
        /// </summary>
        void StopCapture();
    }
}
