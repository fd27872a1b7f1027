using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Draws tick marks and time labels along the time axis onto a bitmap.
    /// </summary>
    public class TickPresenter : AbstractPresenter
    {
        private const double TICK_WIDTH = 15;
        private const double TICK_HEIGHT = 5;
        /// <summary>
        /// Sizes are in bitmap pixels; the label font is large because the bitmap is scaled down
        /// when shown.
        /// </summary>
        private const double FONT_SIZE = 50;
        private const double STARTING_Y = 5;
        private const double TIME_LABEL_X_OFFSET = 10;
        
        private readonly AxesGenerator _itsAxesGenerator;
        private BitmapSource _bitmapSource;
        private readonly Pen _tickPen;
        private readonly Pen _itsLinePen;
    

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
