using System;
using System.Text;
using PacketData.Model.Enum;

namespace PacketEngine.Services
{
    /// <summary>
    /// Turns a capture record into a Packet: the radio header of its link type (radiotap, PPI or
    /// none), then the 802.11 frame. Beacons and probe responses also give a Bssid.
    /// </summary>
    internal static class FrameDecoder
    {
        /// <summary>
        /// The pcap link types Decode accepts; any other link type makes it throw.
        /// </summary>
        public const int LinkTypeIeee80211 = 105;
        public const int LinkTypeRadiotap = 127;
        public const int LinkTypePpi = 192;

        private const byte RadiotapFlagFcsAtEnd = 0x10;
        private const byte RadiotapFlagBadFcs = 0x40;
        private const ushort ChannelFlagCck = 0x0020;
        private const ushort ChannelFlagOfdm = 0x0040;

        /// <summary>
        /// HT rates in Mbps for MCS 0 to 7 with one spatial stream and the long guard interval.
        /// Higher indexes multiply these by the stream count.
        /// </summary>
        private static readonly float[] HtRates20 = { 6.5f, 13f, 19.5f, 26f, 39f, 52f, 58.5f, 65f };
        private static readonly float[] HtRates40 = { 13.5f, 27f, 40.5f, 54f, 81f, 108f, 121.5f, 135f };

        public static OutPacket Decode(int linkType, CaptureRecord record, out Bssid bssid)
        {
            var packet = new OutPacket { ItsTimestampInUs = record.TimestampInUs };
            var data = record.Data;
            var headerLength = 0;
            // A record cut shorter than its original length marks the packet invalid.
            var truncated = record.OriginalLength > data.Length;
            switch (linkType)
            {
                case LinkTypeRadiotap:
                    headerLength = ReadRadiotap(data, packet);
                    break;
                case LinkTypePpi:
                    headerLength = ReadPpi(data, packet);
                    break;
                case LinkTypeIeee80211:
                    break;
                default:
                    throw new NotSupportedException("Link type " + linkType + " is not an 802.11 link type.");
            }
            // A radio header that cannot be read, or that claims more bytes than the record holds,
            // leaves an empty frame and marks the packet invalid.
            if (headerLength < 0 || headerLength > data.Length)
            {
                headerLength = data.Length;
                truncated = true;
            }

            var frame = new byte[data.Length - headerLength];
            Array.Copy(data, headerLength, frame, 0, frame.Length);
            packet.ItsPacketBytes = frame;
            // Counted from the original length, so a cut record still reports the frame's full
            // size.
            packet.ItsPacketLength = record.OriginalLength - (uint)headerLength;
            // When the radio header says an FCS is present, it is the last four bytes and is kept
            // out of the body. A frame shorter than that gives a negative length, which fails the
            // header check.
            var bodyLength = frame.Length - (packet.ItsPlcpFcsPresent ? 4 : 0);
            var bodyStart = ReadMacHeader(frame, bodyLength, packet);
            truncated |= bodyStart < 0;
            packet.ItsValidFlag = !truncated && !packet.ItsFcsBadFlag;
            if (packet.ItsDataRateMbps > 0)
            {
                // Air time from the original length at the header's rate, rounded up. For example,
                // 100 bytes at 54 Mbps gives ceil(800 / 54) = 15 µs.
                packet.ItsAirTimeUs = (uint)Math.Ceiling(packet.ItsPacketLength * 8 / packet.ItsDataRateMbps);
            }

            bssid = null;
            // The body is read only when the MAC header was complete.
            if (bodyStart >= 0)
            {
                if (packet.ItsType == FrameType.Data)
                {
                    packet.ItsEapolHandshake = ReadEapolMessage(frame, bodyStart, bodyLength);
                }
                else if (packet.ItsSubType == FrameSubType.Beacon || packet.ItsSubType == FrameSubType.ProbeResponse)
                {
                    bssid = ReadBssid(frame, bodyStart, bodyLength, packet);
                }
            }
            return packet;
        }

