/*
 * Draws one vertical line across the panel at a fixed moment, placed on the time axis of the
 * shared AxesGenerator. The x position is recomputed from the axis on every GetBitmap call, so the
 * line follows axis changes and each size. ClearBitmap only drops the last rendered image.
 */
using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure;

namespace SharedVisualizationModule.ViewModel
{
    public class SelectedPacketHighlightPresenter : AbstractPresenter
    {
        public const double NUDGE_FACTOR = 2.5;

        private const int REFRESH_RATE_MILLISECONDS = 5;

        private const int MARGIN_OF_ERROR = 10;

        private readonly AxesGenerator _axesGenerator;

        private readonly DateTime _currentTime;

        private BitmapSource _bitmapSource;

        private readonly Pen _pen;
    

        /// <summary>
        /// Highlights currentTime on the time axis.
        /// </summary>
        public SelectedPacketHighlightPresenter(AxesGenerator axesGenerator, DateTime currentTime, Color color)
        {
            _axesGenerator = axesGenerator;
            _currentTime = currentTime;
            ItsForeColor = color;
            // The line is 2 × 2.5 = 5 units wide.
            _pen = new Pen(new SolidColorBrush(color), 2 * NUDGE_FACTOR);
        }

        public override void ClearBitmap()
        {
            _bitmapSource = null;
        }

        public override BitmapSource GetBitmap(Size size)
        {
            // Placed on the axis as it stands when this call runs.
            var x = XOf(_axesGenerator, _currentTime, size.Width);
            _bitmapSource = Render(size, context => context.DrawLine(_pen, new Point(x, 0), new Point(x, size.Height)));
            return _bitmapSource;
        }
    }
}
