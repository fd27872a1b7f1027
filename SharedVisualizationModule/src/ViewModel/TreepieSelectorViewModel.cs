/*
 * Backs three exclusive measure choices: packets, bytes and air time. The command for each choice
 * checks that measure alone, notifies every property and publishes RequestChangeMainTreepieEvent,
 * which TreepieViewModel takes as its selected measure. The selectors start disabled with packets
 * checked. They are enabled on each packet update and disabled when all data is cleared.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using Microsoft.Practices.Prism.Commands;
using PacketModel.Interfaces;
using Filters.Services;
using Infrastructure.Enums;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public partial class TreepieSelectorViewModel : NotificationObject, IDisposable
    {
        private bool? _itsBytesCheckedFlag;
        private readonly IEventAggregator _itsEventAggregator;
        private SubscriptionToken _itsSelectedFilterChangedToken;
        private bool? _itsPacketsCheckedFlag;
        private bool _itsSelectorsEnabledFlag;
        private bool? _itsTimeCheckFlag;
        private SubscriptionToken _itsNewApFoundToken;
        private SubscriptionToken _itsChangePacketSourceModeToken;
        private ICommand _itsPacketsChangedHandler;
        private ICommand _itsBytesChangedHandler;
        private ICommand _itsTimeChangedHandler;
        public bool? ItsBytesCheckedFlag { get; set; } 
        public ICommand ItsBytesCheckedHandler { get; set; }
        public bool? ItsPacketsCheckedFlag { get; set; }
        public ICommand ItsPacketsCheckedHandler { get; set; }
        public bool ItsSelectorsEnabledFlag { get; set; }
        public bool? ItsTimeCheckedFlag { get; set; }
        public ICommand ItsTimeCheckedHandler { get; set; }

        private SubscriptionToken _itsPacketsUpdatedToken;
        private SubscriptionToken _itsClearAllDataToken;

        [ImportingConstructor]
        public TreepieSelectorViewModel(IEventAggregator eventAggregator)
        {
            _itsEventAggregator = eventAggregator;
            ItsPacketsCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.Packets));
            ItsBytesCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.Bytes));
            ItsTimeCheckedHandler = new DelegateCommand(() => Select(TreepieTypeEnum.AirTime));
            // Packets starts checked without publishing anything, so no pie change is requested
            // during construction.
            ItsPacketsCheckedFlag = true;
            ItsBytesCheckedFlag = ItsTimeCheckedFlag = false;
            // Every packet update enables the selectors again, even when they are already on; only
            // a clear turns them off.
            _itsPacketsUpdatedToken = eventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => EnableSelectors(true));
            _itsClearAllDataToken = eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => EnableSelectors(false));
        }

        /// <summary>
        /// Checks the measure alone and asks the pies to show it.
        /// </summary>
        private void Select(TreepieTypeEnum measure)
        {
            // Example: Select(Bytes) sets packets to false, bytes to true and time to false. The
            // three comparisons leave exactly one flag checked for each of these measures.
            ItsPacketsCheckedFlag = measure == TreepieTypeEnum.Packets;
            ItsBytesCheckedFlag = measure == TreepieTypeEnum.Bytes;
            ItsTimeCheckedFlag = measure == TreepieTypeEnum.AirTime;
            // An empty name refreshes all three flags in one notice.
            RaisePropertyChanged(string.Empty);
            // Published even when the measure is already the selected one.
            _itsEventAggregator.GetEvent<Events.RequestChangeMainTreepieEvent>().Publish(measure);
        }

        private void EnableSelectors(bool enabled)
        {
            ItsSelectorsEnabledFlag = enabled;
            RaisePropertyChanged(nameof(ItsSelectorsEnabledFlag));
        }
    }
}
