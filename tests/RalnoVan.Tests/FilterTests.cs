using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Threading.Tasks;
using Filters.Interfaces;
using Filters.Models;
using Filters.Services;
using Filters.ViewModels;
using Infrastructure.Services;
using PacketEngine;
using PacketEngine.Services;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.PacketCapture;
using RalnoVan.WiFi.Enums;
using Xunit;

namespace RalnoVan.Tests
{
    [Collection("PacketStore")]
    public class FilterTests
    {
        private static readonly long ApOne = CaptureBuilder.Mac(1);
        private static readonly long ApSix = CaptureBuilder.Mac(6);
        private static readonly long Client = CaptureBuilder.Mac(0x20);
        private static readonly long WiredHost = CaptureBuilder.Mac(0x30);

        /// <summary>
        /// Composes the packet model and the filters as the program does, and loads a capture of
        /// six frames: 0 and 1 beacons on channels 1 and 6, 2 data on 1, 3 data on 6 at 1 Mbps and
        /// -80 dBm, 4 data with a bad FCS, 5 an ACK on channel 1.
        /// </summary>
        internal static Task<CompositionContainer> Load(params Type[] parts)
        {
            // Frame 3 sets ToDS directly, with rate 2 (1 Mbps) and -80 dBm. Frame 5 is an ACK
            // addressed to the client.
            return Load(new CaptureBuilder()
                .Beacon(ApOne, "One", 1)
                .Beacon(ApSix, "Six", 6)
                .Data(ApOne, Client, ApOne, toDs: true, channel: 1)
                .Frame(0x08, 0x01, ApSix, Client, ApSix, new byte[100], 6, rate: 2, rssi: -80)
                .Data(ApOne, Client, ApOne, toDs: true, channel: 1, radioFlags: CaptureBuilder.BadFcs)
                .Frame(0xD4, 0x00, Client, 0, 0, new byte[0], 1), parts);
        }

        /// <summary>
        /// A client of access point One on channel 1: 0 a beacon, 1 the client's RTS, 2 to a wired
        /// host, 3 from it, 4 an ACK to the access point, 5 to the broadcast address.
        /// </summary>
        internal static CaptureBuilder ClientCapture()
        {
            return new CaptureBuilder()
                .Beacon(ApOne, "One", 1)
                .Frame(0xB4, 0x00, ApOne, Client, 0, new byte[0], 1)
                .Data(ApOne, Client, WiredHost, toDs: true, channel: 1)
                .Data(Client, ApOne, WiredHost, toDs: false, channel: 1)
                .Frame(0xD4, 0x00, ApOne, 0, 0, new byte[0], 1)
                .Data(ApOne, Client, -1L, toDs: true, channel: 1);
        }

        internal static async Task<CompositionContainer> Load(CaptureBuilder capture, params Type[] parts)
        {
            var container = new CompositionContainer(new TypeCatalog(parts.Concat(new[] { typeof(PacketsFilterService),
                typeof(PacketCollectionContainer), typeof(PacketCollector), typeof(PacketRetriever), typeof(WiFiAccessPointContainer),
                typeof(EventAggregator), typeof(FilterTabsViewModel), typeof(PrimaryFiltersViewModel), typeof(WorkflowStatusProvider),
                typeof(UnilyticsLogger.UnilyticsLogger), typeof(SelectedGroupTypeSynchronizer), typeof(PacketCaptureSettingsAccessor) })));
            // Parts are created before the load so they receive its events. ToString only forces
            // creation, and Single requires each part type to be exported once.
            container.GetExportedValue<PrimaryFiltersViewModel>();
            foreach (var part in parts)
            {
                container.GetExports(part, null, null).Single().Value.ToString();
            }
            await container.GetExportedValue<IPacketCollectionContainer>().LoadAsync(capture.Write(CaptureBuilder.TempPath(".pcap")));
            return container;
        }

        private static ulong[] Passing(IPacketsFilterService filters)
        {
            return filters.ItsFilteredPackets.Select(packet => packet.ItsId).ToArray();
        }

