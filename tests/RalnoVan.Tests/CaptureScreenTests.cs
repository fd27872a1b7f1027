using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using CaptureModule;
using CaptureModule.Services;
using RalnoVan.Airpcap;
using RalnoVan.Infrastructure.Events;
using RalnoVan.PacketCapture;
using RalnoVan.PacketCapture.Events;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.Services;
using RalnoVan.PacketCapture.ViewModels;
using RalnoVan.Realtek;
using Xunit;

namespace RalnoVan.Tests
{
    /// <summary>
    /// Tests in one xUnit collection never run in parallel. These tests change process environment
    /// variables that adapter discovery reads.
    /// </summary>
    [Collection("Devices")]
    public class CaptureScreenTests
    {
        /// <summary>
        /// Binds to the C library, so these tests run only where "libc" resolves.
        /// </summary>
        [DllImport("libc", EntryPoint = "unsetenv")]
        private static extern int UnsetNativeEnvironment(string name);

        /// <summary>
        /// Answers in place of the save prompt, and records what it is told.
        /// </summary>
        private sealed class AnsweringSaver : ICaptureFileSaver
        {
            /// <summary>
            /// Starts false, so the first stop is refused.
            /// </summary>
            public bool ItsAnswer;
            public readonly List<string> ItsCalls = new List<string>();

            public bool CanContinueWithCaptureDestroyingOperation()
            {
                ItsCalls.Add("asked");
                return ItsAnswer;
            }

            public void ReleaseResponsibilityForSavingCurrentCaptureFile()
            {
            }

            public void NotifyThatPacketCaptureWasStopped()
            {
                ItsCalls.Add("stopped");
            }

            public void NotifyThatPacketCaptureWasStarted(string filename)
            {
                ItsCalls.Add("started " + filename);
            }
        }

