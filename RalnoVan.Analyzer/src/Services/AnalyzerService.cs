using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ParserLibInterface;
using PacketModel;
using PacketModel.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;

namespace RalnoVan.Analyzer.Services
{
    /// <summary>
    /// This service kicks off the observations and the recommendations service. It takes in the packets in the WiFiCoreModel and does a basic
    /// analysis on them (ie filter them based on type, rules, correlation). Using a collection of APs and clients,
    /// it then creates a list of recommendations or observations for the client.
    /// </summary>
    [Export]
    public partial class AnalyzerService : IDisposable
    {
        private Dictionary<ulong, WiFiAccessPoint> itsAPs;
        /// <summary>
        /// Packets not yet assigned are grouped in lists under an int key, unlike the ulong keys
        /// used for access points and clients.
        /// </summary>
        private Dictionary<int, IList<IPacketDescriptor>> itsUnAssignedPackets;
        /// <summary>
        /// Several clients can share one ulong key, so each entry is a list rather than a single
        /// client.
        /// </summary>
        private Dictionary<ulong, List<WiFiClient>> itsClients;

        private readonly IEventAggregator itsEventAggregator;
        private readonly IPacketCollectionContainer itsInputPacketCollections;
        private readonly WiFiAccessPointContainer itsApCollection;
        private readonly AnalyzerEventAggregator itsObservationsEventAggregator;

        /// <summary>
        /// This private delegate is separate from the public event below, so subscribers to one are
        /// not called when the other is raised.
        /// </summary>
        private EventHandler<ObservationReportEventArgs> analysisCompleted;

        public event EventHandler<ObservationReportEventArgs> ChannelObservationReportsAvailableEvent;
    }
}