        /// <summary>
        /// Reads the radiotap fields up to VHT; returns the header's length.
        /// </summary>
        private static int ReadRadiotap(byte[] data, Packet packet)
        {
            // Version, pad, length and the first present word take eight bytes.
            if (data.Length < 8)
            {
                return -1;
            }
            var length = BitConverter.ToUInt16(data, 2);
            var presentOffset = 4;
            var offset = 8;
            // Bit 31 of a present word means another word follows. The fields start after the last
            // word.
            while ((BitConverter.ToUInt32(data, presentOffset) & 0x80000000) != 0)
            {
                presentOffset += 4;
                offset += 4;
                if (offset > length || offset > data.Length)
                {
                    return -1;
                }
            }
            // Only the first present word is decoded; extended words are only skipped.
            var present = BitConverter.ToUInt32(data, 4);
            // Field sizes and alignments for bits 0 to 21.
            int[] sizes = { 8, 1, 1, 4, 2, 1, 1, 2, 2, 2, 1, 1, 1, 1, 2, 2, 1, 1, 8, 3, 8, 12 };
            int[] aligns = { 8, 1, 1, 2, 2, 1, 1, 2, 2, 2, 1, 1, 1, 1, 2, 2, 1, 1, 4, 1, 4, 2 };
            for (var bit = 0; bit < sizes.Length; bit++)
            {
                if ((present & (1u << bit)) == 0)
                {
                    continue;
                }
                // Rounds up to the field's alignment; for example, offset 13 with alignment 4
                // becomes 16.
                offset = (offset + aligns[bit] - 1) / aligns[bit] * aligns[bit];
                // One field past the stated length or past the record fails the whole header.
                if (offset + sizes[bit] > length || offset + sizes[bit] > data.Length)
                {
                    return -1;
                }
                switch (bit)
                {
                    case 1:
                        packet.ItsPlcpFcsPresent = (data[offset] & RadiotapFlagFcsAtEnd) != 0;
                        packet.ItsFcsBadFlag = (data[offset] & RadiotapFlagBadFcs) != 0;
                        break;
                    case 2:
                        // The rate counts 500 kbps units, so 108 gives 54 Mbps.
                        packet.ItsDataRateMbps = data[offset] / 2f;
                        break;
                    case 3:
                        ReadChannel(BitConverter.ToUInt16(data, offset), BitConverter.ToUInt16(data, offset + 2), packet);
                        break;
                    case 5:
                        packet.ItsRssi = (sbyte)data[offset];
                        break;
                    case 19:
                        ReadMcs(data[offset], data[offset + 1], data[offset + 2], packet);
                        break;
                    case 21:
                        packet.ItsPhyType = PhyType.Vht;
                        break;
                }
                offset += sizes[bit];
            }
            // Returns the stated length, not the offset reached, because fields past bit 21 are
            // not parsed.
            return length;
        }

        /// <summary>
        /// Reads the PPI header's 802.11-Common field; returns the header's length.
        /// </summary>
        private static int ReadPpi(byte[] data, Packet packet)
        {
            if (data.Length < 8)
            {
                return -1;
            }
            var length = BitConverter.ToUInt16(data, 2);
            var offset = 8;
            // Walks each field's four-byte type and length header, staying within the stated
            // header length.
            while (offset + 4 <= length && offset + 4 <= data.Length)
            {
                var type = BitConverter.ToUInt16(data, offset);
                var fieldLength = BitConverter.ToUInt16(data, offset + 2);
                var field = offset + 4;
                // Type 2 is the 802.11-Common field. Its flags, rate, channel and signal sit at
                // fixed offsets inside it.
                if (type == 2 && fieldLength >= 20 && field + 20 <= data.Length)
                {
                    var flags = BitConverter.ToUInt16(data, field + 8);
                    packet.ItsPlcpFcsPresent = (flags & 0x0001) != 0;
                    packet.ItsFcsBadFlag = (flags & 0x0004) != 0;
                    packet.ItsDataRateMbps = BitConverter.ToUInt16(data, field + 10) / 2f;
                    ReadChannel(BitConverter.ToUInt16(data, field + 12), BitConverter.ToUInt16(data, field + 14), packet);
                    packet.ItsRssi = (sbyte)data[field + 18];
                }
                // Even a zero field length advances past the four-byte field header, so the loop
                // always ends.
                offset = field + fieldLength;
            }
            return length;
        }

