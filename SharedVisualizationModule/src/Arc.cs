/*
 * Describes a chart wedge as a WPF Shape. Its center, inner and outer radius, start angle, wedge
 * angle and percentage are dependency properties, and a change to any of them calls
 * DoTreepieFrameworkElementPropertyChanged. Subclasses supply the angles through
 * CalculateStartAngle and CalculateWedgeAngle, and set color and behaviour through the virtual
 * color and flag properties. AggregateArc is one such subclass: it is always drawn, never
 * selectable, and has both lineage flags false.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Filters.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.UnilyticsLogger;
using RalnoVan.WiFi.Enums;
using Path = System.Windows.Shapes.Path;

namespace SharedVisualizationModule
{
    public abstract partial class Arc : Shape
    {
        public const float TINY_CHUNK_ANGLE = 1f;

        /// <summary>
        /// Registered under the name ItsCenterX, which matches the CLR wrapper. The default 0.0 has
        /// to stay a double, because WPF rejects a default whose type differs from the registered
        /// type.
        /// </summary>
        public static readonly DependencyProperty CenterXProperty = DependencyProperty.Register("ItsCenterX",
            typeof(double), typeof(Arc),  
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));
        public static readonly DependencyProperty CenterYProperty = DependencyProperty.Register("ItsCenterY",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0,DoTreepieFrameworkElementPropertyChanged));
        public static readonly DependencyProperty InnerRadiusProperty = DependencyProperty.Register("ItsInnerRadius",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));
        public static readonly DependencyProperty OuterRadiusProperty = DependencyProperty.Register("ItsOuterRadius",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));
        public static readonly DependencyProperty PercentageProperty = DependencyProperty.Register("ItsPercentage",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));
        private static readonly SolidColorBrush _primaryBrush;
        public static readonly DependencyProperty StartAngleProperty = DependencyProperty.Register("ItsStartAngle",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));
        private static readonly SolidColorBrush _secondaryBrush;
        public static readonly DependencyProperty WedgeAngleProperty = DependencyProperty.Register("ItsWedgeAngle",
            typeof(double), typeof(Arc),
            new PropertyMetadata(0.0, DoTreepieFrameworkElementPropertyChanged));

        private IEventAggregator _eventAggregator;
        private SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private ArcData _arcData;
        private GroupType _selectedGroupType;
        private Infrastructure.Enums.TreepieTypeEnum _treepieType;

        /// <summary>
        /// The setter is private, so only Arc can replace the ArcData object. The object it returns
        /// can still be changed through its own public setters.
        /// </summary>
        public ArcData ItsArcData { get; private set; }
        public double ItsCenterX { get => (double)GetValue(CenterXProperty); set => SetValue(CenterXProperty, value); }
        public double ItsCenterY { get => (double)GetValue(CenterYProperty); set => SetValue(CenterYProperty, value); }
        public int ItsClientCount { get; }
        public virtual Color ItsColor { get; }
        public int ItsDepthFromPrecious { get; }
        public virtual int ItsDistanceToLeafNode { get; }
        public virtual bool ItsDrawFlag { get; }
        public virtual bool ItsHasRootTokenInLineageFlag { get; }
        public virtual bool ItsHasTorchInLineageFlag { get; }
        public double ItsInnerRadius { get => (double)GetValue(InnerRadiusProperty); set => SetValue(InnerRadiusProperty, value); }
        public virtual bool ItsIsSelectableFlag { get; }
        public double ItsOuterRadius { get => (double)GetValue(OuterRadiusProperty); set => SetValue(OuterRadiusProperty, value); }
        /// <summary>
        /// Outside code can read or bind to ItsPercentage, but only Arc can assign it through the
        /// wrapper. SetValue on the public PercentageProperty stays open to anyone.
        /// </summary>
        public double ItsPercentage { get => (double)GetValue(PercentageProperty); private set => SetValue(PercentageProperty, value); }
        public Visibility ItsSsidInfoVisibility { get; }

        /// <summary>
        /// Unlike the geometric values, this is a plain auto-property. Setting it raises no change
        /// callback, and it cannot be a binding target.
        /// </summary>
        public GroupType ItsSelectedGroupType { get; set; }

        /// <summary>
        /// Virtual, so a subclass may override the angle wrappers. An override that skips GetValue
        /// and SetValue no longer reaches the dependency property or its callback.
        /// </summary>
        public virtual double ItsStartAngle { get => (double)GetValue(StartAngleProperty); set => SetValue(StartAngleProperty, value); }
        public virtual double ItsWedgeAngle { get => (double)GetValue(WedgeAngleProperty); set => SetValue(WedgeAngleProperty, value); }
        public Infrastructure.Enums.TreepieTypeEnum ItsTreepieType { get; set; }

        /// <summary>
        /// Each concrete subclass supplies its own computation for the start and wedge angles.
        /// </summary>
        public abstract double CalculateStartAngle();
        public abstract double CalculateWedgeAngle();

        protected override Geometry DefiningGeometry => null;
    }

    public partial class AggregateArc : Arc
    {
        /// <summary>
        /// One color shared by every AggregateArc, parsed once from a hex string when the type is
        /// first used.
        /// </summary>
        private static readonly Color _aggregateArcColor = ColorUtilities.GetColorFromHexString("#A0A0A0");
        private readonly Infrastructure.Enums.TreepieTypeEnum _treepieType;
        private Color _color;

        /// <summary>
        /// Returns the per-instance _color rather than the shared static color, so each aggregate
        /// arc may carry its own.
        /// </summary>
        public override Color ItsColor => _color;

        /// <summary>
        /// Aggregate arcs are always drawn and never selectable, and they report no root token or
        /// torch in their lineage.
        /// </summary>
        public override bool ItsDrawFlag => true;
        public override bool ItsHasRootTokenInLineageFlag => false;
        public override bool ItsHasTorchInLineageFlag => false;
        public override bool ItsIsSelectableFlag => false;
    }
}
