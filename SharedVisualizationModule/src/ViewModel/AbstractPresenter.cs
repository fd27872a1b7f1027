using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using RalnoVan.WiFi;
#pragma warning disable 4014

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Base for presenters that draw into a bitmap of a requested size and can clear it.
    /// </summary>
    public abstract class AbstractPresenter
    {
        public Color ItsForeColor { get; set; }

        public abstract void ClearBitmap();

        public abstract BitmapSource GetBitmap(Size size);

        /// <summary>
        /// Brush for subclasses to paint fills with.
        /// </summary>
        protected SolidColorBrush FillBrush;

        /// <summary>
        /// What draw draws, as a bitmap of the size.
        /// </summary>
        protected static BitmapSource Render(Size size, System.Action<DrawingContext> draw)
        {
            var visual = new DrawingVisual();
            using (var context = visual.RenderOpen())
            {
                draw(context);
            }
            var bitmap = new RenderTargetBitmap(System.Math.Max(1, (int)size.Width), System.Math.Max(1, (int)size.Height), 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(visual);
            bitmap.Freeze();
            return bitmap;
        }

        /// <summary>
        /// Where a time falls across a width, on the time axis the generator last made.
        /// </summary>
        protected static double XOf(AxesGenerator axesGenerator, System.DateTime time, double width)
        {
            var range = axesGenerator.ItsXAxisDescriptor.ItsTimeDescriptor;
            return range.ItsRange.Ticks == 0 ? 0 : (double)(time - range.ItsMinValue).Ticks / range.ItsRange.Ticks * width;
        }
    }
}
