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
        
        // Private fields below
        private int itsThreadSleepTimeMsec;
    }
}
