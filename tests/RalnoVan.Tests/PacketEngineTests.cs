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
        public async Task RadiotapRtsRetriesAndXChannelAreReadAtTheirSizes()
        {
            // Flags, rate, channel, signal and RTS retries (bit 16), ending the header; then the
            // same with XChannel (bit 18, 8 bytes aligned to 4) and MCS 7 behind it.
            byte[] rtsLast = { 0, 0, 16, 0, 0x2E, 0, 1, 0, 0, 108, 0x85, 0x09, 0xC0, 0, unchecked((byte)-50), 3 };
            var xChannel = new byte[27];
            new byte[] { 0, 0, 27, 0, 0x2E, 0, 0x0D, 0, 0, 108, 0x85, 0x09, 0xC0, 0, unchecked((byte)-50), 3 }.CopyTo(xChannel, 0);
            new byte[] { 0x03, 0, 7 }.CopyTo(xChannel, 24);
            var capture = new CaptureBuilder()
                .Frame(0x08, 0x01, ApOne, Client, ApOne, new byte[100], 6, radiotapHeader: rtsLast)
                .Frame(0x08, 0x01, ApOne, Client, ApOne, new byte[100], 6, radiotapHeader: xChannel);
            await Collect(capture, CaptureBuilder.TempPath(".db"));
            var packets = new PacketRetriever().GetAllPacketsIndexed();

            Assert.All(packets, p => Assert.True(p.ItsValidFlag));
            Assert.All(packets, p => Assert.Equal(6, p.ItsPlcpChannelNumber));
            Assert.Equal(new[] { 124u, 124u }, packets.Select(p => p.ItsPacketLength));
            Assert.Equal(new[] { 54f, 65f }, packets.Select(p => p.ItsDataRateMbps));
        }

        [Fact]
        public async Task AFailedOrCancelledCollectionEndsInactiveWithNoPacketsLeft()
        {
            await Collect(TwoAccessPoints(), CaptureBuilder.TempPath(".db"));
            var progress = new global::Infrastructure.ViewModels.ProcessingProgressNotifier();
            using (var collector = new PacketCollector(progress))
            {
                progress.ItsActiveFlag = true;
                await Assert.ThrowsAsync<FileNotFoundException>(
                    () => collector.CollectFromFileAsync(CaptureBuilder.TempPath(".pcap"), CaptureBuilder.TempPath(".db")));
            }
            Assert.Empty(new PacketRetriever().GetAllPacketsIndexed());
            Assert.False(progress.ItsActiveFlag);

            var large = new CaptureBuilder();
            for (var i = 0; i < 30000; i++)
            {
                large.Data(ApOne, Client, ApOne, toDs: true, channel: 1);
            }
            var path = large.Write(CaptureBuilder.TempPath(".pcap"));
            for (var i = 0; i < 5; i++)
            {
                var collector = new PacketCollector(progress);
                var collection = collector.CollectFromFileAsync(path, CaptureBuilder.TempPath(".db"));
                System.Threading.Thread.Sleep(i);
                collector.Dispose();
                await Assert.ThrowsAnyAsync<System.OperationCanceledException>(() => collection);
                Assert.False(progress.ItsActiveFlag);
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
