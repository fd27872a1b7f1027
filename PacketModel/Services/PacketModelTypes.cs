using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using Infrastructure.Enums;
using ParserLibInterface;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using RalnoVan.WiFi.Enums;

namespace PacketModel.Services
{
    /// <summary>
    /// The time window of the packets shown.
    /// </summary>
    public class DateRange
    {
        public DateTime ItsStart { get; set; }
        public DateTime ItsEnd { get; set; }

        /// <summary>
        /// From the first packet's time to the last one's; both at the epoch when there is none.
        /// </summary>
        public static DateRange Of(IReadOnlyCollection<IPacketDescriptor> packets)
        {
            return new DateRange
            {
                ItsStart = TimeOf(packets.Count == 0 ? 0 : packets.Min(packet => packet.ItsTimestampInUs)),
                ItsEnd = TimeOf(packets.Count == 0 ? 0 : packets.Max(packet => packet.ItsTimestampInUs))
            };
        }

        /// <summary>
        /// A capture timestamp, in microseconds since 1970 UTC, as local time.
        /// </summary>
        public static DateTime TimeOf(long timestampInUs)
        {
            return DateTime.UnixEpoch.AddTicks(timestampInUs * 10).ToLocalTime();
        }
    }

    /// <summary>
    /// Sorts the packets into time buckets for the time slider.
    /// </summary>
    [Export]
    public class PacketBucketsGenerator
    {
        /// <summary>
        /// The packets in bucketCount buckets of equal time from the first packet to the last.
        /// </summary>
        public IList<PacketTimeBucket> Generate(IReadOnlyList<IPacketDescriptor> packets, int bucketCount)
        {
            if (packets.Count == 0)
            {
                return new List<PacketTimeBucket>();
            }
            var start = packets.Min(packet => packet.ItsTimestampInUs);
            var width = Math.Max(1, (packets.Max(packet => packet.ItsTimestampInUs) - start + 1 + bucketCount - 1) / bucketCount);
            var buckets = Enumerable.Range(0, bucketCount).Select(i => new PacketTimeBucket { ItsStartTimeUs = start + i * width, ItsDurationUs = width }).ToList();
            foreach (var packet in packets)
            {
                var bucket = buckets[(int)((packet.ItsTimestampInUs - start) / width)];
                bucket.ItsPacketCount++;
                bucket.ItsBytes += packet.ItsLength;
                bucket.ItsAirTimeUs += packet.ItsAirTimeUs;
            }
            return buckets;
        }
    }

    /// <summary>
    /// The packets of one group of a group type: one BSSID, client, ESSID, radio (channel) or
    /// frame type; the pies' arcs and the tables' rows.
    /// </summary>
    public class PacketGroup
    {
        private static readonly Dictionary<GroupType, GroupType> itsNextGroupTypes = new Dictionary<GroupType, GroupType>
        {
            { GroupType.Bssid, GroupType.Client },
            { GroupType.Essid, GroupType.Bssid },
            { GroupType.Radio, GroupType.Bssid },
            { GroupType.Client, GroupType.Subframe },
            { GroupType.Subframe, GroupType.Bssid }
        };

        public GroupType ItsGroupType { get; private set; }
        public string ItsName { get; private set; }

        /// <summary>
        /// The name the tables and the selection show: an access point's alias, or ItsName.
        /// </summary>
        public string ItsDisplayName { get; set; }
        public int ItsPacketCount => ItsPackets.Count;
        public string ItsSsid => ItsAccessPoint?.ItsSsid;
        public string ItsAccessPointName => ItsAccessPointAlias ?? ItsAccessPoint?.ItsBssid.ToString();

        /// <summary>
        /// The alias of the group's access point, shown in place of its BSSID; null when it has none.
        /// </summary>
        public string ItsAccessPointAlias { get; set; }
        public List<IPacketDescriptor> ItsPackets { get; private set; }

