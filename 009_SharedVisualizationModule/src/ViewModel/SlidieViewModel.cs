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

namespace SharedVisualizationModule.ViewModel
{
    [Export]

    public sealed partial class SlidieViewModel : NotificationObject, IDisposable
    {
        /// <summary>
        /// Backing fields for the slider view model, which owns the time-range presenters and must
        /// release its event subscriptions on dispose.
        /// </summary>
        private bool _airTimeInvalidTextVisibilityFlag;
        private PacketTimeBucketPresenter _itsBitsOverTimePresenter;
        private AxesGenerator _itsAxesGenerator;
        /// <summary>
        /// Stays false until the axes generator has been set up for the current size; presenters
        /// that draw before that have no scale to use.
        /// </summary>
        private bool _itsAxesGeneratorInitializedFlag;
        private readonly IEventAggregator _itsEventAggregator;
        private PacketTimeBucketPresenter _itsFramesOverTimePresenter;
        /// <summary>
        /// Subscription tokens are kept so each subscription can be removed in Dispose; a dropped
        /// token leaves the handler subscribed.
        /// </summary>
        private SubscriptionToken _changeAppModeSubscriptionToken;
        private SubscriptionToken _changeSlidieTabSubscriptionToken;
        private readonly PacketBucketsGenerator _itsPacketBucketGenerator;
        private readonly IPacketCollectionContainer _itsPacketCollectionContainer;
        private IList<AbstractPresenter> _itsPresenters;
        private SubscriptionToken _resetTriggerSubscriptionToken;
        private readonly IAppSettingsAccessor _itsAppSettingsAccessor;
        /// <summary>
        /// The view reacts to changes of this value, so toggling it is what triggers a reset of the
        /// slider range.
        /// </summary>
        private bool _itsResetTrigger;
        private Size _itsSize;
        private ICommand _slidieResetCommand;

        public bool ItsAirTimeInvalidTextVisibilityFlag {get; set; }
        public IList<AbstractPresenter> ItsPresenters { get; set; }
        /// <summary>
        /// Private setter: the command is created once by the view model and only read by the view.
        /// </summary>
        public ICommand ItsResetSlidieRangeCommand { get; private set; }
        public bool ItsResetTrigger {get; set;}
        public Size ItsSize { get; set; }
    }
}
