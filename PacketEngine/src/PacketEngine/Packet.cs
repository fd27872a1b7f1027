/*
 * Groups frame header fields, radio measurements, raw bytes and a timestamp as public settable
 * properties with no logic or validation. Nothing ties ItsPacketLength to ItsPacketBytes, so
 * whoever fills them must keep them consistent.
 */
using PacketData.Model.Enum;

namespace PacketEngine
{
    public class Packet
    {
        public int ItsId { get; set; }
        public FrameType ItsType { get; set; }
        public FrameSubType ItsSubType { get; set; }
        public FrameSuperType ItsSuperType { get; set; }
        public bool ItsToDsFlag { get; set; }
        public bool ItsFromDsFlag { get; set; }
        public bool ItsRetryFlag { get; set; }
        public ushort ItsDuration { get; set; }
        public ushort ItsAssociationId { get; set; }
        /// <summary>
        /// The four addresses are stored as long values, and their bit layout is set entirely by
        /// whoever assigns them.
        /// </summary>
        public long ItsMacAddress1 { get; set; }
        public long ItsMacAddress2 { get; set; }
        public long ItsMacAddress3 { get; set; }
        public long ItsMacAddress4 { get; set; }
        public PhyType ItsPhyType { get; set; }
        public bool ItsValidFlag { get; set; }
        /// <summary>
        /// As a uint count of microseconds, this caps at about 4295 seconds. The long
        /// ItsTimestampInUs has far more range.
        /// </summary>
        public uint ItsAirTimeUs { get; set; }
        public ushort ItsQosControl { get; set; }
        public uint ItsHtControl { get; set; }
        public bool ItsPlcpFcsPresent { get; set; }
        public bool ItsFcsBadFlag { get; set; }
        public float ItsDataRateMbps { get; set; }
        public int ItsPlcpChannelNumber { get; set; }
        public int ItsRssi { get; set; }
        public byte[] ItsPacketBytes { get; set; }
        public uint ItsPacketLength { get; set; }
        public ushort ItsEapolHandshake { get; set; }
        public long ItsTimestampInUs { get; set; }
    }
}
