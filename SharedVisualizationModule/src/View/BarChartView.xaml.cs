/*
 * Turns a dictionary of key/value pairs into bars and scales them to the chart height. Setting
 * DataDictionary rebuilds DisplayableDataCollection as one bar per key, in ascending key order,
 * and then runs the height rescale. Setting BarChartHeight on its own rescales the bars already
 * there. The height is a string parsed as a number, and new bars keep a scaled value of zero until
 * it parses. The largest value is drawn at the full height and the others in proportion to it.
 */
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi;
using Microsoft.Practices.Prism;
using SharedVisualizationModule.Constants;
using SharedVisualizationModule.ViewModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Color = System.Drawing.Color;

namespace SharedVisualizationModule.View
{
    /// <summary>
    /// Interaction logic for BarChartView.xaml
    /// </summary>
    public partial class BarChartView
    {
        #region Dependency Properties

        /// <summary>
        /// Held as a string and parsed in the change callback; a value that does not parse as a
        /// double leaves every bar's scaled value as it was.
        /// </summary>
        public static readonly DependencyProperty BarChartHeightProperty =
            DependencyProperty.Register("BarChartHeight", typeof(string), typeof(BarChartView), new PropertyMetadata(default(string), BarChartHeightChanged));

        /// <summary>
        /// The callback runs only when a different dictionary object is set; adding to or editing
        /// the current dictionary in place does not rebuild the bars.
        /// </summary>
        public static readonly DependencyProperty DataDictionaryProperty =
            DependencyProperty.Register("DataDictionary", typeof(Dictionary<double, double>), typeof(BarChartView), new PropertyMetadata(DataDictionaryChanged));

        /// <summary>
        /// The callbacks replace this whole collection each time they rebuild or rescale, so
        /// bindings pick up a new collection instead of edits to the old one.
        /// </summary>
        public static readonly DependencyProperty DisplayableDataCollectionProperty =
            DependencyProperty.Register("DisplayableDataCollection", typeof(ObservableCollection<BarChartBar>), typeof(BarChartView), new PropertyMetadata(default(ObservableCollection<BarChartBar>)));

        public static readonly DependencyProperty GraphTitleProperty = DependencyProperty.Register("GraphTitle", typeof(string), typeof(BarChartView), new PropertyMetadata(String.Empty));

        public static readonly DependencyProperty ShowAsPercentageProperty = DependencyProperty.Register("ShowAsPercentage", typeof(bool), typeof(BarChartView), new UIPropertyMetadata(false)); 

        /// <summary>
        /// Copied into each bar's ItsUnitLabel only when the bars are rebuilt from the dictionary,
        /// so changing it afterwards does not relabel the bars already shown.
        /// </summary>
        public static readonly DependencyProperty UnitLabelProperty =
            DependencyProperty.Register("UnitLabel", typeof(string), typeof(BarChartView), new PropertyMetadata(DrawingConstants.UNIT_LABEL_RSSI));
        #endregion

        #region Properties

        public string BarChartHeight
        {
            get { return (string) GetValue(BarChartHeightProperty); }
            set { SetValue(BarChartHeightProperty, value); }
        }

        public Dictionary<double, double> DataDictionary
        {
            get { return (Dictionary<double, double>)GetValue(DataDictionaryProperty); }
            set { SetValue(DataDictionaryProperty, value); }
        }

        public ObservableCollection<BarChartBar> DisplayableDataCollection
        {
            get { return (ObservableCollection<BarChartBar>)GetValue(DisplayableDataCollectionProperty); }
            set { SetValue(DisplayableDataCollectionProperty, value); }
        }

        public string GraphTitle
        {
            get { return (string) GetValue(GraphTitleProperty); }
            set { SetValue(GraphTitleProperty, value); }
        }

        public bool ShowAsPercentage
        {
            get { return (bool)GetValue(ShowAsPercentageProperty); }
            set { SetValue(ShowAsPercentageProperty, value); }
        }
         
        public string UnitLabel
        {
            get { return (string) GetValue(UnitLabelProperty); }
            set { SetValue(UnitLabelProperty, value); }
        }
        #endregion

        [Import] private BarChartViewModel itsViewModel;

        public BarChartView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rescales the bars to the new height.
        /// </summary>
        private static void BarChartHeightChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (BarChartView)d;
            var bars = chart.DisplayableDataCollection;
            double height;
            // A null or empty collection, or a height that does not parse, leaves everything as it
            // is. Example: values 2, 5 and 10 with height "200" give scaled values 40, 100 and
            // 200.
            if (bars != null && bars.Count > 0 && double.TryParse(chart.BarChartHeight, out height))
            {
                var max = bars.Max(bar => bar.ItsActualValue);
                foreach (var bar in bars)
                {
                    // When the largest value is zero or negative, every bar is set to zero, which
                    // avoids a division by zero and negative heights.
                    bar.ItsScaledValue = max > 0 ? bar.ItsActualValue / max * height : 0;
                }
                // A new collection is assigned so the view rebinds to the rescaled bars.
                chart.DisplayableDataCollection = new ObservableCollection<BarChartBar>(bars);
            }
        }

        /// <summary>
        /// One bar a key of the dictionary, with its value.
        /// </summary>
        private static void DataDictionaryChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var chart = (BarChartView)d;
            // A null dictionary yields an empty collection. Keys are sorted ascending, and each
            // bar takes the current UnitLabel.
            chart.DisplayableDataCollection = new ObservableCollection<BarChartBar>((chart.DataDictionary ?? new Dictionary<double, double>())
                .OrderBy(pair => pair.Key).Select(pair => new BarChartBar { ItsKey = pair.Key, ItsActualValue = pair.Value, ItsUnitLabel = chart.UnitLabel }));
            // The new bars start with a scaled value of zero, so the height handler is reused here
            // to scale them to the current BarChartHeight.
            BarChartHeightChanged(d, e);
        }
    }
}
