// ReSharper disable NotResolvedInText

using System.Collections.Generic;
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
    /// Draws packet counts over time into a bitmap and keeps values for each treepie type.
    /// </summary>
    public class PacketTimeBucketPresenter : AbstractPresenter
    {
        private const int MINIMUM_LABEL_FONT_PIXELS = 15;
        private const int FONT_PADDING_PIXELS = 5;
        private const int MINIMUM_VERTICAL_SQUEEZE = 50;
        /// <summary>
        /// Bucket nearness window, in milliseconds.
        /// </summary>
        private const double TIME_BUCKET_NEARNESS_MS = 10;
        

        private IList<PacketTimeBucket> _packetTimeBucket;
        /// <summary>
        /// Static, so this cache is shared by every presenter instance. Each treepie type holds one
        /// entry.
        /// </summary>
        private static IDictionary<TreepieTypeEnum, double> _cachedMaxPacketTimeBucket;
        private Pen _pen;
        /// <summary>
        /// Each treepie type keeps its own bitmap, max and min, so switching type does not mix the
        /// ranges.
        /// </summary>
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
