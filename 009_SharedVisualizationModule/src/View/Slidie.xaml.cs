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
    }
    }
