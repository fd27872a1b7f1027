using System.Collections.Generic;
using System.Threading.Tasks;
using ParserLibInterface;

namespace PacketModel.Interfaces
{
    /// <summary>
    /// Holds the packets of the capture in use.
    /// </summary>
    public interface IPacketCollectionContainer
    {
        IReadOnlyList<IPacketDescriptor> ItsPackets { get; }

        /// <summary>
        /// The capture file last loaded, or being loaded.
        /// </summary>
        string ItsCaptureFilePath { get; }

        /// <summary>
        /// Replaces the packets and access points held with those of the capture file.
        /// </summary>
        Task LoadAsync(string captureFilePath);
    }
}
