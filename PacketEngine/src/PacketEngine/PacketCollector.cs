/*
 * Runs a collection on a background task that reads capture records one by one, decodes each into
 * a Packet and sometimes a Bssid, and writes packets in batches of 1000 to both the chosen
 * IDatabase and a fresh NoDatabase. Bssids are collected by address and written once, after all
 * packets. One cancellation source is shared by every run and is cancelled by Dispose. The
 * progress notifier is optional and is checked for null before each use.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using PacketEngine.Interfaces;
using PacketEngine.Services;

namespace PacketEngine
{
    /// <summary>
    /// Exported so composition can supply this collector to importing parts.
    /// </summary>
    [Export]
    public class PacketCollector : IPacketCollector, IDisposable
    {
        /// <summary>
        /// Counts records decoded in the current run; it is reset to zero for each run and gives
        /// each packet its id.
        /// </summary>
        private ulong _itsId;
        private bool _itsIsAutozooCapable;
        private NoDatabase _itsNoDatabase;
        private readonly CancellationTokenSource _itsCancellationToken;

        private readonly IProgressNotifier _itsProgressNotifier;

        private bool _wasDisposed;

        /// <summary>
        /// Read-only view of the running count; only this class changes it.
        /// </summary>
        internal ulong SequenceNumber
        {
            get { return _itsId; }
        }

        internal bool Running { get; set; }

        [ImportingConstructor]
        public PacketCollector([Import(AllowDefault = true)] IProgressNotifier progressNotifier)
        {
            _itsProgressNotifier = progressNotifier;
            _itsCancellationToken = new CancellationTokenSource();
        }

        /// <summary>
        /// Reads the capture file's frames into Packet rows and its beacons and probe responses
        /// into Bssid rows, in the database handed in or else in a SQLite database at
        /// databasePath, and keeps them in memory for the retriever. Progress goes from 0 to 1.
        /// </summary>
        public Task CollectFromFileAsync(string capturefilePath,
                                         string databasePath, IDatabase database = null)
        {
            var token = _itsCancellationToken.Token;
            // The token goes to Task.Run as well, so a cancellation made before the task starts
            // stops it from running at all.
            return Task.Run(() => Collect(capturefilePath, databasePath, database, token), token);
        }

        private void Collect(string capturefilePath, string databasePath, IDatabase database, CancellationToken token)
        {
            Running = true;
            var ownDatabase = database == null;
            new PacketRetriever().Clear();
            var noDatabase = _itsNoDatabase = new NoDatabase();
            try
            {
                using (var stream = File.OpenRead(capturefilePath))
                {
                    var reader = new PcapReader(stream);
                    // The database is created after the capture file opens, so a file that fails
                    // to open leaves no database to close.
                    if (ownDatabase)
                    {
                        database = new SqliteDatabase(databasePath);
                    }
                    _itsId = 0;

                    var packets = new List<Packet>();
                    var bssids = new Dictionary<long, Bssid>();
                    Report(0);
                    foreach (var record in reader.ReadRecords())
                    {
                        // Cancellation is checked between records, so a stop takes effect after
                        // the current record.
                        token.ThrowIfCancellationRequested();
                        Bssid bssid;
                        var packet = FrameDecoder.Decode(reader.LinkType, record, out bssid);
                        packet.ItsId = (int)_itsId++;
                        packets.Add(packet);
                        // Only the first valid sighting of an address is kept, and ids follow
                        // first appearance: three new addresses get ids 0, 1 and 2.
                        if (bssid != null && packet.ItsValidFlag && !bssids.ContainsKey(bssid.ItsBssid))
                        {
                            bssid.ItsId = bssids.Count;
                            bssids.Add(bssid.ItsBssid, bssid);
                        }
                        // Store empties the list, so for 2500 records it flushes at 1000 and 2000,
                        // and the last 500 are written after the loop.
                        if (packets.Count == 1000)
                        {
                            Store(database, noDatabase, packets);
                            // A zero-length stream would divide by zero, so it reports 1; position
                            // 5,000,000 of 10,000,000 reports 0.5.
                            Report(stream.Length == 0 ? 1 : (float)stream.Position / stream.Length);
                        }
                    }
                    Store(database, noDatabase, packets);
                    database.InsertBssids(bssids.Values);
                    noDatabase.InsertBssids(bssids.Values);
                    Report(1);
                }
            }
            finally
            {
                // Only a database this method created is closed; a caller-supplied one stays open.
                if (ownDatabase && database != null)
                {
                    database.Close();
                }
                Running = false;
                // This runs after success, failure or cancellation alike, so the notifier is
                // always marked inactive.
                if (_itsProgressNotifier != null)
                {
                    _itsProgressNotifier.ItsActiveFlag = false;
                }
            }
        }

        private static void Store(IDatabase database, NoDatabase noDatabase, List<Packet> packets)
        {
            database.InsertPackets(packets);
            noDatabase.InsertPackets(packets);
            packets.Clear();
        }

        private void Report(float value)
        {
            if (_itsProgressNotifier != null)
            {
                _itsProgressNotifier.Report(value);
            }
        }

        public void Dispose()
        {
            // A second call returns here, so the token source is never cancelled after it has been
            // disposed.
            if (_wasDisposed)
            {
                return;
            }
            _wasDisposed = true;
            _itsCancellationToken.Cancel();
            _itsCancellationToken.Dispose();
            _itsNoDatabase = null;
        }
    }
}
