using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Analyzer.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.PacketCapture.Events;
using VisualizeModule;
using VisualizeModule.ViewModels;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("PacketStore")]
    public class DashboardTests
    {
        [Fact]
        public void AStoppedCaptureIsLoadedIntoTheDashboardsAndItsAccessPointsAnalyzed()
        {
            // The whole analyzer assembly plus the listed types are composed. The region manager
            // is supplied as a value.
            using var container = new CompositionContainer(new AggregateCatalog(new AssemblyCatalog(typeof(AnalyzerService).Assembly), new TypeCatalog(typeof(EventAggregator), typeof(PacketCollectionContainer),
                typeof(PacketEngine.PacketCollector), typeof(PacketEngine.Services.PacketRetriever), typeof(WiFiAccessPointContainer),
                typeof(global::Infrastructure.ViewModels.ProcessingProgressNotifier), typeof(VisualizeDashboardViewModel), typeof(FileDetailsViewModel),
                typeof(UnilyticsLogger.UnilyticsLogger), typeof(ChannelObservationsViewModel), typeof(ReportBuilder.Models.ReportBuilderService), typeof(Filters.Services.PacketsFilterService))));
            container.ComposeExportedValue<Microsoft.Practices.Prism.Regions.IRegionManager>(new Microsoft.Practices.Prism.Regions.RegionManager());
            var events = container.GetExportedValue<IEventAggregator>();
            var dashboard = container.GetExportedValue<VisualizeDashboardViewModel>();
            var details = container.GetExportedValue<FileDetailsViewModel>();
            var observations = container.GetExportedValue<ChannelObservationsViewModel>();
            var filters = container.GetExportedValue<Filters.Interfaces.IPacketsFilterService>();
            var loads = 0;
            // Each finished load raises PacketsUpdatedEvent, and the waits below count these.
            events.GetEvent<PacketsUpdatedEvent>().Subscribe(args => loads++);
            // Constructed only for the subscriptions it makes; the instance is not kept.
            new VisualizeModuleDefinition(events, container.GetExportedValue<IPacketCollectionContainer>(), dashboard);
            // Two beacons and one bad-FCS frame: 1 of 3 invalid is 33.3 %. Records 1 ms apart span
            // 00:00:00.002.
            var path = new CaptureBuilder().Beacon(CaptureBuilder.Mac(1), "One", 1).Beacon(CaptureBuilder.Mac(6), "Six", 6)
                .Data(CaptureBuilder.Mac(1), CaptureBuilder.Mac(0x20), CaptureBuilder.Mac(1), toDs: true, channel: 1, radioFlags: CaptureBuilder.BadFcs)
                .Write(CaptureBuilder.TempPath(".pcap"));

            events.GetEvent<CaptureStoppedEvent>().Publish(path);
            // SpinUntil returns false on timeout instead of failing, so the assertions below catch
            // a load that never finished.
            SpinWait.SpinUntil(() => loads == 1, 5000);
            Assert.True(dashboard.ItsCanBecomeActiveFlag && !dashboard.ItsProcessingActiveFlag);
            Assert.Equal(Path.GetFileName(path), details.ItsFilename);
            Assert.Equal(("pcap", "3", "1, 6", "33.3 %", "00:00:00.002"), (details.ItsFileType, details.ItsFormattedPacketCount,
                details.ItsFormattedChannels, details.ItsFormattedInvalidPacketsPercentage, details.ItsTimeLength));

            var accessPoints = container.GetExportedValue<WiFiAccessPointContainer>();
            // "si" matches "Six" whatever the case, and an empty query matches every access point.
            Assert.Equal(new[] { "Six" }, accessPoints.Search("si").Select(accessPoint => accessPoint.ItsSsid));
            Assert.Equal(new[] { "One", "Six" }, accessPoints.Search("").Select(accessPoint => accessPoint.ItsSsid));
            Assert.False(observations.ItsHasSelectedAccessPointsFlag);
            accessPoints.ItsAccessPoints.ForEach(accessPoint => accessPoint.ItsSelectedFlag = true);
            Assert.Equal(new[] { 1, 6 }, observations.ItsChannelObservationReports.Select(report => report.ItsChannel).OrderBy(channel => channel));
            Assert.True(observations.ItsHasSelectedAccessPointsFlag);
            Assert.False(observations.ItsProgressFlag);
            accessPoints.ItsAccessPoints.ForEach(accessPoint => accessPoint.ItsSelectedFlag = false);
            Assert.False(observations.ItsHasSelectedAccessPointsFlag);
            accessPoints.ItsAccessPoints[0].ItsSelectedFlag = true;

            var notACapture = CaptureBuilder.TempPath(".pcap");
            File.WriteAllText(notACapture, "not a capture");
            // A file that is not a capture must clear the previous load's details, filters and
            // observations, and report an error.
            events.GetEvent<CaptureStoppedEvent>().Publish(notACapture);
            SpinWait.SpinUntil(() => dashboard.ItsLoadErrorMessage != null, 5000);
            Assert.Contains("could not be read", dashboard.ItsLoadErrorMessage);
            Assert.False(dashboard.ItsProcessingActiveFlag);
            Assert.False(dashboard.ItsCanBecomeActiveFlag);
            Assert.Null(details.ItsFilename);
            Assert.Empty(filters.ItsFilteredPackets);
            Assert.Empty(observations.ItsChannelObservationReports);
            Assert.False(observations.ItsHasSelectedAccessPointsFlag);

            var second = new CaptureBuilder().Beacon(CaptureBuilder.Mac(11), "Eleven", 11).Write(CaptureBuilder.TempPath(".pcap"));
            var stops = new Queue<string>(new[] { second });
            var progress = container.GetExportedValue<global::Infrastructure.ViewModels.ProcessingProgressNotifier>();
            // Publishes the second path as soon as processing of the first becomes active. The
            // queue makes this happen once.
            progress.PropertyChanged += (sender, args) =>
            {
                if (progress.ItsActiveFlag && stops.Count > 0)
                {
                    events.GetEvent<CaptureStoppedEvent>().Publish(stops.Dequeue());
                }
            };
            events.GetEvent<CaptureStoppedEvent>().Publish(path);
            // Waits up to 10 s for the third update or an error.
            SpinWait.SpinUntil(() => loads == 3 || dashboard.ItsLoadErrorMessage != null, 10000);
            Assert.Null(dashboard.ItsLoadErrorMessage);
            // The later request must win: only the second file's single beacon remains.
            Assert.Equal((Path.GetFileName(second), "1", "11"), (details.ItsFilename, details.ItsFormattedPacketCount, details.ItsFormattedChannels));
            Assert.Single(container.GetExportedValue<IPacketCollectionContainer>().ItsPackets);
        }
    }
}
