using System;

namespace RalnoVan.Airpcap
{
    public sealed class Capture
    {
        /// <summary>
        /// Standard pcap link-layer type values for plain 802.11 frames, PPI headers and radiotap
        /// headers.
        /// </summary>
        private const int LinkTypeIeee80211 = 105;
        private const int LinkTypePpi = 192;
        private const int LinkTypeRadiotap = 127;
        /// <summary>
        /// Static, so every Capture shares one adapter handle and its buffers.
        /// </summary>
        private static IntPtr adapterHandle;
        private static IntPtr readEventHandle;
        private static IntPtr packetBuffer;
        private static IntPtr headerBuffer;
        private static IntPtr dataBuffer;

        private enum ValidationMode
        {
            /// <summary>
            /// Numbering starts at 1, so zero matches no member.
            /// </summary>
            AcceptEverything = 1,
            AcceptCorrectFrames,
            AcceptCorruptFrames,
            Unknown,
        }

        public static byte[] ItsCurrentPacketData { get; }
    }
}
