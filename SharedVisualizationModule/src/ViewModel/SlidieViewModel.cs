/*
 * Backs the slidie view over the loaded capture. On each PacketsUpdatedEvent it splits all loaded
 * packets into 100 time buckets, records the first and last times, builds the time axis, and
 * replaces the presenter list with packet and byte bucket charts, axis ticks and a line at the
 * capture's end. ItsSelectedRange maps the fractions of a dragged window onto the recorded times
 * and applies them as the filter's time range. The reset command lifts that range.
 */
using RalnoVan.Infrastructure;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Interfaces;
using PacketModel.Services;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows.Input;
using System.Windows;
using PacketModel;
using Filters.Interfaces;

namespace SharedVisualizationModule.ViewModel
{
    [Export]

    public sealed partial class SlidieViewModel : NotificationObject, IDisposable
    {
        private bool _airTimeInvalidTextVisibilityFlag;
        private PacketTimeBucketPresenter _itsBitsOverTimePresenter;
        private AxesGenerator _itsAxesGenerator;
        private bool _itsAxesGeneratorInitializedFlag;
        private readonly IEventAggregator _itsEventAggregator;
        private PacketTimeBucketPresenter _itsFramesOverTimePresenter;
        private SubscriptionToken _changeAppModeSubscriptionToken;
        private SubscriptionToken _changeSlidieTabSubscriptionToken;
        private readonly PacketBucketsGenerator _itsPacketBucketGenerator;
        private readonly IPacketCollectionContainer _itsPacketCollectionContainer;
        private IList<AbstractPresenter> _itsPresenters;
        private SubscriptionToken _resetTriggerSubscriptionToken;
        private readonly IAppSettingsAccessor _itsAppSettingsAccessor;
        private bool _itsResetTrigger;
        private Size _itsSize;
        private ICommand _slidieResetCommand;

        public bool ItsAirTimeInvalidTextVisibilityFlag {get; set; }
        public IList<AbstractPresenter> ItsPresenters { get; set; }
        public ICommand ItsResetSlidieRangeCommand { get; private set; }
        public bool ItsResetTrigger {get; set;}
        public Size ItsSize { get; set; }

        /// <summary>
        /// How many time buckets the capture is drawn in.
        /// </summary>
        private const int BUCKET_COUNT = 100;

        private readonly IPacketsFilterService _itsPacketsFilterService;
        private SubscriptionToken _packetsUpdatedSubscriptionToken;
        /// <summary>
        /// Capture bounds in microseconds from the last update. Both are 0 until packets arrive,
        /// and again when no buckets are produced.
        /// </summary>
        private long _firstTimeUs;
        private long _lastTimeUs;
        private TimeRangeBase _itsSelectedRange;

        [ImportingConstructor]
        public SlidieViewModel(IEventAggregator eventAggregator, IPacketCollectionContainer packetCollectionContainer,
            IAppSettingsAccessor appSettingsAccessor, PacketBucketsGenerator packetBucketGenerator, IPacketsFilterService packetsFilterService)
        {
            _itsEventAggregator = eventAggregator;
            _itsPacketCollectionContainer = packetCollectionContainer;
            _itsAppSettingsAccessor = appSettingsAccessor;
            _itsPacketBucketGenerator = packetBucketGenerator;
            _itsPacketsFilterService = packetsFilterService;
            _itsAxesGenerator = new AxesGenerator();
            ItsPresenters = new List<AbstractPresenter>();
            // The trigger is flipped rather than set, so every reset is a change, even several in
            // a row. The widest long range removes the time filter.
            ItsResetSlidieRangeCommand = new DelegateCommand(() =>
            {
                ItsResetTrigger = !ItsResetTrigger;
                _itsPacketsFilterService.ApplyTimeRange(long.MinValue, long.MaxValue);
                RaisePropertyChanged(nameof(ItsResetTrigger));
            });
            _packetsUpdatedSubscriptionToken = eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => OnPacketsUpdated());
        }

        /// <summary>
        /// The window the user dragged, as shares of the capture's time; the other views show the
        /// packets captured in it.
        /// </summary>
        public TimeRangeBase ItsSelectedRange
        {
            get { return _itsSelectedRange; }
            set
            {
                _itsSelectedRange = value;
                // Example: first 1,000,000 µs and last 3,000,000 µs give a span of 2,000,000. A
                // range from 0.25 to 0.5 then maps to 1,500,000 through 2,000,000. The start is
                // truncated and the end is rounded up, so the partial microsecond at the end stays
                // inside the range.
                var span = _lastTimeUs - _firstTimeUs;
                // value must not be null: the field is stored first, and then its ItsStart and
                // ItsEnd are read.
                _itsPacketsFilterService.ApplyTimeRange(_firstTimeUs + (long)(value.ItsStart * span), _firstTimeUs + (long)Math.Ceiling(value.ItsEnd * span));
            }
        }

        /// <summary>
        /// The loaded capture in time buckets: frames and bits over time, the time axis, and the
        /// end of the capture highlighted.
        /// </summary>
        private void OnPacketsUpdated()
        {
            var packets = _itsPacketCollectionContainer.ItsPackets;
            // Buckets come from the whole collection, not the filtered packets, so the slidie
            // spans the full capture whatever the filters are.
            var buckets = _itsPacketBucketGenerator.Generate(packets, BUCKET_COUNT);
            // With no buckets both bounds fall to 0, and any dragged range then maps to time 0.
            _firstTimeUs = buckets.Count == 0 ? 0 : buckets[0].ItsStartTimeUs;
            // The end is the last bucket's start plus its duration. Example: a last bucket
            // starting at 2,900,000 µs and lasting 100,000 µs ends the capture at 3,000,000 µs.
            _lastTimeUs = buckets.Count == 0 ? 0 : buckets[buckets.Count - 1].ItsStartTimeUs + buckets[buckets.Count - 1].ItsDurationUs;
            var end = DateRange.TimeOf(_lastTimeUs);
            // The axis is built here at a fixed width of 600. TickPresenter rebuilds it at the
            // real width each time it draws.
            _itsAxesGenerator.GenerateTimeAxis(DateRange.TimeOf(_firstTimeUs), end, 600);
            _itsAxesGeneratorInitializedFlag = true;
            _itsFramesOverTimePresenter = new PacketTimeBucketPresenter(buckets, Infrastructure.Enums.TreepieTypeEnum.Packets, System.Windows.Media.Colors.SteelBlue);
            _itsBitsOverTimePresenter = new PacketTimeBucketPresenter(buckets, Infrastructure.Enums.TreepieTypeEnum.Bytes, System.Windows.Media.Colors.SeaGreen);
            // A new list replaces the old one, so the view, notified below, reads the new
            // presenters.
            ItsPresenters = new List<AbstractPresenter>
            {
                _itsFramesOverTimePresenter,
                _itsBitsOverTimePresenter,
                new TickPresenter(_itsAxesGenerator, System.Windows.Media.Colors.Black),
                new SelectedPacketHighlightPresenter(_itsAxesGenerator, end, System.Windows.Media.Colors.OrangeRed)
            };
            ItsResetTrigger = !ItsResetTrigger;
            // An empty property name tells listeners that every property may have changed, which
            // covers ItsPresenters and ItsResetTrigger in one notice.
            RaisePropertyChanged(string.Empty);
        }
    }
}
