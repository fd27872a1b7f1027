/*
 * Declares the bindable surface of the treepie control: dependency properties for the arcs, the
 * arc chosen by left click, the highlighted arc, the origin, radius, top alignment, title,
 * measures and several visibility flags. Several of them register change callbacks. Only the CLR
 * properties whose accessors call GetValue and SetValue read and write the registered values; the
 * others are auto-properties with their own storage. The fields hold a torch path, two tables of
 * doubles keyed by int, and a flag for highlighting that starts on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Windows.Threading;
using Infrastructure.Enums;
using Console = System.Console;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for TreepieUserControl.xaml
    /// </summary>
    public partial class TreepieUserControl
    {
        private const string backArrow = "backArrow";

        #region DependencyProperty

        /// <summary>
        /// Registered under the name AirTimeInvalidTextVisibilityFlag, with a default of false and
        /// no change callback.
        /// </summary>
        public static readonly DependencyProperty AirTimeInvalidTextVisibilityProperty =
            DependencyProperty.Register("AirTimeInvalidTextVisibilityFlag", typeof (bool), typeof (TreepieUserControl),
                new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty ArcListProperty = DependencyProperty.Register("ArcList",
            typeof (List<Arc>), typeof (TreepieUserControl));

        /// <summary>
        /// Registered under the name ArcSelected and wrapped by the ArcSelected property; each
        /// change of value runs ArcSelectedChanged.
        /// </summary>
        public static readonly DependencyProperty ArcSelectedByLeftClickProperty = DependencyProperty.Register("ArcSelected",
           typeof(Arc), typeof(TreepieUserControl), new PropertyMetadata(default(Arc), ArcSelectedChanged));

        /// <summary>
        /// Registered under the name HighlightedArc and wrapped by the HighlightedArc property;
        /// each change runs HighlightedArcChanged.
        /// </summary>
        public static readonly DependencyProperty ArcSelectedByRightClickProperty = DependencyProperty.Register(
            "HighlightedArc", typeof(Arc), typeof(TreepieUserControl), new PropertyMetadata(default(Arc), HighlightedArcChanged));

        /// <summary>
        /// Registered without metadata, so its default is false.
        /// </summary>
        public static readonly DependencyProperty ArcVisibilityProperty = DependencyProperty.Register("ArcVisibilityFlag",
            typeof(bool), typeof(TreepieUserControl));
        /// <summary>
        /// Changes run AtHomeChanged. Setting the value it already holds runs no callback, because
        /// WPF calls back only when the value differs.
        /// </summary>
        public static readonly DependencyProperty AtHomeProperty = DependencyProperty.Register("AtHome", typeof(bool), typeof(TreepieUserControl), new PropertyMetadata(default(bool), AtHomeChanged));

        public static readonly DependencyProperty ClearOldTreepiesProperty = DependencyProperty.Register("ClearOldTreepiesFlag", typeof(bool), typeof(TreepieUserControl));

        /// <summary>
        /// Defaults to true, unlike the other bool properties registered here, which default to
        /// false.
        /// </summary>
        public static readonly DependencyProperty IsVisualizeTreepieFlagProperty = DependencyProperty.Register("IsVisualizeTreepieFlag", typeof (bool), typeof (TreepieUserControl), new UIPropertyMetadata(true));

        /// <summary>
        /// Defaults to the point (0, 0); each change runs OriginChanged.
        /// </summary>
        public static readonly DependencyProperty OriginProperty = DependencyProperty.Register("Origin",
            typeof (Point), typeof (TreepieUserControl), new PropertyMetadata(default(Point), OriginChanged));

        /// <summary>
        /// Defaults to the enum's zero value; changes run SelectedTreepieChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedTreepieProperty = DependencyProperty.Register("SelectedTreepie",
            typeof (TreepieTypeEnum), typeof (TreepieUserControl), new PropertyMetadata(default(TreepieTypeEnum), SelectedTreepieChanged));

        public static readonly DependencyProperty SplashTextVisibilityProperty = DependencyProperty.Register
    ("SplashTextVisibilityFlag",
        typeof(bool),
        typeof(TreepieUserControl),
        new PropertyMetadata(default(bool)));

        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register("Title",
            typeof (string), typeof (TreepieUserControl));

        /// <summary>
        /// Its callback runs on every flip, false to true or true to false. A caller that toggles
        /// it therefore signals each time, whatever the resulting value.
        /// </summary>
        public static readonly DependencyProperty TorchTransferedProperty = DependencyProperty.Register("TorchTransfered",
            typeof (bool), typeof (TreepieUserControl), new PropertyMetadata(default(bool), TorchTransferedChanged));

        /// <summary>
        /// Defaults to 0; changes run TreepieRadiusChanged.
        /// </summary>
        public static readonly DependencyProperty TreepieRadiusProperty = DependencyProperty.Register("TreepieRadius",
            typeof (double), typeof (TreepieUserControl), new PropertyMetadata(default(double), TreepieRadiusChanged));

        public static readonly DependencyProperty TreepieTopAlignedFlagProperty = DependencyProperty.Register("TreepieTopAlignedFlag",
            typeof (bool), typeof (TreepieUserControl), new PropertyMetadata(default(bool), TreepieTopAlignedFlagChanged));

        /// <summary>
        /// Defaults to the enum's zero value; changes run TreepieTypeChanged.
        /// </summary>
        public static readonly DependencyProperty TreepieTypeProperty = DependencyProperty.Register("TreepieType",
            typeof (TreepieTypeEnum), typeof (TreepieUserControl), new PropertyMetadata(default(TreepieTypeEnum), TreepieTypeChanged));
        #endregion

        #region Properties
        public bool AirTimeInvalidTextVisibilityFlag { get; set; }

        /// <summary>
        /// Wraps ArcListProperty, so setting it stores the list in the dependency property.
        /// </summary>
        public List<Arc> ArcList { get => (List<Arc>)GetValue(ArcListProperty); set => SetValue(ArcListProperty, value); }

        public Arc ArcSelected { get => (Arc)GetValue(ArcSelectedByLeftClickProperty); set => SetValue(ArcSelectedByLeftClickProperty, value); }

        public bool ArcVisibilityFlag { get; set; }

        public bool AtHome { get => (bool)GetValue(AtHomeProperty); set => SetValue(AtHomeProperty, value); }

        public bool ClearOldTreepiesFlag { get; set; }
        public Arc HighlightedArc { get => (Arc)GetValue(ArcSelectedByRightClickProperty); set => SetValue(ArcSelectedByRightClickProperty, value); }

        public bool IsBigTreepieFlag { get; set; }

        public bool IsVisualizeTreepieFlag { get; set; }

        /// <summary>
        /// Wraps OriginProperty; setting a different point runs OriginChanged.
        /// </summary>
        public Point Origin { get => (Point)GetValue(OriginProperty); set => SetValue(OriginProperty, value); }

        /// <summary>
        /// An auto-property: writing it does not touch SelectedTreepieProperty, and its callback
        /// does not run.
        /// </summary>
        public TreepieTypeEnum SelectedTreepie { get; set; }
        public bool SplashTextVisibilityFlag { get; set; }
        public double TextHeaderFontSize { get; set; }

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

        public bool TorchTransfered { get; set; }

        public double TreepieRadius { get => (double)GetValue(TreepieRadiusProperty); set => SetValue(TreepieRadiusProperty, value); }

        public bool TreepieTopAlignedFlag { get => (bool)GetValue(TreepieTopAlignedFlagProperty); set => SetValue(TreepieTopAlignedFlagProperty, value); }

        /// <summary>
        /// Also an auto-property, separate from TreepieTypeProperty and its callback.
        /// </summary>
        public TreepieTypeEnum TreepieType { get; set; }

        #endregion

        #region Fields
        private Path _itsTorch;
        private Dictionary<int, double> _itsTreepieUserControlHeightDictionary;
        private Dictionary<int, double> _itsTreepieUserControlWidthDictionary;

        /// <summary>
        /// Starts true, so highlighting is on until code turns it off.
        /// </summary>
        private bool _isHighlightEnabled = true;

        #endregion
    }
}
