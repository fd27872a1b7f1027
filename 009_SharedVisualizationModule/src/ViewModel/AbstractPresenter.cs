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
    }
}
