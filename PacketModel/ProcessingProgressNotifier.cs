using System.ComponentModel.Composition;
using PacketEngine.Interfaces;
using RalnoVan.Infrastructure.ViewModels;

namespace Infrastructure.ViewModels
{
    /// <summary>
    /// The progress of loading a capture, which the packet collector reports and the dashboards
    /// show.
    /// </summary>
    [Export]
    [Export(typeof(IProgressNotifier))]
    public class ProcessingProgressNotifier : NotificationObject, IProgressNotifier
    {
        private bool itsActiveFlag;
        private float itsValue;

        public bool ItsActiveFlag
        {
            get { return itsActiveFlag; }
            set { SetPropertyAndNotify(nameof(ItsActiveFlag), ref itsActiveFlag, value); }
        }

        public string ItsName
        {
            get { return "Processing"; }
        }

        public int ItsPriority
        {
            get { return 0; }
        }

        public float ItsValue
        {
            get { return itsValue; }
        }

        /// <summary>
        /// Takes a value from 0 to 1; the notifier is active until it reaches 1.
        /// </summary>
        public void Report(float value)
        {
            SetPropertyAndNotify(nameof(ItsValue), ref itsValue, value);
            ItsActiveFlag = value < 1;
        }
    }
}
