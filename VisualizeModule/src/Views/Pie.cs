using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Shapes;

namespace VisualizeModule.Views
{
    public class Pie : Shape
    {
        #region Private Variables

        #region Fields

        private readonly double _offsetX;
        private readonly double _offsetY;
        private double _endAngle;
        private double _radius;
        private double _startAngle;
        private double _wedgeAngle;

        #endregion

        #endregion Private Variables

        #region Public Variables

        #region Properties

        public double ItsEndAngle
        {
            get { return _endAngle; }
            private set { _endAngle = value; }
        }

        public double ItsRadius
        {
            get { return _radius; }
            set { _radius = value; }
        }

        public double ItsStartAngle
        {
            get { return _startAngle; }
            set { _startAngle = value; }
        }

        public double ItsWedgeAngle
        {
            get { return _wedgeAngle; }
            set { _wedgeAngle = value; }
        }

        #endregion

        #endregion Public Variables

        #region Protected Properties

        protected override Geometry DefiningGeometry
        {
            get
            {
                ItsEndAngle = ItsStartAngle + ItsWedgeAngle;

                var center = new Point(ItsRadius, ItsRadius);
                var startPoint = PointOnCircle(center, ItsStartAngle);
                var endPoint = PointOnCircle(center, ItsEndAngle);

                var geometry = new StreamGeometry();
                using (var context = geometry.Open())
                {
                    context.BeginFigure(center, true, true);
                    context.LineTo(startPoint, true, true);
                    context.ArcTo(endPoint, new Size(ItsRadius, ItsRadius), 0, ItsWedgeAngle > 180, SweepDirection.Clockwise, true, true);
                }
                geometry.Freeze();
                return geometry;
            }
        }

        #endregion

        #region Private Methods

        private Point PointOnCircle(Point center, double angle)
        {
            var radians = angle * Math.PI / 180.0;
            return new Point(center.X + ItsRadius * Math.Cos(radians), center.Y + ItsRadius * Math.Sin(radians));
        }

        #endregion
    }
}
