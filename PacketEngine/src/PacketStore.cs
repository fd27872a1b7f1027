/*
 * Static lists of BSSIDs and output packets, null until assigned.
 */
using System.Collections.Generic;

internal static class PacketStore
{
    internal static List<PacketEngine.Bssid> Bssids;
    internal static List<PacketEngine.OutPacket> OutPackets;
}
