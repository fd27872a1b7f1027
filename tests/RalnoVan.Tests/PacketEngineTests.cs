using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PacketData.Model.Enum;
using PacketEngine;
using PacketEngine.Services;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("PacketStore")]
    public class PacketEngineTests
    {
        internal static readonly long ApOne = CaptureBuilder.Mac(1);
        internal static readonly long ApSix = CaptureBuilder.Mac(6);
        internal static readonly long Client = CaptureBuilder.Mac(0x20);

        internal static CaptureBuilder TwoAccessPoints()
        {
            byte[] eapolMessage1 = { 0xAA, 0xAA, 0x03, 0, 0, 0, 0x88, 0x8E, 0x02, 0x03, 0x00, 0x5F, 0x02, 0x00, 0x8A };
            return new CaptureBuilder()
                .Beacon(ApOne, "One", 1)
                .Beacon(ApSix, "Six", 6, wpa2: false)
                .Data(ApOne, Client, ApOne, toDs: true, channel: 1)
                .Data(Client, ApSix, ApSix, toDs: false, channel: 6, retry: true)
                .Data(ApOne, Client, ApOne, toDs: true, channel: 1, radioFlags: CaptureBuilder.BadFcs)
                .Data(Client, ApOne, ApOne, toDs: false, channel: 1, body: eapolMessage1)
                .Beacon(ApOne, "One", 1);
        }

        private static async Task<global::Infrastructure.ViewModels.ProcessingProgressNotifier> Collect(CaptureBuilder capture, string databasePath)
        {
            var progress = new global::Infrastructure.ViewModels.ProcessingProgressNotifier();
            using (var collector = new PacketCollector(progress))
            {
                await collector.CollectFromFileAsync(capture.Write(CaptureBuilder.TempPath(".pcap")), databasePath);
            }
            return progress;
        }

        [Fact]
        public async Task CollectsEachFrameAsAPacketAndEachAccessPointOnce()
        {
            var progress = await Collect(TwoAccessPoints(), CaptureBuilder.TempPath(".db"));
            var retriever = new PacketRetriever();
            var packets = retriever.GetAllPacketsIndexed();
            var bssids = retriever.GetBssidCollection();

            Assert.Equal(7, packets.Count);
            Assert.Equal(Enumerable.Range(0, 7), packets.Select(p => p.ItsId));
            Assert.Equal(new[] { 1, 6, 1, 6, 1, 1, 1 }, packets.Select(p => p.ItsPlcpChannelNumber));
            Assert.Equal(FrameSubType.Beacon, packets[0].ItsSubType);
            Assert.Equal(FrameSuperType.Data, packets[2].ItsSuperType);
            Assert.True(packets[2].ItsToDsFlag);
            Assert.Equal(Client, packets[2].ItsMacAddress2);
            Assert.Equal(new[] { false, false, false, true, false, false, false }, packets.Select(p => p.ItsRetryFlag));
            Assert.Equal(new[] { true, true, true, true, false, true, true }, packets.Select(p => p.ItsValidFlag));
            Assert.True(packets[4].ItsFcsBadFlag);
            Assert.Equal(1, packets[5].ItsEapolHandshake);
            Assert.Equal(0, packets[2].ItsEapolHandshake);
            Assert.Equal(54f, packets[2].ItsDataRateMbps);
            Assert.Equal(124u, packets[2].ItsPacketLength);
            Assert.Equal(19u, packets[2].ItsAirTimeUs);
            Assert.Equal(-50, packets[2].ItsRssi);
            Assert.Equal(PhyType.Ofdm, packets[2].ItsPhyType);
            Assert.Equal(1002000L, packets[2].ItsTimestampInUs);

            Assert.Equal(2, bssids.Count);
            Assert.Equal(new[] { ApOne, ApSix }, bssids.Select(b => b.ItsBssid));
            Assert.Equal(new[] { "One", "Six" }, bssids.Select(b => b.ItsEssid));
            Assert.Equal(new[] { 1, 6 }, bssids.Select(b => b.ItsChannel));
            Assert.True(bssids[0].ItsWpa2Flag);
            Assert.False(bssids[0].ItsWepFlag);
            Assert.True(bssids[1].ItsWepFlag);
            Assert.Equal(new byte[] { 0x82, 0x84, 0x8B, 0x96 }, bssids[0].ItsSupportedRates);
            Assert.Equal(1f, progress.ItsValue);
            Assert.False(progress.ItsActiveFlag);
        }

        [Fact]
        public async Task IndexedPacketsLinkToTheirNeighboursOnTheSameChannel()
        {
            await Collect(TwoAccessPoints(), CaptureBuilder.TempPath(".db"));
            var packets = new PacketRetriever().GetAllPacketsIndexed();

            Assert.Equal(new[] { 2, 3, 4, -1, 5, 6, -1 }, packets.Select(p => p.ItsNextOnChannelIndex));
            Assert.Equal(new[] { -1, -1, 0, 1, 2, 4, 5 }, packets.Select(p => p.ItsPrevOnChannelIndex));
        }

        [Fact]
        public async Task AFileThatIsNotACaptureFileFails()
        {
            var file = CaptureBuilder.TempPath(".txt");
            File.WriteAllText(file, "this is not a capture file at all");
            using (var collector = new PacketCollector(null))
            {
                var error = await Assert.ThrowsAsync<InvalidDataException>(
                    () => collector.CollectFromFileAsync(file, CaptureBuilder.TempPath(".db")));
                Assert.Contains("not a pcap capture file", error.Message);
            }
        }

        [Fact]
        public async Task TheDatabaseSelectsWhatWasInserted()
        {
            var databasePath = CaptureBuilder.TempPath(".db");
            await Collect(TwoAccessPoints(), databasePath);
            var inMemory = new PacketRetriever().GetAllPacketsIndexed();

            var database = new SqliteDatabase(databasePath);
            var packets = database.SelectQuery<Packet>("SELECT * FROM Packet WHERE ItsPlcpChannelNumber = @p0 ORDER BY ItsId", new object[] { 1 });
            var bssids = database.SelectQuery<Bssid>("SELECT * FROM Bssid ORDER BY ItsId", null);
            database.Close();

            Assert.Equal(new[] { 0, 2, 4, 5, 6 }, packets.Select(p => p.ItsId));
            Assert.Equal(inMemory[4].ItsPacketBytes, packets[2].ItsPacketBytes);
            Assert.Equal(inMemory[4].ItsMacAddress2, packets[2].ItsMacAddress2);
            Assert.Equal(FrameSubType.Data, packets[2].ItsSubType);
            Assert.False(packets[2].ItsValidFlag);
            Assert.Equal(new[] { "One", "Six" }, bssids.Select(b => b.ItsEssid));
            Assert.Equal(new byte[] { 0x82, 0x84, 0x8B, 0x96 }, bssids[1].ItsSupportedRates);
        }
    }
}
