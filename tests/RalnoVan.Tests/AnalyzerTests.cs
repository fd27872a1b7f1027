using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading.Tasks;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Analyzer.Models;
using RalnoVan.Analyzer.Services;
using RalnoVan.Infrastructure.Events;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("PacketStore")]
    public class AnalyzerTests
    {
        /// <summary>
        /// The report name asserted below shows Mac(3) as 00:11:22:33:44:03.
        /// </summary>
        private static readonly long ApOne = CaptureBuilder.Mac(1);
        private static readonly long ApThree = CaptureBuilder.Mac(3);
        private static readonly long ApEleven = CaptureBuilder.Mac(11);
        private static readonly long ApFar = CaptureBuilder.Mac(40);
        private static readonly long Other = CaptureBuilder.Mac(0x33);
        private static readonly long Client = CaptureBuilder.Mac(0x20);

        /// <summary>
        /// Composes the packet model and the analyzer as the program does, loads the capture,
        /// selects every access point but Other, and returns the last reports.
        /// </summary>
        private static async Task<ChannelObservationReport[]> Analyze(CaptureBuilder capture)
        {
            // Only parts exported from these four assemblies can be composed, so the analyzer sees
            // the same packet model the program uses.
            var catalog = new AggregateCatalog(
                new AssemblyCatalog(typeof(EventAggregator).Assembly),
                new AssemblyCatalog(typeof(PacketEngine.PacketCollector).Assembly),
                new AssemblyCatalog(typeof(WiFiAccessPointContainer).Assembly),
                new AssemblyCatalog(typeof(AnalyzerService).Assembly));
            using (var container = new CompositionContainer(catalog))
            {
                var analyzer = container.GetExportedValue<AnalyzerService>();
                ObservationReportEventArgs last = null;
                // Only the latest report set is kept; earlier raises are overwritten.
                analyzer.ChannelObservationReportsAvailableEvent += (sender, args) => last = args;

                await container.GetExportedValue<IPacketCollectionContainer>().LoadAsync(capture.Write(CaptureBuilder.TempPath(".pcap")));
                // Right after loading, no access point is selected, so the reports are empty. A
                // null here means the event was never raised.
                Assert.Empty(last.ItsReports);
                foreach (var accessPoint in container.GetExportedValue<WiFiAccessPointContainer>().ItsAccessPoints.Where(ap => ap.ItsBssid.ItsValue != Other))
                {
                    // The reports are read right after this loop without awaiting, so the test
                    // expects selection to raise new reports synchronously.
                    accessPoint.ItsSelectedFlag = true;
                }
                return last.ItsReports.ToArray();
            }
        }

        private static CaptureBuilder Capture()
        {
            // Other beacons on channel 3, the same channel as Three. Far announces channel 40 but
            // is heard on 36.
            var capture = new CaptureBuilder()
                .Beacon(ApOne, "One", 1)
                .Beacon(ApThree, "Three", 3)
                .Beacon(Other, "Other", 3)
                .Beacon(ApEleven, "Eleven", 11)
                .Beacon(ApFar, "Far", 40, heardOn: 36)
                .Data(Other, Client, Other, toDs: true, channel: 3, retry: true);
            for (var i = 0; i < 3; i++)
            {
                capture.Data(ApThree, Client, ApThree, toDs: true, channel: 3);
            }
            return capture.Data(Client, ApEleven, ApEleven, toDs: false, channel: 11);
        }

        [Fact]
        public async Task LoadingClearsFirstThenGivesEachAccessPointTheClientsItTalksTo()
        {
            var aggregator = new EventAggregator();
            var accessPoints = new WiFiAccessPointContainer();
            var published = new System.Collections.Generic.List<string>();
            aggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => published.Add("clear"));
            aggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => published.Add("updated " + accessPoints.ItsAccessPoints.Count));
            var packets = new PacketCollectionContainer(aggregator, new PacketEngine.PacketCollector(null),
                new PacketEngine.Services.PacketRetriever(), accessPoints);

            // This frame carries another client and a bad FCS. It is counted among the 11 packets
            // (5 beacons and 6 data frames), but the assertions show Three gains no second client
            // from it.
            var path = Capture().Data(ApThree, Client ^ 1L << 41, ApThree, toDs: true, channel: 3, radioFlags: CaptureBuilder.BadFcs)
                .Write(CaptureBuilder.TempPath(".pcap"));
            await packets.LoadAsync(path);
            // Loading the same file twice must clear before each update and must not double the
            // packets: the count stays 11, not 22.
            await packets.LoadAsync(path);

            Assert.Equal(new[] { "clear", "updated 5", "clear", "updated 5" }, published);
            Assert.Equal(11, packets.ItsPackets.Count);
            // Each load leaves a database file named after the capture. Only one remains after two
            // loads, and Dispose deletes it.
            var databases = System.IO.Path.GetFileName(path) + ".*.db";
            Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), databases));
            packets.Dispose();
            Assert.Empty(System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), databases));
            var clients = accessPoints.ItsAccessPoints.ToDictionary(ap => ap.ItsBssid.ItsValue, ap => ap.ItsClients.Select(c => c.ItsMacAddress.ItsValue).ToArray());
            Assert.Equal(new[] { Client }, clients[ApThree]);
            Assert.Equal(new[] { Client }, clients[ApEleven]);
            Assert.Empty(clients[ApOne]);
            Assert.Equal(RalnoVan.Shared.CoreWiFi.WifiSecurityModeEnum.Wpa2, accessPoints.ItsAccessPoints[0].ItsSecurityMode);
        }

        [Fact]
        public async Task AccessPointsOnOverlappingChannelsGetTheIssueAndTheQuietestChannelAsSolution()
        {
            var reports = await Analyze(Capture().Data(Other, Client, Other, toDs: true, channel: 6));

            Assert.Equal(new[] { 3, 11, 1, 40 }, reports.Select(r => r.ItsChannel));
            var byChannel = reports.ToDictionary(r => r.ItsChannel, r => r.ItsAccessPointObservationReports.Single());
            // Per-channel airtime is 8 us on channel 1, 19 on 6 and 28 on 11. One is on channel 1
            // but gets 6, so its own channel is excluded from the choice; Three gets 1, the
            // quietest of the others.
            foreach (var (channel, overlapping, quietest) in new[] { (1, 3, 6), (3, 1, 1) })
            {
                var observation = byChannel[channel].ItsObservations.Single();
                var issue = observation.ItsIssues.Single();
                var solution = observation.ItsSolutions.OfType<ObservationSolutionReport>().Single();
                var table = observation.ItsSolutions.OfType<ObservationTableReport>().Single();
                Assert.Equal(new[] { "Channel\tAirtime (µs)", "1\t8", "6\t19", "11\t28" }, table.ItsRows);
                Assert.Equal(ObservationType.Issue, issue.ItsObservationType);
                Assert.Equal("channel " + overlapping, issue.ItsAction);
                Assert.Contains("overlapping channel, channel " + overlapping, issue.ItsInfo);
                Assert.Equal(ObservationType.Solution, solution.ItsObservationType);
                Assert.Same(issue, solution.ItsIssue);
                Assert.Equal("channel " + quietest, solution.ItsAction);
            }
            Assert.Empty(byChannel[11].ItsObservations);
            Assert.Empty(byChannel[40].ItsObservations);
            Assert.Equal("Three (00:11:22:33:44:03)", byChannel[3].ItsAccessPointName);
            // The command ignores its parameter; executing it expands the details.
            byChannel[3].ItsTlDrExpandedCommand.Execute(null);
            Assert.True(byChannel[3].ItsTlDrExpandedFlag);
        }

        [Fact]
        public async Task AirtimeSharesFollowTheirDefinitionsAndAnEmptyChannelHasNone()
        {
            var probeRequest = new byte[] { 0, 4, 0x41, 0x42, 0x43, 0x44 };
            var reports = await Analyze(Capture().Frame(0x40, 0, -1L, Client, -1L, probeRequest, 11));

            Assert.Equal(0, reports.Single(r => r.ItsChannel == 11).ItsAirTimeBreakdownData.ItsOtherNetworksPercent);
            // Channel 3: Three's beacon (9 us) and three data frames (19 us each), Other's beacon
            // and one retried data frame.
            var shares = reports.Single(r => r.ItsChannel == 3).ItsAirTimeBreakdownData;
            Assert.True(shares.ItsPercentagesArePossibleFlag);
            // The channel 3 total is 94 us = 9 (Three's beacon) + 57 (3 × 19 data) + 28 (Other's
            // beacon and retried frame). Other's frames count as other networks, not as management
            // or data.
            Assert.Equal(100.0 * 9 / 94, shares.ItsManagementPercent, 6);
            Assert.Equal(100.0 * 57 / 94, shares.ItsDataPercent, 6);
            Assert.Equal(0, shares.ItsControlPercent, 6);
            Assert.Equal(100.0 * 28 / 94, shares.ItsOtherNetworksPercent, 6);
            // Retransmits overlap the other shares: the 19 us retried frame is also part of
            // Other's 28 us, so it is left out of the sum of 100.
            Assert.Equal(100.0 * 19 / 94, shares.ItsRestransmitsPercent, 6);
            Assert.Equal(100, shares.ItsManagementPercent + shares.ItsDataPercent + shares.ItsControlPercent + shares.ItsOtherNetworksPercent, 6);

            // Nothing is heard on channel 40, since Far's beacon is heard on 36. With zero total
            // airtime, no percentages can be given.
            Assert.False(reports.Single(r => r.ItsChannel == 40).ItsAirTimeBreakdownData.ItsPercentagesArePossibleFlag);
        }
    }
}
