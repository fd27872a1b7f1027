using System.Windows.Media;
using Infrastructure.Enums;

namespace SharedVisualizationModule
{
    public abstract partial class Arc
    {
        /// <summary>
        /// The arc's share of its pie and the shares of the arcs before it, from 0 to 1.
        /// </summary>
        protected Arc(double precedingShare, double share, ArcData arcData)
        {
            ItsPrecedingShare = precedingShare;
            ItsPercentage = share;
            ItsArcData = arcData;
            ItsStartAngle = CalculateStartAngle();
            ItsWedgeAngle = CalculateWedgeAngle();
        }

        protected double ItsPrecedingShare { get; private set; }
    }

    public partial class AggregateArc
    {
        /// <summary>
        /// The groups too small to draw on their own, as one grey arc.
        /// </summary>
        public AggregateArc(double precedingShare, double share, ArcData arcData, TreepieTypeEnum treepieType)
            : base(precedingShare, share, arcData)
        {
            _treepieType = treepieType;
            _color = _aggregateArcColor;
        }

        public override double CalculateStartAngle()
        {
            return ItsPrecedingShare * 360;
        }

        public override double CalculateWedgeAngle()
        {
            return ItsPercentage * 360;
        }
    }

    /// <summary>
    /// One group of packets (a BSSID, client, ESSID, radio or frame type) in its colour.
    /// </summary>
    public class GroupArc : Arc
    {
        private static readonly Color[] _palette =
        {
            Colors.SteelBlue, Colors.DarkOrange, Colors.SeaGreen, Colors.IndianRed, Colors.MediumPurple,
            Colors.Sienna, Colors.HotPink, Colors.Olive, Colors.CadetBlue, Colors.Goldenrod
        };

        private readonly Color _color;

        public GroupArc(PacketModel.Services.PacketGroup group, int index, double precedingShare, double share, ArcData arcData)
            : base(precedingShare, share, arcData)
        {
            ItsGroup = group;
            _color = _palette[index % _palette.Length];
        }

        public PacketModel.Services.PacketGroup ItsGroup { get; private set; }

        public override Color ItsColor => _color;

        public override bool ItsDrawFlag => true;

        public override bool ItsIsSelectableFlag => true;

        public override double CalculateStartAngle()
        {
            return ItsPrecedingShare * 360;
        }

        public override double CalculateWedgeAngle()
        {
            return ItsPercentage * 360;
        }
    }
}
