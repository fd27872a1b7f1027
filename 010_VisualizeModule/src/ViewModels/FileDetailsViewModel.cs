using System;
using System.Collections.Generic;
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
    

        /// <summary>
        /// Holds no subscription or cancellation source of its own yet.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