        /// <summary>
        /// Only the listed parts are composed, plus the parsed options and the given saver. Parse
        /// must accept the switches or the test fails here.
        /// </summary>
        private static CompositionContainer Compose(AnsweringSaver saver, params string[] switches)
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(CaptureControlViewModel), typeof(CaptureDetailsViewModel),
                typeof(AirpcapCaptureHandler), typeof(RealtekCaptureHandler), typeof(RealtekNative), typeof(LivePacketCounter),
                typeof(EventAggregator), typeof(PacketCaptureSettingsAccessor), typeof(AdministratorService),
                typeof(ProcessInterCommunication), typeof(DeviceMonitor)));
            var options = new PacketCaptureCommandLineOptions();
            Assert.True(options.Parse(switches));
            container.ComposeExportedValue(options);
            container.ComposeExportedValue<ICaptureFileSaver>(saver);
            return container;
        }

        [Fact]
        public void StartThenStopWritesTheCaptureFileAndPublishesBothEventsUnlessTheSaverRefuses()
        {
            // With the Realtek variable cleared, only the AirPcap stub adapter is found, which
            // Single() below relies on.
            UnsetNativeEnvironment("REALTEK_STUB_ADAPTERS");
            var source = AirpcapCaptureTests.Plug("AIRPCAP_STUB_ADAPTERS", @"\\.\airpcap00,AirPcap Nx,00:11:22:33:44:55,1 6 11 36", "AIRPCAP_STUB_CAPTURE");
            var saver = new AnsweringSaver();
            // "--channel 6" picks one of the adapter's listed channels, which the device must
            // report as configured.
            using var container = Compose(saver, "--channel", "6");
            var published = new List<string>();
            var events = container.GetExportedValue<IEventAggregator>();
            events.GetEvent<CaptureStartedEvent>().Subscribe(path => published.Add("started " + path));
            events.GetEvent<CaptureStoppedEvent>().Subscribe(path => published.Add("stopped " + path));
            var details = container.GetExportedValue<CaptureDetailsViewModel>();
            var viewModel = container.GetExportedValue<CaptureControlViewModel>();

            var device = viewModel.ItsCaptureDeviceList.Single();
            Assert.Same(device, viewModel.ItsSelectedCaptureDevice);
            Assert.Equal("AirPcap Nx", device.ItsDescription);
            Assert.Equal(6, device.ItsConfiguredChannel);
            Assert.True(viewModel.ItsDeviceDetectedFlag);
            Assert.False(viewModel.ItsMultipleDevicesFlag);
            Assert.True(viewModel.ItsSupportsTrimmingDataFlag);
            Assert.Null(viewModel.ItsNoConfigurableDeviceHeader);

            // With trimming off, the file records must equal the source bytes exactly.
            viewModel.ItsTrimDataPacketsFlag = false;
            viewModel.ItsStartCommand.Execute(null);
            var path = viewModel.ItsFullCaptureFilePath;
            Assert.True(viewModel.ItsStopEnabledFlag);
            Assert.Equal(new[] { "started " + path }, published);
            var counter = container.GetExportedValue<LivePacketCounter>();
            // Polls for up to 500 × 10 ms = 5 s until every source packet is counted.
            for (var wait = 0; wait < 500 && counter.ItsCapturedPacketCount < source.Count; wait++)
            {
                Thread.Sleep(10);
            }

            Assert.Equal(source.Select(r => r.Data), AirpcapCaptureTests.ReadPcap(path).Records.Select(r => r.Data));

            // The saver answers false, so stop is refused: Stop stays enabled and no stopped event
            // is published.
            viewModel.ItsStopCommand.Execute(null);
            Assert.True(viewModel.ItsStopEnabledFlag);
            Assert.Single(published);

            saver.ItsAnswer = true;
            viewModel.ItsStopCommand.Execute(null);
            Assert.False(viewModel.ItsStopEnabledFlag);
            Assert.Equal(new[] { "started " + path, "stopped " + path }, published);
            // Each stop attempt asks once. "stopped" comes only after the accepted second attempt.
            Assert.Equal(new[] { "started " + path, "asked", "asked", "stopped" }, saver.ItsCalls);
            Assert.Equal(source.Select(r => r.Data), AirpcapCaptureTests.ReadPcap(path).Records.Select(r => r.Data));
            Assert.Equal(source.Count, details.ItsTotalPackets);
            // 24-byte global header plus a 16-byte header per record, integer-divided by 1024. For
            // example, ten 100-byte records give (24 + 10 × 116) / 1024 = 1 → "1 KB".
            Assert.Equal((24 + source.Sum(r => 16 + r.Data.Length)) / 1024 + " KB", details.ItsFileSizeString);
            Assert.False(details.ItsCaptureInProgressFlag);
        }

        [Fact]
        public void WithNoAdapterTheScreenSaysSoUntilTheMonitorSeesOneArrive()
        {
            UnsetNativeEnvironment("REALTEK_STUB_ADAPTERS");
            UnsetNativeEnvironment("AIRPCAP_STUB_ADAPTERS");
            using var container = Compose(new AnsweringSaver());
            var viewModel = container.GetExportedValue<CaptureControlViewModel>();
            var changed = new ManualResetEventSlim();
            container.GetExportedValue<IEventAggregator>().GetEvent<CaptureDevicesChangedEvent>().Subscribe(args => changed.Set());

            Assert.Empty(viewModel.ItsCaptureDeviceList);
            Assert.False(viewModel.ItsDeviceDetectedFlag);
            Assert.True(viewModel.ItsShowInstallDriverFlag);
            Assert.Equal("No capture adapter found", viewModel.ItsNoConfigurableDeviceHeader);
            Assert.NotNull(viewModel.ItsNoConfigurableDeviceMessage);

            // The monitor starts before the adapter appears, so the change event must come from
            // the monitor.
            container.GetExportedValue<DeviceMonitor>().Start();
            AirpcapCaptureTests.Plug("REALTEK_STUB_ADAPTERS", "3,Realtek 8812AU,00:E0:4C:12:34:56,1 6 11 36 40", "REALTEK_STUB_CAPTURE");
            Assert.True(changed.Wait(TimeSpan.FromSeconds(5)));
            Assert.Equal("Realtek 8812AU", viewModel.ItsCaptureDeviceList.Single().ItsName);
            Assert.True(viewModel.ItsDeviceDetectedFlag);
            Assert.Null(viewModel.ItsNoConfigurableDeviceHeader);
        }

        [Fact]
        public void TheInflaterCopiesAStoredBlockAndFailsWhenItIsCutShort()
        {
            var output = new MemoryStream();
            Inflater.Decompress(new MemoryStream(new byte[] { 0x03, 0x44, 0xE2, 1, 2, 3 }), output);
            Assert.Equal(new byte[] { 1, 2, 3 }, output.ToArray());
            // This input differs from the first only in its second byte, and reading it runs out
            // of input.
            Assert.Throws<EndOfStreamException>(() => Inflater.Decompress(new MemoryStream(new byte[] { 0x03, 0x4D, 0xE2, 1, 2, 3 }), new MemoryStream()));
        }
    }
}
