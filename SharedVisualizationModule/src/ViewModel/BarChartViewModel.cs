/*
 * Builds an RSSI histogram from the filtered packets: one bar for each distinct RSSI value,
 * ordered from lowest to highest RSSI and scaled so the tallest bar fills ItsBarChartHeight. Bars
 * are rebuilt on every FiltersChangedEvent and on every set of ItsShowAsPercentageFlag. The
 * constructor does not build them, so ItsDisplayableDataCollection stays null until one of those
 * happens.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Filters.Interfaces;
using RalnoVan.Infrastructure.Events;
using SharedVisualizationModule.Constants;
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

        /// <summary>
        /// Bars as shares of the packets rather than counts; redraws when changed.
        /// </summary>
        public bool ItsShowAsPercentageFlag
        {
            get { return _showAsPercentage; }
            set
            {
                // Every set rebuilds the bars, even when the value does not change.
                _showAsPercentage = value;
                Rebuild();
            }
        }

        public string ItsUnitLabel { get; set; }

        private readonly IPacketsFilterService _packetsFilterService;

        [ImportingConstructor]
        public BarChartViewModel(IEventAggregator eventAggregator, IPacketsFilterService packetsFilterService)
        {
            _packetsFilterService = packetsFilterService;
            // Rebuild reads this height when scaling bars, so changing it later has no effect
            // until the next rebuild.
            ItsBarChartHeight = 100;
            ItsGraphTitle = "RSSI";
            ItsUnitLabel = DrawingConstants.UNIT_LABEL_RSSI;
            // The subscription token is not kept, so this handler stays subscribed.
            eventAggregator.GetEvent<FiltersChangedEvent>().Subscribe(args => Rebuild());
        }

        /// <summary>
        /// One bar a RSSI value of the packets that pass the filters, the tallest filling the
        /// chart's height.
        /// </summary>
        private void Rebuild()
        {
            var packets = _packetsFilterService.ItsFilteredPackets;
            var counts = packets.GroupBy(packet => packet.ItsRssi).OrderBy(group => group.Key).ToList();
            // Zero when there are no groups. With no groups nothing is divided, and otherwise the
            // largest count is at least 1.
            var max = counts.Count == 0 ? 0 : counts.Max(group => group.Count());
            var brush = new SolidColorBrush(Colors.SteelBlue);
            // Example: counts of 2, 4 and 8 from 14 packets, with a height of 100, give scaled
            // heights 25, 50 and 100. In percentage mode the shown values are about 14.3, 28.6 and
            // 57.1.
            ItsDisplayableDataCollection = new ObservableCollection<BarChartBar>(counts.Select(group => new BarChartBar
            {
                ItsKey = group.Key,
                ItsActualValue = _showAsPercentage ? 100.0 * group.Count() / packets.Count : group.Count(),
                ItsScaledValue = (double)group.Count() / max * ItsBarChartHeight,
                ItsUnitLabel = ItsUnitLabel,
                ItsBarColor = brush
            }));
            // The groups are in ascending RSSI order, so the first and last give the lowest and
            // highest labels. Both labels are null when no packets pass the filters.
            ItsMinLabel = counts.Count == 0 ? null : counts[0].Key + " " + ItsUnitLabel;
            ItsMaxLabel = counts.Count == 0 ? null : counts[counts.Count - 1].Key + " " + ItsUnitLabel;
            RaisePropertyChanged(string.Empty);
        }
    }
}
