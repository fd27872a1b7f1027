using System.Collections.Generic;
using RalnoVan.Analyzer.Models;
using ParserLibInterface;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>
    /// A container for all the information needed and gathered to analyze the packets passed in.
    /// </summary>
    internal class AnalysisState
    {
        /// <summary>
        /// These percentage fields are separate from AirTime, and nothing in this class keeps the
        /// two in step.
        /// </summary>
        private double itsControlPercent;
        private double itsDataPercent;
        private double itsManagementPercent;
        private double itsOtherNetworksPercent;
        private double itsRetransmitsPercent;
        private AirTimeBreakdownData itsAirTimeBreakdownData;
        /// <summary>
        /// The outer key and the inner key are both ulong, and each inner value is a packet count.
        /// Calling Add with an existing key throws ArgumentException, while the indexer overwrites
        /// the count.
        /// </summary>
        private Dictionary<ulong, Dictionary<ulong, int>> itsClientChannelCounts;
        private Dictionary<ulong, Dictionary<ulong, int>> itsAccessPointChannelCounts;
        /// <summary>
        /// Each ulong identifier maps to at most one descriptor, so a second descriptor with the
        /// same key either throws on Add or replaces the first through the indexer.
        /// </summary>
        private Dictionary<ulong, IPacketDescriptor> itsPacketDescriptors;

        /// <summary>
        /// A model for how the percentages of different frame categories used break down against each other.
        /// In an ideal wifi network that is optimizing airtime usage, there ought to be:
        /// 1) mostly data frames
        /// 2) some (but not too many) control frames
        /// 3) some (but not too many) management frames
        /// 4) none or few of the other networks frames
        /// 5) very few retransmits of any of the frames above.
        /// </summary>
        internal AirTimeBreakdownData AirTime { get; private set; }

        internal AnalysisState()
        {
            ClientChannelCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            AccessPointChannelCounts = new Dictionary<ulong, Dictionary<ulong, int>>();
            PacketDescriptors = new Dictionary<ulong, IPacketDescriptor>();
        }

        /// <summary>
        /// Adds one packet on the channel to the count of the access point or client.
        /// </summary>
        internal static void Count(Dictionary<ulong, Dictionary<ulong, int>> counts, ulong address, ulong channel)
        {
            Dictionary<ulong, int> perChannel;
            if (!counts.TryGetValue(address, out perChannel))
            {
                perChannel = new Dictionary<ulong, int>();
                counts.Add(address, perChannel);
            }
            int count;
            perChannel.TryGetValue(channel, out count);
            perChannel[channel] = count + 1;
        }

        /// <summary>
        /// Packet counts gathered for the clients.
        /// </summary>
        internal Dictionary<ulong, Dictionary<ulong, int>> ClientChannelCounts { get; private set; }

        /// <summary>
        /// Packet counts gathered for the access points.
        /// </summary>
        internal Dictionary<ulong, Dictionary<ulong, int>> AccessPointChannelCounts { get; private set; }

        /// <summary>
        /// The packet descriptors, keyed by a numeric identifier.
        /// </summary>
        internal Dictionary<ulong, IPacketDescriptor> PacketDescriptors { get; private set; }
    }
}