        private static void ReadChannel(ushort frequency, ushort flags, Packet packet)
        {
            packet.ItsPlcpChannelNumber = RalnoVan.WiFi.Channels.FromFrequency(frequency);
            // OFDM wins when both flags are set. With neither flag, the PHY type stays as it was.
            // A later MCS or VHT field overrides it.
            if ((flags & ChannelFlagOfdm) != 0)
            {
                packet.ItsPhyType = PhyType.Ofdm;
            }
            else if ((flags & ChannelFlagCck) != 0)
            {
                packet.ItsPhyType = PhyType.Dsss;
            }
        }

        /// <summary>
        /// The radiotap MCS field: known bits, flags (bandwidth, guard interval), MCS index.
        /// </summary>
        private static void ReadMcs(byte known, byte flags, byte index, Packet packet)
        {
            packet.ItsPhyType = PhyType.Ht;
            // Without a known MCS index, or with an index of 32 or more, the rate stays as the
            // rate field set it.
            if ((known & 0x02) == 0 || index >= 32)
            {
                return;
            }
            // 40 MHz is used only when the bandwidth is known and its value is 1.
            var wide = (known & 0x01) != 0 && (flags & 0x03) == 1;
            // For example, MCS 15 at 20 MHz gives 65 * (15 / 8 + 1) = 130 Mbps.
            var rate = (wide ? HtRates40 : HtRates20)[index % 8] * (index / 8 + 1);
            if ((known & 0x04) != 0 && (flags & 0x04) != 0)
            {
                // Short guard interval; for example, 65 becomes 72.2 Mbps.
                rate = rate * 10 / 9;
            }
            packet.ItsDataRateMbps = rate;
        }

        /// <summary>
        /// Reads the MAC header; returns where the frame body starts, or -1 when the frame is too
        /// short for its header.
        /// </summary>
        private static int ReadMacHeader(byte[] frame, int length, Packet packet)
        {
            // Frame control, duration and the first address take ten bytes.
            if (length < 10)
            {
                return -1;
            }
            var type = (frame[0] >> 2) & 0x03;
            var subtype = (frame[0] >> 4) & 0x0F;
            var flags = frame[1];
            packet.ItsType = (FrameType)type;
            // The subtype value holds the type in its high bits; for example, type 2 with subtype
            // 8 gives 0x28.
            packet.ItsSubType = (FrameSubType)((type << 4) | subtype);
            packet.ItsSuperType = SuperTypeOf(packet.ItsType, packet.ItsSubType);
            packet.ItsToDsFlag = (flags & 0x01) != 0;
            packet.ItsFromDsFlag = (flags & 0x02) != 0;
            packet.ItsRetryFlag = (flags & 0x08) != 0;
            var durationOrId = BitConverter.ToUInt16(frame, 2);
            if (packet.ItsSubType == FrameSubType.PsPoll)
            {
                // In PS-Poll this field is the association ID, with its top two bits masked off.
                packet.ItsAssociationId = (ushort)(durationOrId & 0x3FFF);
            }
            else
            {
                packet.ItsDuration = durationOrId;
            }
            packet.ItsMacAddress1 = RalnoVan.WiFi.MacAddress.ToLong(frame, 4);

            int headerLength;
            if (packet.ItsType == FrameType.Control)
            {
                var oneAddress = packet.ItsSubType == FrameSubType.Cts || packet.ItsSubType == FrameSubType.Ack;
                // CTS and ACK carry only the receiver address. Other control frames also carry a
                // second address.
                headerLength = oneAddress ? 10 : 16;
                if (length < headerLength)
                {
                    return -1;
                }
                if (!oneAddress)
                {
                    packet.ItsMacAddress2 = RalnoVan.WiFi.MacAddress.ToLong(frame, 10);
                }
                return headerLength;
            }

            headerLength = 24;
            var fourAddresses = packet.ItsType == FrameType.Data && packet.ItsToDsFlag && packet.ItsFromDsFlag;
            var qos = packet.ItsType == FrameType.Data && (subtype & 0x08) != 0;
            // The order bit means an HT Control field only in QoS data frames and management
            // frames.
            var order = (flags & 0x80) != 0 && (qos || packet.ItsType == FrameType.Management);
            // For example, a four-address QoS data frame needs 24 + 6 + 2 = 32 bytes, or 36 with
            // HT Control.
            var required = headerLength + (fourAddresses ? 6 : 0) + (qos ? 2 : 0) + (order ? 4 : 0);
            if (length < required)
            {
                return -1;
            }
            packet.ItsMacAddress2 = RalnoVan.WiFi.MacAddress.ToLong(frame, 10);
            packet.ItsMacAddress3 = RalnoVan.WiFi.MacAddress.ToLong(frame, 16);
            if (fourAddresses)
            {
                packet.ItsMacAddress4 = RalnoVan.WiFi.MacAddress.ToLong(frame, 24);
                headerLength += 6;
            }
            if (qos)
            {
                // Read at the running headerLength because QoS Control follows the fourth address
                // when there is one.
                packet.ItsQosControl = BitConverter.ToUInt16(frame, headerLength);
                headerLength += 2;
            }
            if (order)
            {
                packet.ItsHtControl = BitConverter.ToUInt32(frame, headerLength);
                headerLength += 4;
            }
            return headerLength;
        }

