using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.Infrastructure;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Draws a highlight for the selected packet onto a bitmap, placed using the axes generator's
    /// time scale.
    /// </summary>
    public class SelectedPacketHighlightPresenter : AbstractPresenter
    {
        /// <summary>
        /// Public so that other presenters can shift their drawing by the same amount.
        /// </summary>
        public const double NUDGE_FACTOR = 2.5;

        private const int REFRESH_RATE_MILLISECONDS = 5;

        /// <summary>
        /// Tolerance used when matching a position on the time axis to a packet.
        /// </summary>
        private const int MARGIN_OF_ERROR = 10;

        private readonly AxesGenerator _axesGenerator;

        /// <summary>
        /// Readonly, so it keeps the value set at construction for the presenter's whole lifetime.
        /// </summary>
        private readonly DateTime _currentTime;

        private BitmapSource _bitmapSource;

        private readonly Pen _pen;
    

        // Drawing is the time slider's job, which comes with its own issue.
        public override void ClearBitmap()
        {
            throw new System.NotImplementedException();
        }

        public override BitmapSource GetBitmap(Size size)
        {
            throw new System.NotImplementedException();
        }
    }
}
