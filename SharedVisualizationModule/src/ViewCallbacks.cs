using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace SharedVisualizationModule
{
    /// <summary>
    /// Colours given as hex strings.
    /// </summary>
    public static class ColorUtilities
    {
        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB" as a colour.
        /// </summary>
        public static Color GetColorFromHexString(string hex)
        {
            // Named colours such as "Red" are accepted as well as hex; a string the converter
            // cannot read makes it throw rather than return a default colour.
            return (Color)ColorConverter.ConvertFromString(hex);
        }
    }

    public abstract partial class Arc
    {
        /// <summary>
        /// Only schedules a new render pass; the arc recomputes nothing here, so any change to a
        /// registered property is drawn on the next layout.
        /// </summary>
        private static void DoTreepieFrameworkElementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Arc)d).InvalidateVisual();
        }
    }
}

namespace SharedVisualizationModule.View
{
    public partial class TreepieUserControl
    {
        public TreepieUserControl()
        {
            InitializeComponent();
            // Runs after InitializeComponent, which assigns backArrowButton. AtHomeChanged finds
            // the button by the name held in backArrow, so without this registration FindName
            // gives null and setting its Visibility throws.
            RegisterName(backArrow, backArrowButton);
        }

        private static void ArcSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        private static void HighlightedArcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        /// <summary>
        /// The back arrow shows while the pies are not at the top level.
        /// </summary>
        private static void AtHomeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // OnBackArrowClick sets AtHome to true, which collapses the arrow again.
            var control = (TreepieUserControl)d;
            ((UIElement)control.FindName(backArrow)).Visibility = control.AtHome ? Visibility.Collapsed : Visibility.Visible;
        }

        private static void OriginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TreepieUserControl)d;
            // Replaces any earlier RenderTransform, so Origin is an absolute offset, not a
            // cumulative one.
            control.RenderTransform = new TranslateTransform(control.Origin.X, control.Origin.Y);
        }

        private static void SelectedTreepieChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        private static void TorchTransferedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        private static void TreepieRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        private static void TreepieTopAlignedFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (TreepieUserControl)d;
            control.VerticalAlignment = control.TreepieTopAlignedFlag ? VerticalAlignment.Top : VerticalAlignment.Center;
        }

        private static void TreepieTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TreepieUserControl)d).Redraw();
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);
            // Every property change passes through here, but only ArcList redraws from this
            // override; the other properties use their own callbacks.
            if (e.Property == ArcListProperty)
            {
                Redraw();
            }
        }

        /// <summary>
        /// Each arc as a ring wedge in its colour; a left click selects it, a right click
        /// highlights it, and the selected or highlighted arc (the torch) is outlined.
        /// </summary>
        private void Redraw()
        {
            // The canvas is cleared on every redraw, so the old wedges and their mouse handlers
            // are dropped together.
            var canvas = (Canvas)FindName("arcCanvas");
            canvas.Children.Clear();
            // A radius of zero or less falls back to 100, which gives a 200 by 200 canvas.
            var radius = TreepieRadius > 0 ? TreepieRadius : 100;
            canvas.Width = canvas.Height = 2 * radius;
            // A null ArcList draws nothing, and arcs whose ItsDrawFlag is false are skipped.
            foreach (var arc in (ArcList ?? new System.Collections.Generic.List<Arc>()).Where(arc => arc.ItsDrawFlag))
            {
                // These values are overwritten on every redraw. For a radius of 100, the centre is
                // (100, 100) and the ring runs from 50 to 100.
                arc.ItsCenterX = arc.ItsCenterY = radius;
                arc.ItsOuterRadius = radius;
                arc.ItsInnerRadius = radius / 2;
                var torch = arc == ArcSelected || arc == HighlightedArc;
                var wedge = new Path
                {
                    Data = Wedge(arc),
                    Fill = new SolidColorBrush(arc.ItsColor),
                    Stroke = torch ? Brushes.Black : Brushes.White,
                    StrokeThickness = torch ? 3 : 1,
                    ToolTip = (arc as GroupArc)?.ItsGroup.ItsName
                };
                wedge.MouseLeftButtonUp += (sender, args) =>
                {
                    // An arc that cannot be selected can still be highlighted by a right click.
                    if (arc.ItsIsSelectableFlag)
                    {
                        ArcSelected = arc;
                    }
                };
                wedge.MouseRightButtonUp += (sender, args) => HighlightedArc = arc;
                canvas.Children.Add(wedge);
            }
        }

        private static Geometry Wedge(Arc arc)
        {
            // A full 360 degrees would put the arc's start and end on the same point, and WPF
            // draws nothing for such an arc, so the sweep stops just short.
            var wedgeAngle = Math.Min(arc.ItsWedgeAngle, 359.99);
            // Zero degrees points up and angles grow clockwise; y is subtracted because screen y
            // grows downward. With centre (100, 100), 90 degrees and radius 100 give (200, 100).
            Func<double, double, Point> at = (angle, radius) => new Point(
                arc.ItsCenterX + radius * Math.Sin(angle * Math.PI / 180), arc.ItsCenterY - radius * Math.Cos(angle * Math.PI / 180));
            var end = arc.ItsStartAngle + wedgeAngle;
            var geometry = new StreamGeometry();
            using (var context = geometry.Open())
            {
                context.BeginFigure(at(arc.ItsStartAngle, arc.ItsOuterRadius), true, true);
                // The large-arc flag must follow the sweep, or a wedge over 180 degrees would be
                // drawn as its smaller complement.
                context.ArcTo(at(end, arc.ItsOuterRadius), new Size(arc.ItsOuterRadius, arc.ItsOuterRadius), 0, wedgeAngle > 180, SweepDirection.Clockwise, true, false);
                context.LineTo(at(end, arc.ItsInnerRadius), true, false);
                // The inner edge runs back counterclockwise to the start angle, and the closed
                // figure joins it to the outer start point.
                context.ArcTo(at(arc.ItsStartAngle, arc.ItsInnerRadius), new Size(arc.ItsInnerRadius, arc.ItsInnerRadius), 0, wedgeAngle > 180, SweepDirection.Counterclockwise, true, false);
            }
            return geometry;
        }

        private void OnBackArrowClick(object sender, RoutedEventArgs e)
        {
            AtHome = true;
        }
    }
}
