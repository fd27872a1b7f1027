using System.Threading.Tasks;

namespace PacketEngine.Interfaces
{
    /// <summary>
    /// Extracts Wi-Fi Packet information from a cap file.
    /// </summary>
    public interface IPacketCollector
    {
        #region public methods

        /// <summary>
        /// Asynchronously ingests packet and BSSID information to a database.
        /// </summary>
        /// <param name="capturefilePath">The capture file path.</param>
        /// <param name="databasePath">The database path.</param>
        /// <param name="database"></param>
        /// <returns>
        /// A Task that wraps asynchronous process of gathering information from a cap file.
        /// </returns>
        // ReSharper disable once UnusedMember.Global
        Task CollectFromFileAsync(string capturefilePath,
                                  string databasePath, IDatabase database = null);

        #endregion
    }
}