        /// <summary>
        /// The access point of a BSSID, or the one whose clients hold a client; null when none was seen.
        /// </summary>
        public WiFiAccessPoint ItsAccessPoint { get; private set; }

        public long ItsBytes => ItsPackets.Sum(packet => (long)packet.ItsLength);
        public long ItsAirTimeUs => ItsPackets.Sum(packet => (long)packet.ItsAirTimeUs);
        public double ItsAverageRssi => ItsPackets.Average(packet => packet.ItsRssi);
        public string ItsChannels => string.Join(",", ItsPackets.Select(packet => packet.ItsChannel).Distinct().OrderBy(channel => channel));

        /// <summary>
        /// What a drilled-into group of this type is split by.
        /// </summary>
        public GroupType ItsNextGroupType => itsNextGroupTypes[ItsGroupType];

        /// <summary>
        /// The group's size by the pies' measure: packets, bytes or airtime in microseconds.
        /// </summary>
        public double Measure(TreepieTypeEnum measure)
        {
            return measure == TreepieTypeEnum.Packets ? ItsPackets.Count : measure == TreepieTypeEnum.Bytes ? ItsBytes : ItsAirTimeUs;
        }

        /// <summary>
        /// The packets grouped by the group type, largest group first.
        /// </summary>
        public static List<PacketGroup> GroupBy(IEnumerable<IPacketDescriptor> packets, GroupType groupType, IEnumerable<WiFiAccessPoint> accessPoints)
        {
            var byBssid = accessPoints.ToDictionary(accessPoint => accessPoint.ItsBssid.ItsValue);
            Func<long, WiFiAccessPoint> accessPointOf = bssid => byBssid.TryGetValue(bssid, out var accessPoint) ? accessPoint : null;
            var clientAccessPoints = byBssid.Values.SelectMany(accessPoint => accessPoint.ItsClients)
                .GroupBy(client => client.ItsMacAddress.ToString()).ToDictionary(clients => clients.Key, clients => clients.First().ItsAccessPoint);
            Func<IPacketDescriptor, string> name;
            switch (groupType)
            {
                case GroupType.Bssid:
                    name = packet => new MacAddress(packet.ItsBssid).ToString();
                    break;
                case GroupType.Client:
                    name = packet => ClientOf(packet, byBssid);
                    break;
                case GroupType.Essid:
                    name = packet => accessPointOf(packet.ItsBssid)?.ItsSsid ?? "(unknown)";
                    break;
                case GroupType.Radio:
                    name = packet => "Channel " + packet.ItsChannel;
                    break;
                default:
                    name = packet => packet.ItsFrameSubType.ToString();
                    break;
            }
            return packets.GroupBy(name).Select(group => new PacketGroup
            {
                ItsGroupType = groupType,
                ItsName = group.Key,
                ItsDisplayName = group.Key,
                ItsPackets = group.ToList(),
                ItsAccessPoint = groupType == GroupType.Bssid ? accessPointOf(group.First().ItsBssid)
                    : groupType == GroupType.Client && clientAccessPoints.TryGetValue(group.Key, out var owner) ? owner : null
            }).OrderByDescending(group => group.ItsPackets.Count).ThenBy(group => group.ItsName).ToList();
        }

        /// <summary>
        /// The rows ordered by the named property.
        /// </summary>
        public static List<PacketGroup> Sort(IEnumerable<PacketGroup> rows, string property, bool descending)
        {
            var getter = typeof(PacketGroup).GetProperty(property);
            return (descending ? rows.OrderByDescending(getter.GetValue) : rows.OrderBy(getter.GetValue)).ToList();
        }

