using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Slider with two thumbs for the range ends and a centre thumb that drags the whole range; the
    /// template must supply the named parts below.
    /// </summary>
    public class RangeSlider : Control
    {
        /// <summary>
        /// Template part names; a template without them leaves that part's field null.
        /// </summary>
        private const string RANGE_CENTER_THUMB_PART = "RangeCenterThumb";
        private const string RANGE_END_THUMB_PART = "RangeEndThumb";
        private const string RANGE_START_THUMB_PART = "RangeStartThumb";
        private const string SELECTED_RANGE_BORDER_PART = "SelectedRangeBorder";
        private const string LEFT_FILL_BORDER_PART = "LeftFillBorder";
        private const string OVERLAY_BORDER_PART = "OverlayBorder";
        private const string OVERLAY_CANVAS_PART = "OverlayCanvas";
        private const string RIGHT_FILL_BORDER_PART = "RightFillBorder";

        private Border _leftFillBorder;
        public static readonly DependencyProperty MaximumProperty;
        public static readonly DependencyProperty MinimumProperty;
        /// <summary>
        /// Smallest allowed gap between RangeStart and RangeEnd, so the thumbs cannot cross or
        /// meet.
        /// </summary>
        public static readonly DependencyProperty MinimumRangeSpanProperty;
        private Border _overlayBorder;
        private Canvas _overlayCanvas;
        private Thumb _rangeCenterThumb;
        public static readonly DependencyProperty RangeEndProperty;
        private Thumb _rangeEndThumb;
        public static readonly DependencyProperty RangeStartProperty;
        private Thumb _rangeStartThumb;
        private Border _rightFillBorder;
        private Border _selectedRangeBorder;
        public static readonly DependencyProperty TintColorProperty;
        /// <summary>
        /// Drag state is kept from drag start so each move is measured from where it began, not
        /// summed from small steps.
        /// </summary>
        private Point _dragStartPoint;
        private Point _previousDragPoint;
        private Point _rangeCenterStartPoint;
        private double _dragStartRangeStart;
        private double _dragStartRangeEnd;

        public double Maximum { get; set; }

        public double Minimum { get; set; }

        public double MinimumRangeSpan { get; set; }

        public double RangeEnd { get; set; }

        public double RangeStart { get; set; }

        /// <summary>
        /// Range values corrected for thumb width, so a value maps to the thumb's centre.
        /// </summary>
        public double HandleAdjustedRangeStart { get; }

        public double HandleAdjustedRangeEnd { get; }

        public SolidColorBrush TintColor { get; set; }

        /// <summary>
        /// Raised once when a drag ends; RangeChanged fires on every move while dragging.
        /// </summary>
        public event EventHandler RangeChangeCompleted;

        public event EventHandler RangeChanged;
    }
}
