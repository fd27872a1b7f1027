/*
 * Stacks presenter bitmaps under a range slider and keeps the slider and the Range property in
 * step. A new Range moves the thumbs, and the end of a drag writes the thumbs' values back as a
 * new Range; flipping ResetTrigger returns the thumbs to the slider's bounds. The bitmaps are
 * redrawn whenever Presenters is replaced or the control is resized.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using RalnoVan.Infrastructure;
using SharedVisualizationModule.ViewModel;

namespace SharedVisualizationModule.View
{
    public partial class Slidie
    {
        /// <summary>
        /// A new presenter list causes the slider to redraw all presenter bitmaps.
        /// </summary>
        public static System.Windows.DependencyProperty PresentersProperty = DependencyProperty.Register("Presenters", typeof(System.Collections.Generic.IList<AbstractPresenter>), typeof(Slidie), new PropertyMetadata(default(System.Collections.Generic.IList<AbstractPresenter>), PresentersChanged));

        public static readonly DependencyProperty AirTimeInvalidTextVisibilityFlagProperty = DependencyProperty.Register("AirTimeInvalidTextVisibilityFlag", typeof(bool), typeof(Slidie), new PropertyMetadata(default(bool)));

        /// <summary>
        /// A change of range moves the slider thumbs to the new time window.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = DependencyProperty.Register("Range", typeof(TimeRangeBase), typeof(Slidie), new UIPropertyMetadata(default(TimeRangeBase), RangeChanged));

        /// <summary>
        /// Only a change of value triggers the callback, so the view model flips the flag to
        /// request each reset; AffectsRender redraws after it.
        /// </summary>
        public static readonly DependencyProperty ResetTriggerProperty = DependencyProperty.Register
                ("ResetTrigger", 
                    typeof (bool), 
                    typeof (Slidie),
                    new FrameworkPropertyMetadata(default(bool), FrameworkPropertyMetadataOptions.AffectsRender, ResetTriggerChanged));

        /// <summary>
        /// Rendering size shared with the view model so presenters draw at the right pixel size.
        /// </summary>
        public static readonly DependencyProperty SizeProperty = DependencyProperty.Register
            ("Size",
                typeof (Size),
                typeof (Slidie),
                new FrameworkPropertyMetadata(default(Size)));

        /// <summary>
        /// Title defaults to an empty string, not null.
        /// </summary>
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register
            ("Title",
                typeof (string),
                typeof (Slidie),
                new FrameworkPropertyMetadata(string.Empty));

        public bool AirTimeInvalidTextVisibilityFlag
        {
            get { return (bool)GetValue(AirTimeInvalidTextVisibilityFlagProperty); }
            set { SetValue(AirTimeInvalidTextVisibilityFlagProperty, value); }
        }

        public System.Collections.Generic.IList<AbstractPresenter> Presenters
        {
            get
            {
                return (System.Collections.Generic.IList<AbstractPresenter>) GetValue(PresentersProperty);
            }
            set { SetValue(PresentersProperty, value); }
        }

        public bool ResetTrigger
        {
            get { return (bool) GetValue(ResetTriggerProperty); }
            set
            {
                SetValue(ResetTriggerProperty, value);
            }
        }

        public Size Size
        {
            get { return (Size)GetValue(SizeProperty); }
            set
            {
                SetValue(SizeProperty, value);
            }
        }

        public string Title
        {
            get { return (string) GetValue(TitleProperty); }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        public TimeRangeBase Range
        {
            get { return (TimeRangeBase)GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }

        public Slidie()
        {
            InitializeComponent();
            // Presenter bitmaps are rendered at the control's current width, so a resize redraws
            // them.
            SizeChanged += (sender, args) => DrawPresenters();
        }

        /// <summary>
        /// Runs only when a different list is assigned; adding to the same list redraws nothing
        /// until the next resize.
        /// </summary>
        private static void PresentersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((Slidie)d).DrawPresenters();
        }

        /// <summary>
        /// Moves the thumbs to the new window.
        /// </summary>
        private static void RangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var slidie = (Slidie)d;
            // A null Range leaves the thumbs where they are.
            if (slidie.Range != null)
            {
                // The values are written as they are, with no clamping against the slider's
                // bounds.
                slidie.rangeSlider.RangeStart = slidie.Range.ItsStart;
                slidie.rangeSlider.RangeEnd = slidie.Range.ItsEnd;
            }
        }

        /// <summary>
        /// Brings the thumbs back to the whole capture.
        /// </summary>
        private static void ResetTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Both values of the flag reset the same way; the callback runs on any change, so each
            // flip of the view model's trigger is one reset.
            var slidie = (Slidie)d;
            slidie.rangeSlider.RangeStart = slidie.rangeSlider.Minimum;
            slidie.rangeSlider.RangeEnd = slidie.rangeSlider.Maximum;
        }

        /// <summary>
        /// The presenters' bitmaps stacked under the range slider.
        /// </summary>
        private void DrawPresenters()
        {
            // Cleared first so each redraw replaces the images instead of adding to them.
            presenterPanel.Children.Clear();
            // Before layout ActualWidth is 0, so the bitmaps fall back to 600 by 30 pixels; the
            // height is 30 at any width.
            var size = new Size(ActualWidth > 0 ? ActualWidth : 600, 30);
            // A null Presenters leaves the panel empty.
            foreach (var presenter in Presenters ?? new System.Collections.Generic.List<AbstractPresenter>())
            {
                // Fill stretches each bitmap over its image, so it covers it even if the panel's
                // width differs from the size it was rendered at.
                presenterPanel.Children.Add(new System.Windows.Controls.Image { Source = presenter.GetBitmap(size), Stretch = System.Windows.Media.Stretch.Fill, Height = size.Height });
            }
        }

        private void OnRangeChangeCompleted(object sender, System.EventArgs e)
        {
            // The range is published only when a drag ends, not on every move; assigning Range
            // runs RangeChanged, which writes these same values back to the thumbs, so they do not
            // move.
            Range = new TimeRangeBase { ItsStart = rangeSlider.RangeStart, ItsEnd = rangeSlider.RangeEnd };
        }
    }
}
