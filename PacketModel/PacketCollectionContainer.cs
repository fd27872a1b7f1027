using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using PacketData.Model;
using PacketData.Model.Enum;
using PacketEngine;
using PacketEngine.Interfaces;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;

namespace PacketModel
{
    /// <summary>
    /// Loads a capture file through the packet engine into packet descriptors and access points.
    /// </summary>
    [Export(typeof(IPacketCollectionContainer))]
    public class PacketCollectionContainer : IPacketCollectionContainer, IDisposable
    {
        private readonly IEventAggregator _eventAggregator;
        private readonly PacketCollector _collector;
        private readonly IRetriever _retriever;
        private readonly WiFiAccessPointContainer _accessPoints;
        private IReadOnlyList<IPacketDescriptor> _packets = new List<IPacketDescriptor>();
        private string _databasePath;

        [ImportingConstructor]
        public PacketCollectionContainer(IEventAggregator eventAggregator, PacketCollector collector,
            IRetriever retriever, WiFiAccessPointContainer accessPoints)
        {
            _eventAggregator = eventAggregator;
            _collector = collector;
            _retriever = retriever;
            _accessPoints = accessPoints;
        }

        public IReadOnlyList<IPacketDescriptor> ItsPackets
        {
            get { return _packets; }
        }

        public string ItsCaptureFilePath { get; private set; }

        public async Task LoadAsync(string captureFilePath)
        {
            ItsCaptureFilePath = captureFilePath;
            // The old packets, access points and listeners' data are cleared before the new load
            // starts, so nothing from the previous capture outlives a failed or slow load.
            _packets = new List<IPacketDescriptor>();
            _accessPoints.ItsAccessPoints.Clear();
            _eventAggregator.GetEvent<ClearAllDataEvent>().Publish(EventArgs.Empty);

            // The container holds at most one temporary database, and the previous one is removed
            // before a new path is made.
            DeleteDatabase();
            // The "N" GUID (32 hex digits, no hyphens) gives each load its own file, e.g.
            // "cap.pcap" becomes "cap.pcap.<guid>.db" in the temp folder.
            var databasePath = _databasePath = Path.Combine(Path.GetTempPath(), Path.GetFileName(captureFilePath) + "." + Guid.NewGuid().ToString("N") + ".db");
            await _collector.CollectFromFileAsync(captureFilePath, databasePath);

            var descriptors = _retriever.GetAllPacketsIndexed().Select(ToDescriptor).ToList();
            // ToDictionary throws ArgumentException if the retriever returns the same BSSID twice.
            var accessPoints = _retriever.GetBssidCollection().Select(ToAccessPoint).ToDictionary(ap => ap.ItsBssid.ItsValue);
            // Clients are taken only from valid data frames whose BSSID is a known access point.
            foreach (var packet in descriptors.Where(p => p.ItsFrameType == FrameType.Data && p.ItsValidFlag))
            {
                WiFiAccessPoint accessPoint;
                if (!accessPoints.TryGetValue(packet.ItsBssid, out accessPoint))
                {
                    continue;
                }
                // The client is the address that is not the BSSID: for a frame sent by the access
                // point, that is the receiver.
                var client = packet.ItsTransmitterAddress == packet.ItsBssid ? packet.ItsReceiverAddress : packet.ItsTransmitterAddress;
                // Bit 0 of the stored address is taken as the group bit. Group addresses and the
                // BSSID itself never become clients.
                var isGroupAddress = (client & 0x01) != 0;
                // This linear search keeps each client address once per access point.
                if (!isGroupAddress && client != packet.ItsBssid && !accessPoint.ItsClients.Any(c => c.ItsMacAddress.ItsValue == client))
                {
                    accessPoint.ItsClients.Add(new WiFiClient { ItsMacAddress = new MacAddress(client), ItsAccessPoint = accessPoint });
                }
            }
            // The retriever is cleared only after both of its collections have been read in full.
            _retriever.Clear();

            // The packets and access points become visible together, and only once clients are
            // assigned. Only then is PacketsUpdatedEvent published.
            _packets = descriptors;
            _accessPoints.ItsAccessPoints.AddRange(accessPoints.Values);
            _eventAggregator.GetEvent<PacketsUpdatedEvent>().Publish(EventArgs.Empty);
        }

        private void DeleteDatabase()
        {
            if (_databasePath != null)
            {
                // File.Delete does not throw when the file is already gone.
                File.Delete(_databasePath);
                _databasePath = null;
            }
        }

        public void Dispose()
        {
            DeleteDatabase();
        }

        /// <summary>
        /// BSSID rules: a management frame uses address 3. A data frame uses address 1 with ToDS,
        /// address 2 with FromDS, and address 3 with neither. With both flags set, or for any other
        /// frame type, the BSSID stays 0.
        /// </summary>
        private static IPacketDescriptor ToDescriptor(OutPacket packet)
        {
            long bssid = 0;
            if (packet.ItsType == FrameType.Management)
            {
                bssid = packet.ItsMacAddress3;
            }
            else if (packet.ItsType == FrameType.Data && !(packet.ItsToDsFlag && packet.ItsFromDsFlag))
            {
                bssid = packet.ItsToDsFlag ? packet.ItsMacAddress1 : packet.ItsFromDsFlag ? packet.ItsMacAddress2 : packet.ItsMacAddress3;
            }
            return new PacketDescriptor
            {
                ItsId = (ulong)packet.ItsId,
                ItsChannel = (uint)packet.ItsPlcpChannelNumber,
                ItsFrameType = packet.ItsType,
                ItsFrameSubType = packet.ItsSubType,
                ItsRetryFlag = packet.ItsRetryFlag,
                ItsValidFlag = packet.ItsValidFlag,
                ItsAirTimeUs = packet.ItsAirTimeUs,
                ItsBssid = bssid,
                ItsTransmitterAddress = packet.ItsMacAddress2,
                ItsReceiverAddress = packet.ItsMacAddress1,
                ItsThirdAddress = packet.ItsMacAddress3,
                ItsFourthAddress = packet.ItsMacAddress4,
                ItsRssi = packet.ItsRssi,
                ItsDataRateMbps = packet.ItsDataRateMbps,
                ItsTimestampInUs = packet.ItsTimestampInUs,
                ItsLength = packet.ItsPacketLength
            };
        }

        /// <summary>
        /// Precedence is WPA2, then WPA, then WEP, else Open. A BSSID with both WPA and WPA2 flags
        /// reports WPA2.
        /// </summary>
        private static WiFiAccessPoint ToAccessPoint(Bssid bssid)
        {
            return new WiFiAccessPoint
            {
                ItsBssid = new MacAddress(bssid.ItsBssid),
                ItsSsid = bssid.ItsEssid,
                ItsChannel = bssid.ItsChannel,
                ItsSecurityMode = bssid.ItsWpa2Flag ? WifiSecurityModeEnum.Wpa2
                    : bssid.ItsWpaFlag ? WifiSecurityModeEnum.Wpa
                    : bssid.ItsWepFlag ? WifiSecurityModeEnum.Wep
                    : WifiSecurityModeEnum.Open
            };
        }
    }
}
