using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CaptureModule;
using CaptureModule.Services;
using RalnoVan.Airpcap;
using RalnoVan.WiFi.PHYInfoTypes;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("Devices")]
    public class AirpcapCaptureTests
    {
        /// <summary>
        /// On Unix, .NET keeps its own copy of the environment, so
        /// Environment.SetEnvironmentVariable would not reach native getenv. The C call changes
        /// what native code reads, and an overwrite of 1 replaces any earlier value.
        /// </summary>
        [DllImport("libc", EntryPoint = "setenv")]
        private static extern int SetNativeEnvironment(string name, string value, int overwrite);

        /// <summary>
        /// Points the native stand-in at its adapters and source capture, as a device would be
        /// plugged in, and returns the source file's records.
        /// </summary>
        internal static List<(byte[] Data, uint Length, long Time)> Plug(string adaptersVariable, string adapters, string captureVariable)
        {
            var source = PacketEngineTests.TwoAccessPoints().Write(CaptureBuilder.TempPath(".pcap"));
            SetNativeEnvironment(adaptersVariable, adapters, 1);
            SetNativeEnvironment(captureVariable, source, 1);
            return ReadPcap(source).Records;
        }

        internal static (uint LinkType, List<(byte[] Data, uint Length, long Time)> Records) ReadPcap(string path)
        {
            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                // The pcap global header is 24 bytes long and the link type is its last 4. Values
                // are read in host order, little-endian.
                reader.ReadBytes(20);
                var linkType = reader.ReadUInt32();
                var records = new List<(byte[], uint, long)>();
                while (reader.BaseStream.Position < reader.BaseStream.Length)
                {
                    // Seconds are read before microseconds, since C# evaluates left to right. For
                    // example, 2 s and 5 us give 2000005 us.
                    var time = reader.ReadUInt32() * 1000000L + reader.ReadUInt32();
                    // The captured length sizes the data that follows; the original length is kept
                    // as the record's Length, so trimmed frames still report their full size.
                    var captured = reader.ReadInt32();
                    var original = reader.ReadUInt32();
                    records.Add((reader.ReadBytes(captured), original, time));
                }
                return (linkType, records);
            }
        }

        private static (LivePacketCounter, AirpcapCaptureHandler, List<(byte[] Data, uint Length, long Time)>) Capture(bool trim)
        {
            // Two adapters are listed, but the test expects ItsAdapterList to hold only the
            // second.
            var source = Plug("AIRPCAP_STUB_ADAPTERS",
                @"\\.\airpcap_any,Any,00:00:00:00:00:00,1;\\.\airpcap00,AirPcap Nx,00:11:22:33:44:55,1 6 11 36", "AIRPCAP_STUB_CAPTURE");
            var counter = new LivePacketCounter();
            var handler = new AirpcapCaptureHandler(counter) { ItsTrimDataPacketsFlag = trim };
            var device = handler.ItsAdapterList.Single();
            device.ItsConfiguredChannel = 6;
            Assert.True(handler.StartCapture(device));
            Assert.True(handler.ItsCaptureActiveFlag);
            // Polls for at most 500 × 10 ms = 5 s and then stops either way; the assertions catch
            // a short count.
            for (var wait = 0; wait < 500 && counter.ItsCapturedPacketCount < source.Count; wait++)
            {
                Thread.Sleep(10);
            }
            handler.StopCapture();
            Assert.False(handler.ItsCaptureActiveFlag);
            return (counter, handler, source);
        }

        [Fact]
        public void ListsTheAdaptersAndCapturesEveryFrameToAFileWhileCounting()
        {
            var (counter, handler, source) = Capture(trim: false);

            var device = handler.ItsAdapterList.Single();
            Assert.Equal(@"\\.\airpcap00", device.ItsName);
            Assert.Equal("AirPcap Nx", device.ItsDescription);
            Assert.Equal("00:11:22:33:44:55", device.ItsMacAddress.ToString());
            Assert.Equal(new[] { 1, 6, 11, 36 }, device.ItsSupportedChannels);
            Assert.True(device.ItsSupportFiveGHzFlag);
            Assert.Equal(ChannelBondValuesEnum.None, device.ItsConfiguredBonding);

            var written = ReadPcap(handler.ItsCaptureFileName);
            // 127 is the pcap link type for 802.11 frames with a radiotap header.
            Assert.Equal(127u, written.LinkType);
            Assert.Equal(source.Select(r => r.Data), written.Records.Select(r => r.Data));
            Assert.Equal(source.Count, counter.ItsCapturedPacketCount);
        }

        [Fact]
        public void TrimmedDataFramesKeepTheirHeadersAndOriginalLength()
        {
            var (counter, handler, source) = Capture(trim: true);

            var written = ReadPcap(handler.ItsCaptureFileName).Records;
            Assert.Equal(source.Select(r => r.Length), written.Select(r => r.Length));
            for (var i = 0; i < source.Count; i++)
            {
                // In these frames, byte 15 is the first frame-control byte after a 15-byte radio
                // header; type bits 10 mark a data frame. A trimmed data frame keeps 15 + 24 = 39
                // bytes, the radio header plus the 24-byte MAC header.
                var isData = (source[i].Data[15] & 0x0C) == 0x08;
                var expected = isData ? source[i].Data.Take(15 + 24).ToArray() : source[i].Data;
                Assert.Equal(expected, written[i].Data);
            }
        }

        [Fact]
        public void TheSwitchesTakeTheirValuesOrDefaultsAndABadValueFailsTheParse()
        {
            var options = new PacketCaptureCommandLineOptions();
            Assert.True(options.Parse(new[] { "--doNotInstallRealtekDrivers", "--processId", "4242", "--channel=11" }));
            Assert.True(options.ItsDoNotInstallRealtekDrivers);
            Assert.Equal(4242, options.ItsParentProcessId);
            Assert.Equal(11, options.ItsChannel);

            var defaults = new PacketCaptureCommandLineOptions();
            Assert.True(defaults.Parse(new string[0]));
            Assert.False(defaults.ItsDoNotInstallRealtekDrivers);
            Assert.Equal(0, defaults.ItsParentProcessId);
            Assert.Equal(0, defaults.ItsChannel);

            // A non-numeric value or an unknown switch makes Parse return false rather than throw.
            Assert.False(new PacketCaptureCommandLineOptions().Parse(new[] { "--channel", "abc" }));
            Assert.False(new PacketCaptureCommandLineOptions().Parse(new[] { "--unknown" }));
        }
    }
}
