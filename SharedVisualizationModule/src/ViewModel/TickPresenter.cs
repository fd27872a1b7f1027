/*
 * Draws the time axis: a horizontal line near the top, then a short tick and a text label at each
 * step the AxesGenerator returns. It reads the current time range from the shared generator and
 * regenerates the steps for the given width on every GetBitmap call, so the labels match the width
 * being drawn. ClearBitmap only drops the last image.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
    public class TickPresenter : AbstractPresenter
    {
        private const double TICK_WIDTH = 15;
        private const double TICK_HEIGHT = 5;
        private const double FONT_SIZE = 50;
        private const double STARTING_Y = 5;
        private const double TIME_LABEL_X_OFFSET = 10;
        
        private readonly AxesGenerator _itsAxesGenerator;
        private BitmapSource _bitmapSource;
        private readonly Pen _tickPen;
        private readonly Pen _itsLinePen;
    

        public TickPresenter(AxesGenerator axesGenerator, Color color)
        {
            _itsAxesGenerator = axesGenerator;
            ItsForeColor = color;
            _tickPen = new Pen(new SolidColorBrush(color), 1);
            // The axis line and the ticks share one pen, so both are drawn in the fore color at
            // width 1.
            _itsLinePen = _tickPen;
        }

        public override void ClearBitmap()
        {
            _bitmapSource = null;
        }

        /// <summary>
        /// The axis line, a tick and a time label at each step of the time axis for this width.
        /// </summary>
        public override BitmapSource GetBitmap(Size size)
        {
            var range = _itsAxesGenerator.ItsXAxisDescriptor.ItsTimeDescriptor;
            var axis = _itsAxesGenerator.GenerateTimeAxis(range.ItsMinValue, range.ItsMaxValue, size.Width);
            _bitmapSource = Render(size, context =>
            {
                // The axis line lies at y = 5, and each tick runs down from it to y = 10.
                context.DrawLine(_itsLinePen, new Point(0, STARTING_Y), new Point(size.Width, STARTING_Y));
                foreach (var label in axis.ItsAxisDescriptorList)
                {
                    // Each label is placed at its center time, using the same mapping as the
                    // highlight line.
                    var x = XOf(_itsAxesGenerator, label.ItsCenterTime, size.Width);
                    context.DrawLine(_tickPen, new Point(x, STARTING_Y), new Point(x, STARTING_Y + TICK_HEIGHT));
                    // The text is 50 / 5 = 10 units high. It starts 10 / 5 = 2 units to the right
                    // of its tick, at y = 10, where the tick ends.
                    context.DrawText(new FormattedText(label.ItsLabelString, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface("Segoe UI"), FONT_SIZE / 5, _tickPen.Brush, 1), new Point(x + TIME_LABEL_X_OFFSET / 5, STARTING_Y + TICK_HEIGHT));
                }
            });
            return _bitmapSource;
        }
    }
}
