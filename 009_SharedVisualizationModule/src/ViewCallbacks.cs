using System;
using System.Windows;
using System.Windows.Media;

namespace SharedVisualizationModule
{
    /// <summary>
    /// Colours given as hex strings.
    /// </summary>
    public static class ColorUtilities
    {
        /// <summary>
        /// "#RRGGBB" or "#AARRGGBB" as a colour.
        /// </summary>
        public static Color GetColorFromHexString(string hex)
        {
            return (Color)ColorConverter.ConvertFromString(hex);
        }
    }

    // The dependency-property changed callbacks belong to the pies' and the slider's own issues.

    public abstract partial class Arc
    {
        private static void DoTreepieFrameworkElementPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}

namespace SharedVisualizationModule.View
{
    public partial class BarChartView
    {
        private static void BarChartHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void DataDictionaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }
    }

    public partial class Slidie
    {
        private static void PresentersChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void RangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void ResetTriggerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }
    }

    public partial class TreepieUserControl
    {
        private static void ArcSelectedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void HighlightedArcChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void AtHomeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void OriginChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void SelectedTreepieChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void TorchTransferedChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void TreepieRadiusChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void TreepieTopAlignedFlagChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }

        private static void TreepieTypeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            throw new NotImplementedException();
        }
    }
}
