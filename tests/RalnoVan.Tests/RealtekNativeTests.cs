using System.IO;
using System.Linq;
using System.Threading;
using CaptureModule.Services;
using System.Runtime.InteropServices;
using RalnoVan.Realtek;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("Devices")]
    public class RealtekNativeTests
    {
        [DllImport("libc", EntryPoint = "unsetenv")]
        private static extern int UnsetNativeEnvironment(string name);

        [Fact]
        public void DrivesTheAdapterAndReadsItsFramesInOrder()
        {
            var source = AirpcapCaptureTests.Plug("REALTEK_STUB_ADAPTERS",
                "3,Realtek 8812AU,00:E0:4C:12:34:56,1 6 11 36 40;7,Realtek 8188EU,00:E0:4C:AB:CD:EF,1 6 11", "REALTEK_STUB_CAPTURE");
            var driver = new RealtekNative();

            Assert.True(driver.OpenDriver());
            Assert.Equal(new[] { 3, 7 }, driver.GetAdapters());
            Assert.False(driver.SetActiveCard(5));
            Assert.True(driver.SetActiveCard(7));
            Assert.Equal("Realtek 8188EU", driver.GetCardName());
            Assert.Equal("00:E0:4C:AB:CD:EF", driver.GetMacAddress().ToString());
            Assert.False(driver.SupportsFiveGHz());
            Assert.False(driver.SetFiveGhzBand());

            Assert.True(driver.SetActiveCard(3));
            Assert.True(driver.SupportsFiveGHz());
            Assert.True(driver.SetFiveGhzBand());
            Assert.Equal(new[] { 36, 40 }, driver.GetChannelsForCurrentBand());
            Assert.True(driver.SetChannel(40));
            Assert.False(driver.SetChannel(6));
            Assert.True(driver.SetTwoFourGhzBand());
            Assert.Equal(new[] { 1, 6, 11 }, driver.GetChannelsForCurrentBand());
            Assert.True(driver.SetChannel(6));

            Assert.True(driver.SetBufferSize(400));
            driver.ResetStats();
            Assert.Null(driver.Read());
            Assert.True(driver.StartMonitorMode());
            var frames = Enumerable.Range(0, source.Count + 1).Select(i => driver.Read()).ToList();
            Assert.Equal(source.Select(r => r.Data).Append(null), frames);
            Assert.True(driver.StopMonitorMode());
        }

        [Fact]
        public void OpeningFailsWhenNoDriverAnswers()
        {
            UnsetNativeEnvironment("REALTEK_STUB_ADAPTERS");

            Assert.False(new RealtekNative().OpenDriver());
            Assert.Empty(new RealtekCaptureHandler(new RealtekNative(), new LivePacketCounter()).ItsAdapterList);
        }

        [Fact]
        public void CapturesEveryFrameOfTheAdapterToAFileThatGrowsWhileCounting()
        {
            var source = AirpcapCaptureTests.Plug("REALTEK_STUB_ADAPTERS", "3,Realtek 8812AU,00:E0:4C:12:34:56,1 6 11 36 40", "REALTEK_STUB_CAPTURE");
            var counter = new LivePacketCounter();
            var handler = new RealtekCaptureHandler(new RealtekNative(), counter);
            var device = handler.ItsAdapterList.Single();
            Assert.Equal("Realtek 8812AU", device.ItsName);
            Assert.Equal("00:E0:4C:12:34:56", device.ItsMacAddress.ToString());
            Assert.True(device.ItsSupportFiveGHzFlag);
            Assert.Equal(new[] { 1, 6, 11, 36, 40 }, device.ItsSupportedChannels);

            device.ItsConfiguredChannel = 36;
            Assert.True(handler.StartCapture(device));
            Assert.True(handler.ItsCaptureActiveFlag);
            for (var wait = 0; wait < 500 && counter.ItsCapturedPacketCount < source.Count; wait++)
            {
                Thread.Sleep(10);
            }
            Assert.Equal(24 + source.Sum(r => 16 + r.Data.Length), new FileInfo(handler.ItsCaptureFileName).Length);
            handler.StopCapture();

            Assert.False(handler.ItsCaptureActiveFlag);
            var written = AirpcapCaptureTests.ReadPcap(handler.ItsCaptureFileName).Records;
            Assert.Equal(source.Select(r => r.Data), written.Select(r => r.Data));
            Assert.Equal(source.Select(r => r.Time), written.Select(r => r.Time));
            Assert.Equal(source.Count, counter.ItsCapturedPacketCount);
        }
    }
}
