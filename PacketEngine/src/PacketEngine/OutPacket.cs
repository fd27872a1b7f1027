/*
 * Adds two settable integer indices, next and previous on channel, to Packet.
 */
namespace PacketEngine
{
    public class OutPacket : Packet
    {
        public int ItsNextOnChannelIndex { get; set; }

        public int ItsPrevOnChannelIndex { get; set; }
    }
}
