using PacketData.Model.Enum;

namespace ParserLibInterface
{
    /// <summary>
    /// One captured frame as the views and the analyzer read it.
    /// </summary>
    public interface IPacketDescriptor
    {
        ulong ItsId { get; }
        uint ItsChannel { get; }
        FrameType ItsFrameType { get; }
        FrameSubType ItsFrameSubType { get; }
        bool ItsRetryFlag { get; }
        bool ItsValidFlag { get; }
        uint ItsAirTimeUs { get; }

        /// <summary>
        /// Addresses as longs; 0 where the frame carries none in that role.
        /// </summary>
        long ItsBssid { get; }
        long ItsTransmitterAddress { get; }
        long ItsReceiverAddress { get; }
        long ItsThirdAddress { get; }
        long ItsFourthAddress { get; }

        int ItsRssi { get; }
        float ItsDataRateMbps { get; }
        long ItsTimestampInUs { get; }

        /// <summary>
        /// The frame's length in bytes, without its radio header.
        /// </summary>
        uint ItsLength { get; }
    }
}

namespace PacketData.Model
{
    using ParserLibInterface;

    public class PacketDescriptor : IPacketDescriptor
    {
        public ulong ItsId { get; set; }
        public uint ItsChannel { get; set; }
        public FrameType ItsFrameType { get; set; }
        public FrameSubType ItsFrameSubType { get; set; }
        public bool ItsRetryFlag { get; set; }
        public bool ItsValidFlag { get; set; }
        public uint ItsAirTimeUs { get; set; }
        public long ItsBssid { get; set; }
        public long ItsTransmitterAddress { get; set; }
        public long ItsReceiverAddress { get; set; }
        public long ItsThirdAddress { get; set; }
        public long ItsFourthAddress { get; set; }
        public int ItsRssi { get; set; }
        public float ItsDataRateMbps { get; set; }
        public long ItsTimestampInUs { get; set; }
        public uint ItsLength { get; set; }
    }
}
