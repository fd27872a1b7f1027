using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Threading;
using ParserLibInterface;
using PacketModel.Interfaces;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.ReportBuilder.Models;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace VisualizeModule.ViewModels
{
    [Export]
    public class FileDetailsViewModel : NotificationObject, IReportDelegate, IDisposable
    {
       
        #region Private Variables

        #region Fields


        private string _filename;
        private string _fileType;
        private string _filePath;
        private string _formattedChannels;
        private string _formattedInvalidPacketsPercentage;
        private string _packetCount;
        private string _startTime;
        private string _timeLength;

        #endregion

        #region Services / Containers / Aggregators

        private readonly IEventAggregator _eventAggregator;
        private readonly IPacketCollectionContainer _packetCollectionContainer;
        private readonly IUnilyticsLogger _unilyticsLogger;

        #endregion

        #endregion

        private static Func<IPacketDescriptor, uint> _packetUniquenessMethod;

        #region Public Variables

        #region Properties

        public string ItsFilename { get; private set; }
        public string ItsFilePath { get; set; }
        public string ItsFileType { get; set; }
        public string ItsFormattedChannels { get; set; }

        public string ItsFormattedInvalidPacketsPercentage { get; set; }
        public string ItsFormattedPacketCount { get; set; }
        public string ItsReportName { get { return "File Details"; } }
        public string ItsStartTime { get; private set; }
        public string ItsTimeLength { get; set; }

        #endregion

        #endregion

        #region Nested Types

        private sealed class ChannelHolder
        {
            public List<uint> Channels;
        }

        #endregion
    

        private readonly SubscriptionToken[] _subscriptions;

        [ImportingConstructor]
        public FileDetailsViewModel(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer, IUnilyticsLogger unilyticsLogger)
        {
            _eventAggregator = eventAggregator;
            _packetCollectionContainer = packetCollectionContainer;
            _unilyticsLogger = unilyticsLogger;
            _subscriptions = new[]
            {
                eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => Show(_packetCollectionContainer.ItsPackets)),
                eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => Show(new List<IPacketDescriptor>()))
            };
        }

        /// <summary>
        /// The loaded capture's file, channels, packets and time; nothing for no packets.
        /// </summary>
        private void Show(IReadOnlyList<IPacketDescriptor> packets)
        {
            var loaded = packets.Count > 0;
            var range = PacketModel.Services.DateRange.Of(packets);
            ItsFilePath = loaded ? _packetCollectionContainer.ItsCaptureFilePath : null;
            ItsFilename = loaded ? System.IO.Path.GetFileName(ItsFilePath) : null;
            ItsFileType = loaded ? "pcap" : null;
            ItsFormattedChannels = loaded ? string.Join(", ", packets.Select(packet => packet.ItsChannel).Distinct().OrderBy(channel => channel)) : null;
            ItsFormattedInvalidPacketsPercentage = loaded ? (100.0 * packets.Count(packet => !packet.ItsValidFlag) / packets.Count).ToString("0.#") + " %" : null;
            ItsFormattedPacketCount = loaded ? packets.Count.ToString("N0") : null;
            ItsStartTime = loaded ? range.ItsStart.ToString("G") : null;
            ItsTimeLength = loaded ? (range.ItsEnd - range.ItsStart).ToString(@"hh\:mm\:ss\.fff") : null;
            RaisePropertyChanged(string.Empty);
        }

        public void Dispose()
        {
            foreach (var subscription in _subscriptions)
            {
                subscription.Dispose();
            }
        }
    }
}
