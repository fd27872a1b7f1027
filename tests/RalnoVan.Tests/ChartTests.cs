using System;
using System.Linq;
using System.Threading.Tasks;
using Infrastructure.Enums;
using Infrastructure.Services;
using PacketModel;
using PacketModel.Interfaces;
using PacketModel.Services;
using RalnoVan.WiFi.Enums;
using SharedVisualizationModule.ViewModel;
using Xunit;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Shares a collection with the other tests that load captures, so none of them run in
    /// parallel.
    /// </summary>
    [Collection("PacketStore")]
    public class ChartTests
    {
        [Fact]
        public async Task TimeBucketsAndGroupSharesAddUpToThePackets()
        {
            using var container = await FilterTests.Load();
            var packets = container.GetExportedValue<IPacketCollectionContainer>().ItsPackets;

            // The six frames are 1 ms apart over 5 ms. Four buckets of 1.25 ms hold frames {0,1},
            // {2}, {3} and {4,5}, which gives 2, 1, 1, 2.
            var buckets = new PacketBucketsGenerator().Generate(packets, 4);
            Assert.Equal(4, buckets.Count);
            Assert.Equal(packets.Count, buckets.Sum(bucket => bucket.ItsPacketCount));
            Assert.Equal(packets.Sum(packet => (long)packet.ItsLength), buckets.Sum(bucket => bucket.ItsBytes));
            Assert.Equal(packets.Sum(packet => (long)packet.ItsAirTimeUs), buckets.Sum(bucket => bucket.ItsAirTimeUs));
            Assert.Equal(new[] { 2, 1, 1, 2 }, buckets.Select(bucket => bucket.ItsPacketCount));

            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>().ItsAccessPoints;
            var channels = PacketGroup.GroupBy(packets, GroupType.Radio, accessPoints);
            // These are all packets, the bad-FCS frame included: frames 0, 2, 4 and 5 are on
            // channel 1, and frames 1 and 3 are on channel 6.
            Assert.Equal(new[] { "Channel 1", "Channel 6" }, channels.Select(group => group.ItsName));
            Assert.Equal(new double[] { 4, 2 }, channels.Select(group => group.Measure(TreepieTypeEnum.Packets)));
            Assert.Equal(packets.Sum(packet => (double)packet.ItsAirTimeUs), channels.Sum(group => group.Measure(TreepieTypeEnum.AirTime)));
            var essids = PacketGroup.GroupBy(packets, GroupType.Essid, accessPoints);
            Assert.Equal(new[] { "One", "Six", "(unknown)" }, essids.Select(group => group.ItsName));
            // Drilling goes from ESSID to BSSID to client.
            var sixClients = PacketGroup.GroupBy(essids[1].ItsPackets, essids[1].ItsNextGroupType, accessPoints);
            Assert.Equal(GroupType.Bssid, essids[1].ItsNextGroupType);
            Assert.Equal(new[] { "00:11:22:33:44:06" }, sixClients.Select(group => group.ItsName));
            Assert.Equal(GroupType.Client, sixClients[0].ItsNextGroupType);
        }

        [Fact]
        public async Task ADrilledPieSplitsTheFilteredPacketsOfItsGroupAndEndsWhereTheGroupHasNone()
        {
            using var container = await FilterTests.Load();
            var filters = container.GetExportedValue<Filters.Interfaces.IPacketsFilterService>();
            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>().ItsAccessPoints;
            // Frame 4 is hidden as invalid, so One's BSSID row has two filtered packets: beacon 0
            // and data 2.
            var path = PacketGroup.GroupBy(filters.ItsFilteredPackets, GroupType.Bssid, accessPoints).Where(group => group.ItsName == "00:11:22:33:44:01").ToList();
            Assert.Equal(2, path[0].ItsPacketCount);

            filters.ApplyFrameTypes(Enum.GetValues<IEEE80211FrameTypeEnumeration>().Where(type => type != IEEE80211FrameTypeEnumeration.Beacon));
            // Drill updates the counts of the groups in the path in place.
            var levels = PacketGroup.Drill(filters.ItsFilteredPackets, GroupType.Bssid, path, accessPoints);
            Assert.Equal(1, path[0].ItsPacketCount);
            Assert.Equal(new[] { 1 }, levels[1].Select(group => group.ItsPacketCount));

            // Channel 6 leaves One's BSSID no packets. Drill then empties the path and returns
            // only the top level.
            filters.ApplyFilter(new object(), Filters.Models.FilterElementType.Channel, true, "6");
            Assert.Single(PacketGroup.Drill(filters.ItsFilteredPackets, GroupType.Bssid, path, accessPoints));
            Assert.Empty(path);
        }

        [Fact]
        public async Task AClientRowHoldsTheFramesOfItsClientUnderTheAccessPointWhoseClientItIs()
        {
            using var container = await FilterTests.Load(FilterTests.ClientCapture());
            var packets = container.GetExportedValue<IPacketCollectionContainer>().ItsPackets;
            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>().ItsAccessPoints;

            var clients = PacketGroup.GroupBy(packets, GroupType.Client, accessPoints);
            // The client owns its RTS, both wired-host frames and the broadcast data frame. The
            // beacon and the ACK have no client.
            Assert.Equal(new[] { ("00:11:22:33:44:20", 4), ("(no client)", 2) }, clients.Select(row => (row.ItsName, row.ItsPacketCount)));
            Assert.Equal(new[] { "One", null }, clients.Select(row => row.ItsSsid));
        }

        [Fact]
        public async Task TableRowsAddUpSortAndFollowTheFiltersAndAliasesLast()
        {
            using var container = await FilterTests.Load();
            var filters = container.GetExportedValue<Filters.Interfaces.IPacketsFilterService>();
            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>().ItsAccessPoints;
            foreach (var groupType in Enum.GetValues<GroupType>())
            {
                var rows = PacketGroup.GroupBy(filters.ItsFilteredPackets, groupType, accessPoints);
                Assert.Equal(filters.ItsFilteredPackets.Count, rows.Sum(row => row.ItsPacketCount));
                Assert.Equal(filters.ItsFilteredPackets.Sum(packet => (long)packet.ItsLength), rows.Sum(row => row.ItsBytes));
            }

            var bssids = PacketGroup.GroupBy(filters.ItsFilteredPackets, GroupType.Bssid, accessPoints);
            var names = new[] { "00:00:00:00:00:00", "00:11:22:33:44:01", "00:11:22:33:44:06" };
            Assert.Equal(names, PacketGroup.Sort(bssids, "ItsName", false).Select(row => row.ItsName));
            Assert.Equal(names.Reverse(), PacketGroup.Sort(bssids, "ItsName", true).Select(row => row.ItsName));
            // The ACK is a 24-byte header with addresses of zero. Each AP row is a 54-byte beacon
            // plus a 124-byte data frame, giving 178.
            Assert.Equal(new long[] { 24, 178, 178 }, PacketGroup.Sort(bssids, "ItsBytes", false).Select(row => row.ItsBytes));
            Assert.Equal(new[] { "One", "Six", null }, bssids.Select(row => row.ItsSsid));
            filters.ApplyFilter(new object(), Filters.Models.FilterElementType.Channel, true, "6");
            Assert.Equal(new[] { "00:11:22:33:44:06" }, PacketGroup.GroupBy(filters.ItsFilteredPackets, GroupType.Bssid, accessPoints).Select(row => row.ItsName));

            var six = CaptureBuilder.Mac(6);
            // Each new service instance reads what an earlier one saved. Surrounding spaces are
            // trimmed, and setting an empty string removes the alias.
            new ApAliasService(new RalnoVan.PacketCapture.PacketCaptureSettingsAccessor()).SetAlias(six, " Lobby ");
            var aliases = new ApAliasService(new RalnoVan.PacketCapture.PacketCaptureSettingsAccessor());
            Assert.Equal("Lobby", aliases.GetAlias(six));
            Assert.Null(aliases.GetAlias(CaptureBuilder.Mac(1)));
            aliases.SetAlias(six, "");
            Assert.Null(new ApAliasService(new RalnoVan.PacketCapture.PacketCaptureSettingsAccessor()).GetAlias(six));
        }

        [Fact]
        public void TheTimeAxisStepsLeaveEachLabelItsRoom()
        {
            var start = new DateTime(2026, 12, 14, 10, 0, 0);
            var generator = new AxesGenerator();

            var axis = generator.GenerateTimeAxis(start, start.AddMinutes(5), 240);
            Assert.Equal(TimeSpan.FromMinutes(5), axis.ItsTimeDescriptor.ItsRange);
            Assert.Equal(new[] { "10:00", "10:01", "10:02", "10:03", "10:04", "10:05" }, axis.ItsAxisDescriptorList.Select(label => label.ItsLabelString));

            // Labels fall on whole 10 ms steps after the start, not on the start itself.
            axis = generator.GenerateTimeAxis(start.AddMilliseconds(3), start.AddMilliseconds(40), 4800);
            Assert.Equal(new[] { "10:00:00.010", "10:00:00.020", "10:00:00.030", "10:00:00.040" }, axis.ItsAxisDescriptorList.Select(label => label.ItsLabelString));

            axis = generator.GenerateTimeAxis(start, start.AddDays(3), 48);
            // A single label whose step spans the whole range: 3 × 86,400,000 ms.
            Assert.Equal(3 * 86400000.0, axis.ItsAxisDescriptorList.Single().ItsValueStepBetweenLabels);
        }
    }
}
