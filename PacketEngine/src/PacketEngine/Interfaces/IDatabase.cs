using System.Collections.Generic;
using PacketData.Model;

namespace PacketEngine.Interfaces
{
    /// <summary>
    /// Binds to a SQLite Database 
    /// </summary>
    public interface IDatabase
    {
        #region public members
        // ReSharper disable once UnusedMember.Global
        int InsertPackets(IEnumerable<Packet> packets);
        // ReSharper disable once UnusedMember.Global
        int InsertBssids(IEnumerable<Bssid> bssids);
        // ReSharper disable once UnusedMember.Global
        List<T> SelectQuery<T>(string query, object[] parameters) where T : new();
        // ReSharper disable once UnusedMember.Global
        void Close();

        #endregion
        
    }
}
