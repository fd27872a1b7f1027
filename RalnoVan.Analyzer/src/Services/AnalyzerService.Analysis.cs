using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Linq;
using PacketData.Model.Enum;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Analyzer.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Services
{
    public partial class AnalyzerService
    {
        /// <summary>
        /// The 2.4 GHz channels that do not overlap each other.
        /// </summary>
        private static readonly int[] NonOverlappingChannels = { 1, 6, 11 };

        /// <summary>
        /// This is all 48 address bits set, i.e. the broadcast MAC.
        /// </summary>
        private const long BroadcastAddress = 0xFFFFFFFFFFFFL;

        private SubscriptionToken itsPacketsUpdatedToken;
        private List<WiFiAccessPoint> itsWatchedAccessPoints = new List<WiFiAccessPoint>();

        [ImportingConstructor]
        internal AnalyzerService(IEventAggregator eventAggregator, IPacketCollectionContainer inputPacketCollections,
            WiFiAccessPointContainer apCollection, AnalyzerEventAggregator observationsEventAggregator)
        {
            itsEventAggregator = eventAggregator;
            itsInputPacketCollections = inputPacketCollections;
            itsApCollection = apCollection;
            itsObservationsEventAggregator = observationsEventAggregator;
            // The token is kept so that Dispose can unsubscribe.
            itsPacketsUpdatedToken = itsEventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(OnPacketsUpdated);
        }

        private void OnPacketsUpdated(EventArgs args)
        {
            // Handlers come off the previous set first. Otherwise an access point from an earlier
            // capture would still trigger Analyze, and handlers could be attached twice.
            UnwatchAccessPoints();
            // This is a copy, so later changes to the container do not change which access points
            // are unwatched.
            itsWatchedAccessPoints = new List<WiFiAccessPoint>(itsApCollection.ItsAccessPoints);
            foreach (var accessPoint in itsWatchedAccessPoints)
            {
                accessPoint.PropertyChanged += OnAccessPointChanged;
            }
            Analyze();
        }

        private void OnAccessPointChanged(object sender, PropertyChangedEventArgs args)
        {
            // Only a change of selection re-runs the analysis.
            if (args.PropertyName == "ItsSelectedFlag")
            {
                Analyze();
            }
        }

        private void UnwatchAccessPoints()
        {
            foreach (var accessPoint in itsWatchedAccessPoints)
            {
                accessPoint.PropertyChanged -= OnAccessPointChanged;
            }
        }

        /// <summary>
        /// Counts the packets per access point, client and channel, then reports on each channel
        /// of a selected access point, busiest channel first.
        /// </summary>
        private void Analyze()
        {
            itsEventAggregator.GetEvent<AnalyzeStartedEvent>().Publish(EventArgs.Empty);

            var packets = itsInputPacketCollections.ItsPackets;
            // ToDictionary throws on a duplicate BSSID.
            itsAPs = itsApCollection.ItsAccessPoints.ToDictionary(ap => (ulong)ap.ItsBssid.ItsValue);
            itsClients = new Dictionary<ulong, List<WiFiClient>>();
            // One client address can belong to several access points, so each address maps to a
            // list.
            foreach (var client in itsAPs.Values.SelectMany(ap => ap.ItsClients))
            {
                List<WiFiClient> sharing;
                if (!itsClients.TryGetValue((ulong)client.ItsMacAddress.ItsValue, out sharing))
                {
                    itsClients.Add((ulong)client.ItsMacAddress.ItsValue, sharing = new List<WiFiClient>());
                }
                sharing.Add(client);
            }
            itsUnAssignedPackets = new Dictionary<int, IList<IPacketDescriptor>>();

            var state = new AnalysisState();
            foreach (var packet in packets)
            {
                // Packets are keyed by id, and a later packet with the same id replaces the
                // earlier one.
                state.PacketDescriptors[packet.ItsId] = packet;
                // Packets whose BSSID is no known access point go to the unassigned lists per
                // channel. This includes BSSID 0, from control frames and frames with both DS
                // flags set.
                if (itsAPs.ContainsKey((ulong)packet.ItsBssid))
                {
                    AnalysisState.Count(state.AccessPointChannelCounts, (ulong)packet.ItsBssid, packet.ItsChannel);
                }
                else
                {
                    IList<IPacketDescriptor> unassigned;
                    if (!itsUnAssignedPackets.TryGetValue((int)packet.ItsChannel, out unassigned))
                    {
                        itsUnAssignedPackets.Add((int)packet.ItsChannel, unassigned = new List<IPacketDescriptor>());
                    }
                    unassigned.Add(packet);
                }
                // Only frames transmitted by a known client are counted for clients.
                if (itsClients.ContainsKey((ulong)packet.ItsTransmitterAddress))
                {
                    AnalysisState.Count(state.ClientChannelCounts, (ulong)packet.ItsTransmitterAddress, packet.ItsChannel);
                }
            }

            var selected = itsAPs.Values.Where(ap => ap.ItsSelectedFlag).ToList();
            // These addresses decide which frames count as the selected networks' own traffic in
            // BreakDown.
            var selectedAddresses = new HashSet<long>(selected.Select(ap => ap.ItsBssid.ItsValue)
                .Concat(selected.SelectMany(ap => ap.ItsClients).Select(c => c.ItsMacAddress.ItsValue)));
            // Airtime per channel covers all packets, not only those of selected networks.
            var airTimeByChannel = packets.GroupBy(p => (int)p.ItsChannel).ToDictionary(g => g.Key, g => g.Sum(p => (long)p.ItsAirTimeUs));

            var reports = new List<ChannelObservationReport>();
            // One report is made per channel that has at least one selected access point.
            foreach (var channelGroup in selected.GroupBy(ap => ap.ItsChannel))
            {
                var channelPackets = packets.Where(p => p.ItsChannel == channelGroup.Key).ToList();
                var report = new ChannelObservationReport(channelGroup.Key)
                {
                    ItsAirTimeBreakdownData = BreakDown(channelPackets, selectedAddresses),
                    ItsAccessPointObservationReports = channelGroup
                        .Select(ap => new AccessPointObservationReport(ap, Observe(ap, airTimeByChannel), itsEventAggregator))
                        .ToList()
                };
                reports.Add(report);
            }
            // The busiest channel comes first, and ties go by channel number. For example,
            // channels 11 and 1 with 500 µs each are ordered 1, then 11.
            reports = reports.OrderByDescending(r => AirTimeOn(airTimeByChannel, r.ItsChannel)).ThenBy(r => r.ItsChannel).ToList();

            // The handler is copied to a local so that it cannot turn null between the check and
            // the call.
            var handler = ChannelObservationReportsAvailableEvent;
            if (handler != null)
            {
                handler(this, new ObservationReportEventArgs(reports));
            }
        }

        private static long AirTimeOn(Dictionary<int, long> airTimeByChannel, int channel)
        {
            long airTime;
            // A channel with no packets leaves airTime at 0.
            airTimeByChannel.TryGetValue(channel, out airTime);
            return airTime;
        }

        /// <summary>
        /// The selected networks' control, data and management shares and the other networks'
        /// share add up to 100; the retransmits share counts retried frames of any network.
        /// </summary>
        private static AirTimeBreakdownData BreakDown(List<IPacketDescriptor> packets, HashSet<long> selectedAddresses)
        {
            double total = packets.Sum(p => (long)p.ItsAirTimeUs);
            // With no packets or no airtime, a no-data breakdown is returned, which avoids
            // dividing by zero.
            if (packets.Count == 0 || total == 0)
            {
                return new AirTimeBreakdownData(false);
            }
            // A frame belongs to a selected network by its BSSID. When the BSSID is 0 or
            // broadcast, its transmitter or receiver address decides.
            Func<IPacketDescriptor, bool> ofSelected = p => selectedAddresses.Contains(p.ItsBssid)
                || ((p.ItsBssid == 0 || p.ItsBssid == BroadcastAddress) && (selectedAddresses.Contains(p.ItsTransmitterAddress) || selectedAddresses.Contains(p.ItsReceiverAddress)));
            // For example, 250 µs of a 1000 µs total gives 25.0.
            Func<Func<IPacketDescriptor, bool>, double> percent = which => 100.0 * packets.Where(which).Sum(p => (long)p.ItsAirTimeUs) / total;
            return new AirTimeBreakdownData(true)
            {
                ItsControlPercent = percent(p => ofSelected(p) && p.ItsFrameType == FrameType.Control),
                ItsDataPercent = percent(p => ofSelected(p) && p.ItsFrameType == FrameType.Data),
                ItsManagementPercent = percent(p => ofSelected(p) && p.ItsFrameType == FrameType.Management),
                ItsOtherNetworksPercent = percent(p => !ofSelected(p)),
                ItsRestransmitsPercent = percent(p => p.ItsRetryFlag)
            };
        }

        /// <summary>
        /// The one rule: another access point on an overlapping 2.4 GHz channel (adjacent, not the
        /// same) is an issue, solved by the non-overlapping channel with the least airtime.
        /// </summary>
        private List<Observation> Observe(WiFiAccessPoint accessPoint, Dictionary<int, long> airTimeByChannel)
        {
            var observations = new List<Observation>();
            // Channels outside 1 to 14 get no observations.
            if (accessPoint.ItsChannel < 1 || accessPoint.ItsChannel > 14)
            {
                return observations;
            }
            // Overlapping means 1 to 4 channels apart. For an access point on 6 with others on 3,
            // 6 and 11, only 3 is listed, because 11 is 5 apart and 6 is the same channel.
            var overlapping = itsAPs.Values
                .Where(other => other != accessPoint && other.ItsChannel >= 1 && other.ItsChannel <= 14)
                .Select(other => other.ItsChannel)
                .Where(channel => channel != accessPoint.ItsChannel && Math.Abs(channel - accessPoint.ItsChannel) < 5)
                .Distinct().OrderBy(channel => channel);
            // At most one of the three channels is excluded, so First always finds one. On equal
            // airtime, the stable OrderBy keeps the order 1, 6, 11.
            var quietest = NonOverlappingChannels.Where(channel => channel != accessPoint.ItsChannel)
                .OrderBy(channel => AirTimeOn(airTimeByChannel, channel)).First();
            // These are tab-separated rows under a header line, one per non-overlapping channel.
            var table = new ObservationTableReport
            {
                ItsRows = new[] { "Channel\tAirtime (µs)" }
                    .Concat(NonOverlappingChannels.Select(channel => channel + "\t" + AirTimeOn(airTimeByChannel, channel))).ToList()
            };
            foreach (var channel in overlapping)
            {
                var issue = new ObservationReport
                {
                    ItsInfo = string.Format("Another AP is on an overlapping channel, channel {0}, broadcasting in the same area as this AP. " +
                        "These two overlapping channels may need to fight each other for their airtime; interference between them " +
                        "would necessitate retransmissions and decrease the throughput of both.", channel),
                    ItsAction = string.Format("channel {0}", channel)
                };
                var solution = new ObservationSolutionReport
                {
                    ItsIssue = issue,
                    ItsInfo = string.Format("Move this AP to channel {0}, the non-overlapping channel with the least airtime in this capture.", quietest),
                    ItsAction = string.Format("channel {0}", quietest)
                };
                // Each overlapping channel gives its own observation, and all of them share the
                // same target channel and table.
                observations.Add(new Observation
                {
                    ItsIssues = new List<ObservationReport> { issue },
                    ItsSolutions = new List<ObservationReport> { solution, table }
                });
            }
            return observations;
        }

        public void Dispose()
        {
            // Clearing the token makes a second Dispose skip the unsubscribe.
            if (itsPacketsUpdatedToken != null)
            {
                itsEventAggregator.GetEvent<PacketsUpdatedEvent>().Unsubscribe(itsPacketsUpdatedToken);
                itsPacketsUpdatedToken = null;
            }
            // Detaching the handlers keeps the access points from holding this service and calling
            // Analyze after disposal.
            UnwatchAccessPoints();
            itsAPs = null;
            itsUnAssignedPackets = null;
            itsClients = null;
            analysisCompleted = null;
            ChannelObservationReportsAvailableEvent = null;
        }
    }
}
