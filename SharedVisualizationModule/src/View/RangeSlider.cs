/*
 * Two-thumb range slider drawn on a canvas. OnApplyTemplate looks up the named parts and
 * subscribes the thumbs to drag events. A drag turns the mouse's pixel offset from its start into
 * value units, clamps it, and writes RangeStart or RangeEnd. Each change of a double property and
 * each resize calls PlaceParts, which lays the parts out in proportion to ActualWidth once the
 * overlay canvas exists.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

[assembly: ThemeInfo(ResourceDictionaryLocation.None, ResourceDictionaryLocation.SourceAssembly)]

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

        public double Maximum { get => (double)GetValue(MaximumProperty); set => SetValue(MaximumProperty, value); }

        public double Minimum { get => (double)GetValue(MinimumProperty); set => SetValue(MinimumProperty, value); }

        public double MinimumRangeSpan { get => (double)GetValue(MinimumRangeSpanProperty); set => SetValue(MinimumRangeSpanProperty, value); }

        public double RangeEnd { get => (double)GetValue(RangeEndProperty); set => SetValue(RangeEndProperty, value); }

        public double RangeStart { get => (double)GetValue(RangeStartProperty); set => SetValue(RangeStartProperty, value); }

        /// <summary>
        /// Range values corrected for thumb width, so a value maps to the thumb's centre.
        /// </summary>
        public double HandleAdjustedRangeStart { get; }

        public double HandleAdjustedRangeEnd { get; }

        public SolidColorBrush TintColor { get => (SolidColorBrush)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }

        /// <summary>
        /// Raised once when a drag ends; RangeChanged fires on every move while dragging.
        /// </summary>
        public event EventHandler RangeChangeCompleted;

        public event EventHandler RangeChanged;

        static RangeSlider()
        {
            // Points the default style lookup at this type; the assembly's ThemeInfo makes WPF
            // look for that style in this assembly's generic theme.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RangeSlider), new FrameworkPropertyMetadata(typeof(RangeSlider)));
            // Bounds default to 0 and 1, and the range to the whole of them.
            MaximumProperty = Register("Maximum", 1.0);
            MinimumProperty = Register("Minimum", 0.0);
            MinimumRangeSpanProperty = Register("MinimumRangeSpan", 0.0);
            RangeEndProperty = Register("RangeEnd", 1.0);
            RangeStartProperty = Register("RangeStart", 0.0);
            TintColorProperty = DependencyProperty.Register("TintColor", typeof(SolidColorBrush), typeof(RangeSlider));
        }

        public RangeSlider()
        {
            // Part positions are proportional to ActualWidth, so a resize must lay them out again.
            SizeChanged += (sender, args) => PlaceParts();
        }

        /// <summary>
        /// Each double property registered here redraws the parts on change; TintColor, registered
        /// directly, does not.
        /// </summary>
        private static DependencyProperty Register(string name, double value)
        {
            return DependencyProperty.Register(name, typeof(double), typeof(RangeSlider),
                new PropertyMetadata(value, (d, e) => ((RangeSlider)d).PlaceParts()));
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // GetTemplateChild gives null for a missing name, but all three thumbs must be
            // present, since the loop below subscribes to each.
            _leftFillBorder = (Border)GetTemplateChild(LEFT_FILL_BORDER_PART);
            _rightFillBorder = (Border)GetTemplateChild(RIGHT_FILL_BORDER_PART);
            _selectedRangeBorder = (Border)GetTemplateChild(SELECTED_RANGE_BORDER_PART);
            _overlayBorder = (Border)GetTemplateChild(OVERLAY_BORDER_PART);
            _overlayCanvas = (Canvas)GetTemplateChild(OVERLAY_CANVAS_PART);
            _rangeStartThumb = (Thumb)GetTemplateChild(RANGE_START_THUMB_PART);
            _rangeEndThumb = (Thumb)GetTemplateChild(RANGE_END_THUMB_PART);
            _rangeCenterThumb = (Thumb)GetTemplateChild(RANGE_CENTER_THUMB_PART);
            foreach (var thumb in new[] { _rangeStartThumb, _rangeEndThumb, _rangeCenterThumb })
            {
                thumb.DragStarted += OnDragStarted;
                thumb.DragDelta += OnDragDelta;
                thumb.DragCompleted += (sender, args) => RangeChangeCompleted?.Invoke(this, EventArgs.Empty);
            }
            PlaceParts();
        }

        private void OnDragStarted(object sender, DragStartedEventArgs e)
        {
            // Position and range are snapshotted so OnDragDelta can measure each move against
            // them.
            _dragStartPoint = Mouse.GetPosition(this);
            _dragStartRangeStart = RangeStart;
            _dragStartRangeEnd = RangeEnd;
        }

        /// <summary>
        /// Moves an end, or with the centre thumb the whole range, by the distance from where the
        /// drag began, keeping the ends within the bounds and MinimumRangeSpan apart.
        /// </summary>
        private void OnDragDelta(object sender, DragDeltaEventArgs e)
        {
            // Pixels to value units: with ActualWidth 200, Minimum 0 and Maximum 10, a 40 px move
            // gives 40 / 200 * 10 = 2; a zero width gives 0 and avoids dividing by zero.
            var delta = ActualWidth > 0 ? (Mouse.GetPosition(this).X - _dragStartPoint.X) / ActualWidth * (Maximum - Minimum) : 0;
            if (sender == _rangeCenterThumb)
            {
                // Clamps the shift so both ends stay in bounds and the span is kept: start 2, end
                // 5, bounds 0 to 10 and delta 7 give min(10 - 5, 7) = 5, so the range becomes 7 to
                // 10.
                delta = Math.Max(Minimum - _dragStartRangeStart, Math.Min(Maximum - _dragStartRangeEnd, delta));
                RangeStart = _dragStartRangeStart + delta;
                RangeEnd = _dragStartRangeEnd + delta;
            }
            else if (sender == _rangeStartThumb)
            {
                // The start stays at or above Minimum and at least MinimumRangeSpan below the
                // current end.
                RangeStart = Math.Max(Minimum, Math.Min(RangeEnd - MinimumRangeSpan, _dragStartRangeStart + delta));
            }
            else
            {
                // The end stays at or below Maximum and at least MinimumRangeSpan above the
                // current start.
                RangeEnd = Math.Min(Maximum, Math.Max(RangeStart + MinimumRangeSpan, _dragStartRangeEnd + delta));
            }
            RangeChanged?.Invoke(this, EventArgs.Empty);
        }

        private void PlaceParts()
        {
            // Skips layout until the template is applied, and when the bounds are equal or
            // inverted, since equal bounds would divide by zero below.
            if (_overlayCanvas == null || Maximum <= Minimum)
            {
                return;
            }
            // Value to pixel: RangeStart 2 with bounds 0 to 10 on a 200 px control lands at 2 / 10
            // * 200 = 40.
            var start = (RangeStart - Minimum) / (Maximum - Minimum) * ActualWidth;
            var end = (RangeEnd - Minimum) / (Maximum - Minimum) * ActualWidth;
            // The fills cover what lies outside the range; the selected border and centre thumb
            // cover the range, so dragging between the ends moves it whole.
            Place(_overlayBorder, 0, ActualWidth);
            Place(_leftFillBorder, 0, start);
            Place(_rightFillBorder, end, ActualWidth - end);
            Place(_selectedRangeBorder, start, end - start);
            Place(_rangeCenterThumb, start, end - start);
            // End thumbs are centred on their values by shifting half their width left; this reads
            // the thumb's Width, so the template must set it.
            Place(_rangeStartThumb, start - _rangeStartThumb.Width / 2, _rangeStartThumb.Width);
            Place(_rangeEndThumb, end - _rangeEndThumb.Width / 2, _rangeEndThumb.Width);
        }

        /// <summary>
        /// Places a part by its canvas left edge, so parts must sit on the overlay canvas; negative
        /// widths become 0 and each part takes the control's full height.
        /// </summary>
        private void Place(FrameworkElement part, double left, double width)
        {
            Canvas.SetLeft(part, left);
            part.Width = Math.Max(0, width);
            part.Height = ActualHeight;
        }
    }
}
