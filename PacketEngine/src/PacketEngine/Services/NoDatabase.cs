using System.Collections.Generic;
using System.Linq;
using PacketEngine.Interfaces;

namespace PacketEngine.Services
{
    /// <summary>
    /// Keeps what is inserted in PacketStore, in memory, for the retriever; it runs no queries.
    /// The collector hands it OutPackets, which the retriever hands back.
    /// </summary>
    public class NoDatabase : IDatabase
    {
        public int InsertPackets(IEnumerable<Packet> packets)
        {
            var added = packets.Cast<OutPacket>().ToList();
            lock (typeof(PacketStore))
            {
                if (PacketStore.OutPackets == null)
                {
                    PacketStore.OutPackets = new List<OutPacket>();
                }
                PacketStore.OutPackets.AddRange(added);
            }
            return added.Count;
        }

        public int InsertBssids(IEnumerable<Bssid> bssids)
        {
            var added = bssids.ToList();
            lock (typeof(PacketStore))
            {
                if (PacketStore.Bssids == null)
                {
                    PacketStore.Bssids = new List<Bssid>();
                }
                PacketStore.Bssids.AddRange(added);
            }
            return added.Count;
        }

        public List<T> SelectQuery<T>(string query, object[] parameters) where T : new()
        {
            return new List<T>();
        }

        public void Close()
        {
        }
    }
}
