// ReSharper disable InconsistentNaming

using System.Collections.Generic;

namespace SharedVisualizationModule
{
    /// <summary>
    /// A plain container of per-arc traffic figures. Every property is either an auto-property or a
    /// pass-through with no validation, so negative or null values are stored as given.
    /// </summary>
    public class ArcData
    {
        private List<float> _channels;
        private double _aggregateDataRate;
        private double _bytes;
        private uint _channel;
        private int _childrenCount;
        private int _grandChildrenCount;
        private bool _hasParentFlag;
        private double _minimumDataRate;
        private double _packetCount;
        private float _retryRate;
        private double _time;

        public double ItsAggregateDataRate { get; set; }
        public double ItsBytes { get; set; }
        public uint ItsChannel { get; set; }

        /// <summary>
        /// The getter hands out the stored list itself, not a copy, so a caller that adds or
        /// removes channels changes this ArcData.
        /// </summary>
        public List<float> ItsChannels
        {
            get
            {
              return _channels;
            }
            set
            {
               _channels = value;
            }
        }

        public int ItsChildrenCount { get; set; }
        public int ItsGrandChildrenCount { get; set; }
        public bool ItsHasParentFlag { get; set; }
        public double ItsMinimumDataRate { get; set; }
        public double ItsPacketCount { get; set; }
        public float ItsRetryRate { get; set; }
        public double ItsTime { get; set; }
    }
}
