using System;
using System.Collections.Concurrent;
using System.ComponentModel.Composition;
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

        public Task CollectFromFileAsync(string capturefilePath, string databasePath, IDatabase database = null)
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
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