        /// <summary>
        /// The splits of the drilled pies: the packets by the group type, then each group of the
        /// path, as the packets now hold it, by its next group type. The path ends before a group
        /// that the packets no longer hold.
        /// </summary>
        public static List<List<PacketGroup>> Drill(IEnumerable<IPacketDescriptor> packets, GroupType groupType, List<PacketGroup> path, IEnumerable<WiFiAccessPoint> accessPoints)
        {
            var levels = new List<List<PacketGroup>> { GroupBy(packets, groupType, accessPoints) };
            for (var level = 0; level < path.Count; level++)
            {
                var group = levels[level].FirstOrDefault(candidate => candidate.ItsName == path[level].ItsName);
                if (group == null)
                {
                    path.RemoveRange(level, path.Count - level);
                    break;
                }
                path[level] = group;
                levels.Add(GroupBy(group.ItsPackets, group.ItsNextGroupType, accessPoints));
            }
            return levels;
        }

        /// <summary>
        /// The station of a frame: its sender, else its receiver, that is neither an access point
        /// of the capture nor a group address; "(no client)" when neither is.
        /// </summary>
        private static string ClientOf(IPacketDescriptor packet, Dictionary<long, WiFiAccessPoint> accessPoints)
        {
            var client = new[] { packet.ItsTransmitterAddress, packet.ItsReceiverAddress }
                .FirstOrDefault(address => address != 0 && (address & 0x01) == 0 && !accessPoints.ContainsKey(address));
            return client == 0 ? "(no client)" : new MacAddress(client).ToString();
        }
    }
}

namespace PacketModel
{
    /// <summary>
    /// The packets of one slice of time.
    /// </summary>
    public class PacketTimeBucket
    {
        public long ItsStartTimeUs { get; set; }
        public long ItsDurationUs { get; set; }
        public int ItsPacketCount { get; set; }
        public long ItsBytes { get; set; }
        public long ItsAirTimeUs { get; set; }
    }

    /// <summary>
    /// The names the user gave access points.
    /// </summary>
    [Export]
    public class ApAliasService
    {
        /// <summary>
        /// The setting that holds the aliases, as JSON from BSSID to alias.
        /// </summary>
        public const string AP_ALIASES_SETTINGS_KEY = "apAliases";

        private readonly RalnoVan.Infrastructure.Interfaces.IAppSettingsAccessor _settings;

        [ImportingConstructor]
        public ApAliasService(RalnoVan.Infrastructure.Interfaces.IAppSettingsAccessor settings)
        {
            _settings = settings;
        }

        /// <summary>
        /// The alias given the BSSID, or null.
        /// </summary>
        public string GetAlias(long bssid)
        {
            string alias;
            return Aliases().TryGetValue(bssid.ToString(), out alias) ? alias : null;
        }

        /// <summary>
        /// Stores the alias for the BSSID; an empty one removes it.
        /// </summary>
        public void SetAlias(long bssid, string alias)
        {
            var aliases = Aliases();
            aliases.Remove(bssid.ToString());
            if (!string.IsNullOrWhiteSpace(alias))
            {
                aliases[bssid.ToString()] = alias.Trim();
            }
            _settings.SetSetting(AP_ALIASES_SETTINGS_KEY, System.Text.Json.JsonSerializer.Serialize(aliases));
        }

        /// <summary>
        /// A group shows its access point's alias in place of the access point's BSSID, and a BSSID
        /// group in place of its name, when it has one.
        /// </summary>
        public void ShowAlias(Services.PacketGroup group)
        {
            if (group.ItsGroupType == GroupType.Bssid)
            {
                group.ItsDisplayName = GetAlias(group.ItsPackets[0].ItsBssid) ?? group.ItsName;
            }
            group.ItsAccessPointAlias = group.ItsAccessPoint == null ? null : GetAlias(group.ItsAccessPoint.ItsBssid.ItsValue);
        }

        private Dictionary<string, string> Aliases()
        {
            return System.Text.Json.JsonSerializer.Deserialize<Dictionary<string, string>>((string)_settings.GetSetting(AP_ALIASES_SETTINGS_KEY) ?? "{}");
        }
    }

    /// <summary>
    /// An observable list that the tables bind to.
    /// </summary>
    public class JsonObservableCollection<T> : ObservableCollection<T>
    {
    }
}