        [Fact]
        public async Task EachFilterKindKeepsOrDropsItsPacketsAndFiltersCombine()
        {
            using var container = await Load();
            var filters = container.GetExportedValue<IPacketsFilterService>();
            var changes = 0;
            container.GetExportedValue<IEventAggregator>().GetEvent<FiltersChangedEvent>().Subscribe(args => changes++);
            // By default the bad-FCS frame 4 is hidden.
            Assert.Equal(new ulong[] { 0, 1, 2, 3, 5 }, Passing(filters));

            var cases = new (FilterElementType, string, ulong[])[]
            {
                (FilterElementType.Channel, "1", new ulong[] { 0, 2, 5 }),
                (FilterElementType.MacAddress, "00:11:22:33:44:06", new ulong[] { 1, 3 }),
                (FilterElementType.SsidOrVendor, "si", new ulong[] { 1, 3 }),
                (FilterElementType.Rssi, "-60", new ulong[] { 0, 1, 2, 5 }),
                (FilterElementType.DataRate, "1", new ulong[] { 3 })
            };
            foreach (var (type, query, kept) in cases)
            {
                var filter = new object();
                Assert.True(filters.ApplyFilter(filter, type, true, query));
                Assert.Equal(kept, Passing(filters));
                // Applying the same filter object again with false replaces its inclusion by the
                // complement; it does not add a second filter.
                Assert.True(filters.ApplyFilter(filter, type, false, query));
                Assert.Equal(new ulong[] { 0, 1, 2, 3, 5 }.Except(kept), Passing(filters));
                filters.RemoveFilter(filter);
                Assert.Equal(new ulong[] { 0, 1, 2, 3, 5 }, Passing(filters));
            }
            // Three changes per case: include, exclude, remove.
            Assert.Equal(3 * cases.Length, changes);
            Assert.False(filters.ApplyFilter(new object(), FilterElementType.Rssi, true, "loud"));

            // A comma list selects both channels. Together with the RSSI filter, only packets
            // passing both remain.
            filters.ApplyFilter(new object(), FilterElementType.Channel, true, "6, 1");
            filters.ApplyFilter(new object(), FilterElementType.Rssi, true, "-60");
            Assert.Equal(new ulong[] { 0, 1, 2, 5 }, Passing(filters));
            // Frame 4 is on channel 1 at -50 dBm, so it passes once invalid packets are shown.
            filters.ItsShowInvalidPacketsFlag = true;
            Assert.Equal(new ulong[] { 0, 1, 2, 4, 5 }, Passing(filters));
            filters.ApplyFrameTypes(Enum.GetValues<IEEE80211FrameTypeEnumeration>().Where(type => type != IEEE80211FrameTypeEnumeration.Ack));
            Assert.Equal(new ulong[] { 0, 1, 2, 4 }, Passing(filters));

            // Afterwards all six frames pass, so none of the earlier filters or frame-type choices
            // apply.
            container.GetExportedValue<IEventAggregator>().GetEvent<ClearAllDataEvent>().Publish(EventArgs.Empty);
            container.GetExportedValue<IEventAggregator>().GetEvent<PacketsUpdatedEvent>().Publish(EventArgs.Empty);
            Assert.Equal(new ulong[] { 0, 1, 2, 3, 4, 5 }, Passing(filters));
        }

        [Fact]
        public async Task TheMacAddressFilterKeepsPacketsThatHoldTheAddressInAnyPlace()
        {
            using var container = await Load(ClientCapture());
            var filters = container.GetExportedValue<IPacketsFilterService>();

            // The wired host appears only as address 3, in frames 2 and 3.
            filters.ApplyFilter(new object(), FilterElementType.MacAddress, true, "00:11:22:33:44:30");
            Assert.Equal(new ulong[] { 2, 3 }, Passing(filters));
            // Clears the previous MAC filter; otherwise both MAC filters would have to match.
            container.GetExportedValue<IEventAggregator>().GetEvent<ClearAllDataEvent>().Publish(EventArgs.Empty);
            // The broadcast address is address 1 of the beacon and address 3 of frame 5.
            filters.ApplyFilter(new object(), FilterElementType.MacAddress, true, "FF:FF:FF:FF:FF:FF");
            Assert.Equal(new ulong[] { 0, 5 }, Passing(filters));
        }

        [Fact]
        public void AFrameTypeParentIsCheckedUncheckedOrNeitherAsItsChildren()
        {
            Assert.True(PacketsFilterService.CombinedState(new bool?[] { true, true }));
            Assert.False(PacketsFilterService.CombinedState(new bool?[] { false, false }));
            // Mixed children give null, the indeterminate state.
            Assert.Null(PacketsFilterService.CombinedState(new bool?[] { true, false, true }));
        }

        [Fact]
        public async Task ABadMacAddressAddsNoFilter()
        {
            using var container = await Load();
            var viewModel = container.GetExportedValue<PrimaryFiltersViewModel>();

            // The drop-down lists the channels seen in the capture.
            Assert.Equal(new[] { "1", "6" }, viewModel.ItsChannelDropDownViewModel.ItsDropDownList.Select(item => item.ItsValue));
            container.SatisfyImportsOnce(viewModel.ItsChannelDropDownViewModel);
            Assert.Equal(new[] { "One", "Six" }, viewModel.ItsSsidOrVendorList);
            // Five octets are rejected.
            Assert.False(viewModel.ItsMacAddressValidator.IsValid("00:11:22:33:44"));
            viewModel.ItsMacFilterCommand.Execute(Tuple.Create("00:11:22:33:44:zz", true));

            Assert.Empty(container.GetExportedValue<FilterTabsViewModel>().ItsFilterElements);
            // Six frames minus the hidden invalid one.
            Assert.Equal(5, container.GetExportedValue<IPacketsFilterService>().ItsFilteredPackets.Count);
        }

        [Fact]
        public void TheGroupTypeIsSavedRestoredAndPublishedOncePerChange()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(EventAggregator), typeof(WorkflowStatusProvider),
                typeof(UnilyticsLogger.UnilyticsLogger), typeof(SelectedGroupTypeSynchronizer), typeof(PacketCaptureSettingsAccessor)));
            var synchronizer = container.GetExportedValue<SelectedGroupTypeSynchronizer>();
            // Selected before subscribing, so this initial value is not in the published list. The
            // repeated Client is published once.
            synchronizer.SelectGroupType(GroupType.Bssid);
            var published = new List<GroupType>();
            container.GetExportedValue<IEventAggregator>().GetEvent<GroupTypeChangedEvent>().Subscribe(published.Add);

            synchronizer.SelectGroupType(GroupType.Client);
            synchronizer.SelectGroupType(GroupType.Client);
            synchronizer.SelectGroupType(GroupType.Essid);

            Assert.Equal(new[] { GroupType.Client, GroupType.Essid }, published);
            // A fresh instance restores the last saved group type from the settings.
            var restored = new SelectedGroupTypeSynchronizer(new EventAggregator(), new PacketCaptureSettingsAccessor(), null, null);
            Assert.Equal(GroupType.Essid, restored.ItsSelectedGroupType);
            // Leaves the saved group type at Bssid.
            restored.SelectGroupType(GroupType.Bssid);
        }
    }
}
