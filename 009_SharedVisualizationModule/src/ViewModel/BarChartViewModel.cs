using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.Prism.ViewModel;
using SharedVisualizationModule.View;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public class BarChartViewModel : NotificationObject
    {
        private double _barChartHeight;
        private ObservableCollection<BarChartBar> _graphDataCollection;
        private string _graphTitle;
        private string _maxLabel;
        private string _minLabel;
        private string _unitLabel;
        private bool _showAsPercentage;
        private string _packetCountString;
        /// <summary>
        /// Static, so one comparison is shared by all bar chart instances.
        /// </summary>
        private static Comparison<BarChartBar> _descendingBarComparator;

        public double ItsBarChartHeight { get; set; }
        public ObservableCollection<BarChartBar> ItsDisplayableDataCollection { get; set; }
        public string ItsGraphTitle { get; set; }
        public string ItsMaxLabel { get; set; }
        public string ItsMinLabel { get; set; }
        public bool ItsShowAsPercentageFlag { get; set; }
        public string ItsUnitLabel { get; set; }
    }
}
