using System;
using System.Collections.Generic;
using PacketData.Model;

namespace PacketEngine.Interfaces
{
    /// <summary>
    /// Disposable reader for the packet database; dispose it when finished so held resources are
    /// released.
    /// </summary>
    public interface IRetriever : IDisposable
    {
        #region public members

        /// <summary>
        /// Gets the BSSIDs which were gathered in the database where packet information is stored
        /// </summary>
        /// <returns>BSSIDs in packet capture database found by the packet engine</returns>
        // ReSharper disable once UnusedMember.Global
        List<Bssid> GetBssidCollection();

        /// <summary>
        /// Gets all packets which were gathered in the database where packet information is stored
        /// </summary>
        /// <returns>Packets in packet capture database found by the packet engine</returns>
        // ReSharper disable once UnusedMember.Global
        List<OutPacket> GetAllPacketsIndexed();

        /// <summary>
        /// Clears the packet collection. For use after done reading cap file information or
        /// packet information to save memory.
        /// </summary>
        // ReSharper disable once UnusedMember.Global
        void Clear();

        #endregion
    }
}
