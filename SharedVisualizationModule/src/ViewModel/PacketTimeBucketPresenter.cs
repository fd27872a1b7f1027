// ReSharper disable NotResolvedInText

using System.Collections.Generic;
using System.Linq;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Infrastructure.Enums;
using PacketModel;
using SharedVisualizationModule.View;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Draws packet time buckets as a bar-chart bitmap and caches one bitmap per TreepieTypeEnum
    /// until ClearBitmap is called.
    /// </summary>
    public class PacketTimeBucketPresenter : AbstractPresenter
    {
        private const int MINIMUM_LABEL_FONT_PIXELS = 15;
        private const int FONT_PADDING_PIXELS = 5;
        private const int MINIMUM_VERTICAL_SQUEEZE = 50;
        private const double TIME_BUCKET_NEARNESS_MS = 10;
        

        private IList<PacketTimeBucket> _packetTimeBucket;
        private static IDictionary<TreepieTypeEnum, double> _cachedMaxPacketTimeBucket;
        private Pen _pen;
        private IDictionary<TreepieTypeEnum, BitmapSource> _bitmaps;
        private IDictionary<TreepieTypeEnum, double> _packetBucketsMaxDict;
        private IDictionary<TreepieTypeEnum, double> _packetBucketsMinDict;
        private TreepieTypeEnum _selectedTreepie;
        private Typeface _tooTinyTypeface;

        protected IDictionary<TreepieTypeEnum, BitmapSource> ItsBitmaps { get; set; }

        public int ItsCount { get; }

        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMaxDict { get; set; }

        public IDictionary<TreepieTypeEnum, double> ItsPacketBucketsMinDict { get; set; }
        public IList<PacketTimeBucket> ItsPacketTimeBucket { get; set; }
        public TreepieTypeEnum ItsType { get; set; }

        public Typeface ItsTypeface { get; protected set; }
    

        /// <summary>
        /// Frames over time for Packets, bits over time for Bytes, airtime for AirTime.
        /// </summary>
        public PacketTimeBucketPresenter(IList<PacketTimeBucket> packetTimeBuckets, TreepieTypeEnum type, Color color)
        {
            ItsPacketTimeBucket = packetTimeBuckets;
            ItsType = type;
            ItsForeColor = color;
            FillBrush = new SolidColorBrush(color);
            // Frozen so the brush is immutable and usable by the renderer from any thread.
            FillBrush.Freeze();
            _bitmaps = new Dictionary<TreepieTypeEnum, BitmapSource>();
        }

        public override void ClearBitmap()
        {
            _bitmaps.Clear();
        }

        /// <summary>
        /// One bar a bucket, the tallest filling the height.
        /// </summary>
        public override BitmapSource GetBitmap(Size size)
        {
            BitmapSource bitmap;
            // A cached bitmap is reused only when its pixel size matches the requested size
            // truncated to whole pixels. Render clamps each side to at least 1, so a size under
            // one pixel never matches and is redrawn on every call.
            if (_bitmaps.TryGetValue(ItsType, out bitmap) && bitmap.PixelWidth == (int)size.Width && bitmap.PixelHeight == (int)size.Height)
            {
                return bitmap;
            }
            // Packets uses the packet count and Bytes converts bytes to bits. Every other type
            // falls back to airtime in microseconds.
            var values = ItsPacketTimeBucket.Select(bucket => ItsType == TreepieTypeEnum.Packets ? bucket.ItsPacketCount
                : ItsType == TreepieTypeEnum.Bytes ? bucket.ItsBytes * 8.0 : bucket.ItsAirTimeUs).ToList();
            // An empty bucket list gives a max of 0, because Max would throw on an empty sequence;
            // every bar then gets height 0.
            var max = values.Count == 0 ? 0 : values.Max();
            var width = size.Width / System.Math.Max(1, values.Count);
            bitmap = Render(size, context =>
            {
                for (var i = 0; i < values.Count; i++)
                {
                    // Bars scale against the largest value and are drawn up from the bottom edge.
                    // For example, values 2, 5 and 10 at height 100 give bars 20, 50 and 100 tall.
                    var height = max > 0 ? values[i] / max * size.Height : 0;
                    context.DrawRectangle(FillBrush, null, new Rect(i * width, size.Height - height, width, height));
                }
            });
            // Stored only under the current type. Replacing ItsPacketTimeBucket does not drop this
            // entry, so ClearBitmap must run before a same-size request will show new data.
            _bitmaps[ItsType] = bitmap;
            return bitmap;
        }
    }
}
