using System.Collections.Generic;
using System.ComponentModel.Composition;
using PacketEngine.Interfaces;

namespace PacketEngine.Services
{
    /// <summary>
    /// Hands back what the last collection kept in memory (PacketStore).
    /// </summary>
    [Export(typeof(IRetriever))]
    public class PacketRetriever : IRetriever
    {
        public List<Bssid> GetBssidCollection()
        {
            // Copies under the lock on the PacketStore type. A null store gives an empty list.
            lock (typeof(PacketStore))
            {
                return new List<Bssid>(PacketStore.Bssids ?? new List<Bssid>());
            }
        }

        /// <summary>
        /// The packets in order, each linked to the next and previous packet on its channel (-1 at
        /// either end).
        /// </summary>
        public List<OutPacket> GetAllPacketsIndexed()
        {
            List<OutPacket> packets;
            lock (typeof(PacketStore))
            {
                // Only the list is copied. The packets themselves are shared, so the links set
                // below also change the stored packets.
                packets = new List<OutPacket>(PacketStore.OutPackets ?? new List<OutPacket>());
            }
            var lastOnChannel = new Dictionary<int, int>();
            for (var i = 0; i < packets.Count; i++)
            {
                var channel = packets[i].ItsPlcpChannelNumber;
                int previous;
                if (lastOnChannel.TryGetValue(channel, out previous))
                {
                    packets[previous].ItsNextOnChannelIndex = i;
                    packets[i].ItsPrevOnChannelIndex = previous;
                }
                else
                {
                    packets[i].ItsPrevOnChannelIndex = -1;
                }
                // Each packet starts as the last on its channel until a later packet on that
                // channel overwrites the link.
                packets[i].ItsNextOnChannelIndex = -1;
                lastOnChannel[channel] = i;
            }
            return packets;
        }

        public void Clear()
        {
            lock (typeof(PacketStore))
            {
                PacketStore.OutPackets = null;
                PacketStore.Bssids = null;
            }
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
