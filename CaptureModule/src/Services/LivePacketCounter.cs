using System.ComponentModel.Composition;

namespace CaptureModule.Services
{
    /// <summary>
    /// MEF exports this under its own class type.
    /// </summary>
    [Export]
    public class LivePacketCounter
    {
        /// <summary>
        /// Only this class can change the count; everything else can only read it.
        /// </summary>
        public int ItsCapturedPacketCount { get; private set; }

        /// <summary>
        /// Called when a capture starts.
        /// </summary>
        public void Reset()
        {
            ItsCapturedPacketCount = 0;
        }

        /// <summary>
        /// Called by the capture handler for each frame it writes.
        /// </summary>
        public void Count()
        {
            ItsCapturedPacketCount++;
        }

        // Private fields below
        private int itsThreadSleepTimeMsec;
    }
}