        private static FrameSuperType SuperTypeOf(FrameType type, FrameSubType subType)
        {
            // Subtypes with their own super type are matched first; the rest fall back to their
            // frame type.
            switch (subType)
            {
                case FrameSubType.Beacon:
                    return FrameSuperType.Beacon;
                case FrameSubType.ProbeRequest:
                case FrameSubType.ProbeResponse:
                    return FrameSuperType.Probe;
                case FrameSubType.AssociationRequest:
                case FrameSubType.AssociationResponse:
                case FrameSubType.ReassociationRequest:
                case FrameSubType.ReassociationResponse:
                case FrameSubType.Authentication:
                case FrameSubType.Deauthentication:
                case FrameSubType.Disassociation:
                    return FrameSuperType.Connection;
                case FrameSubType.NullData:
                case FrameSubType.QosNull:
                    return FrameSuperType.NullData;
            }
            switch (type)
            {
                case FrameType.Control:
                    return FrameSuperType.Control;
                case FrameType.Data:
                    return FrameSuperType.Data;
                default:
                    return FrameSuperType.OtherManagement;
            }
        }

        /// <summary>
        /// The message number (1 to 4) of a WPA handshake EAPOL-Key frame, 0 for any other frame.
        /// </summary>
        private static ushort ReadEapolMessage(byte[] frame, int start, int length)
        {
            // LLC/SNAP header carrying EtherType 0x888E (EAPOL).
            byte[] snapEapol = { 0xAA, 0xAA, 0x03, 0x00, 0x00, 0x00, 0x88, 0x8E };
            // Protected frames are skipped. The length check covers the eight SNAP bytes plus
            // seven EAPOL bytes, up to the key information.
            if ((frame[1] & 0x40) != 0 || length < start + snapEapol.Length + 7)
            {
                return 0;
            }
            for (var i = 0; i < snapEapol.Length; i++)
            {
                if (frame[start + i] != snapEapol[i])
                {
                    return 0;
                }
            }
            var eapol = start + snapEapol.Length;
            // EAPOL packet type 3 is EAPOL-Key.
            if (frame[eapol + 1] != 3)
            {
                return 0;
            }
            // Key information is big-endian and follows the version, type, length and descriptor
            // type bytes.
            var keyInfo = (frame[eapol + 5] << 8) | frame[eapol + 6];
            var install = (keyInfo & 0x0040) != 0;
            var ack = (keyInfo & 0x0080) != 0;
            var mic = (keyInfo & 0x0100) != 0;
            var secure = (keyInfo & 0x0200) != 0;
            // Ack alone is message 1, and Ack with MIC and Install is message 3. MIC alone is
            // message 2, and MIC with Secure is message 4. Ack with MIC but no Install gives 0.
            if (ack)
            {
                return (ushort)(mic && install ? 3 : mic ? 0 : 1);
            }
            return (ushort)(!mic ? 0 : secure ? 4 : 2);
        }

        /// <summary>
        /// The access point a beacon or probe response announces, from its information elements.
        /// </summary>
        private static Bssid ReadBssid(byte[] frame, int start, int length, Packet packet)
        {
            // The body opens with the timestamp (8 bytes), beacon interval (2) and capability (2)
            // before the elements.
            var elements = start + 12;
            if (length < elements)
            {
                return null;
            }
            var capability = BitConverter.ToUInt16(frame, start + 10);
            // The BSSID is the third address. The channel comes from the radio header until a DS
            // Parameter element replaces it.
            var bssid = new Bssid
            {
                ItsBssid = packet.ItsMacAddress3,
                ItsChannel = packet.ItsPlcpChannelNumber,
                ItsChannelWidth = 20,
                ItsEssid = string.Empty,
                ItsInformationElementBytes = new byte[length - elements]
            };
            Array.Copy(frame, elements, bssid.ItsInformationElementBytes, 0, length - elements);

            // Each element is an id, a size, then that many bytes. An element running past the
            // body stops the walk.
            for (var offset = elements; offset + 2 <= length; offset += 2 + frame[offset + 1])
            {
                int id = frame[offset];
                int size = frame[offset + 1];
                var body = offset + 2;
                if (body + size > length)
                {
                    break;
                }
                switch (id)
                {
                    case 0:
                        bssid.ItsEssid = Encoding.UTF8.GetString(frame, body, size);
                        break;
                    case 3:
                        if (size >= 1) bssid.ItsChannel = frame[body];
                        break;
                    case 42:
                        if (size >= 1)
                        {
                            bssid.ItsBProtectionFlag = (frame[body] & 0x01) != 0;
                            bssid.ItsGProtectionFlag = (frame[body] & 0x02) != 0;
                        }
                        break;
                    case 48:
                        bssid.ItsWpa2Flag = true;
                        break;
                    case 61:
                        if (size >= 2)
                        {
                            // Secondary channel offset 1 means above and 3 means below; either is
                            // used only when the width bit allows 40 MHz. For example, primary 36
                            // with offset 1 gives 40.
                            var offsetKind = frame[body + 1] & 0x03;
                            if ((frame[body + 1] & 0x04) != 0 && (offsetKind == 1 || offsetKind == 3))
                            {
                                bssid.ItsChannelWidth = 40;
                                bssid.ItsSecondaryChannel = frame[body] + (offsetKind == 1 ? 4 : -4);
                            }
                        }
                        break;
                    case 221:
                        // Vendor elements with OUI 00-50-F2: type 1 is taken as WPA, and type 4 as
                        // WPS.
                        if (size >= 4 && frame[body] == 0x00 && frame[body + 1] == 0x50 && frame[body + 2] == 0xF2)
                        {
                            if (frame[body + 3] == 1)
                            {
                                bssid.ItsWpaFlag = true;
                            }
                            else if (frame[body + 3] == 4)
                            {
                                bssid.ItsWpsFlag = true;
                                // A WPS element without a name keeps any name already set.
                                bssid.ItsDeviceName = ReadWpsDeviceName(frame, body + 4, body + size) ?? bssid.ItsDeviceName;
                            }
                        }
                        break;
                }
            }
            // The privacy bit without WPA or RSN elements counts as WEP.
            bssid.ItsWepFlag = (capability & 0x0010) != 0 && !bssid.ItsWpaFlag && !bssid.ItsWpa2Flag;
            bssid.ReadSupportedRates();
            return bssid;
        }

        private static string ReadWpsDeviceName(byte[] frame, int offset, int end)
        {
            while (offset + 4 <= end)
            {
                // WPS attributes have a big-endian type and length; type 0x1011 is the one taken
                // as the name.
                var type = (frame[offset] << 8) | frame[offset + 1];
                var size = (frame[offset + 2] << 8) | frame[offset + 3];
                if (offset + 4 + size > end)
                {
                    break;
                }
                if (type == 0x1011)
                {
                    return Encoding.UTF8.GetString(frame, offset + 4, size);
                }
                offset += 4 + size;
            }
            return null;
        }
    }
}
