/*
 * Turns what the user types or checks into packet filters and tabs. Each text-box command passes a
 * text-and-option tuple through FilterBy to AddFilter, which asks IPacketsFilterService to apply
 * the filter. Only if the service accepts it does AddFilter add a tab through IFilterTabHandler
 * and record the element as the latest of its type. Every FilterElement carries RemoveFilter as
 * its remove callback, so closing a tab drops both the tab and the filter. The channel drop-down
 * and the suggestion lists are rebuilt from the loaded packets and access points on each
 * PacketsUpdatedEvent.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Filters.Services;
using Microsoft.Practices.Prism.Commands;
using PacketModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Filters.Interfaces;
using Filters.Models;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;
using PacketModel.Interfaces;

namespace Filters.ViewModels
{
	/// <summary>
	/// Owns the channel, MAC address, SSID or vendor, RSSI and data rate filters, along with the
	/// invalid-packet switch.
	/// </summary>
	[Export]
	internal class PrimaryFiltersViewModel : NotificationObject
	{
		/// <summary>
		/// Each filter kind keeps a current element here and, for some kinds, a list of elements
		/// next to it.
		/// </summary>
		private FilterElement itsDataRateFilter;

		private readonly IEventAggregator itsEventAggregator;

		/// <summary>
		/// Receives the tab for each filter the service accepts, and drops it again in
		/// RemoveFilter.
		/// </summary>
		private readonly IFilterTabHandler itsTabHandler;

		private FilterElement itsMacAddressFilter;

		private FilterElement itsSsidOrVendorFilter;

		private IList<FilterElement> itsMacAddressFilterElements;

		private readonly IPacketCollectionContainer itsContainer;

		private readonly IWorkflowStatusProvider itsWorkflowStatusProvider;

		private readonly IUnilyticsLogger itsUnilyticsLogger;

		private readonly IPacketsFilterService itsPacketsFilterService;

		private FilterElement itsRssiFilter;

		private bool itsShowInvalidPacketsFlag;

		private IList<FilterElement> itsRssiFilterElements;

		private List<string> itsSsidOrVendorList;

		private List<string> itsMacAddressList;

		private IList<FilterElement> itsDataRateFilterElements;

		private FilterDropDownViewModel itsChannelDropDownViewModel;

		private ICommand itsChannelFilterCommand;

		/// <summary>
		/// Checks MAC address text before the MAC filter command runs; the view binds to it through
		/// ItsMacAddressValidator.
		/// </summary>
		private IValidator itsMacAddressValidator;

		private ICommand itsDataRateFilterCommand;

		private ICommand itsMacFilterCommand;

		private ICommand itsRssiFilterCommand;

		private ICommand itsSsidOrVendorFilterCommand;

		public FilterDropDownViewModel ItsChannelDropDownViewModel
		{
			get;
			set;
		}

		public ICommand ItsChannelFilterCommand
		{
			get;
			private set;
		}

		public IValidator ItsMacAddressValidator
		{
			get;
			set;
		}

		public ICommand ItsDataRateFilterCommand
		{
			get;
			private set;
		}

		public FilterElement ItsDataRateFilterElement
		{
			get;
			set;
		}

		public ICommand ItsMacFilterCommand
		{
			get;
			private set;
		}

		public FilterElement ItsMacFilterElement
		{
			get;
			set;
		}

		public ICommand ItsRssiFilterCommand
		{
			get;
			private set;
		}

		public FilterElement ItsRssiFilterElement
		{
			get;
			set;
		}

		/// <summary>
		/// Invalid packets pass while set.
		/// </summary>
		public bool ItsShowInvalidPacketsFlag
		{
			get { return itsShowInvalidPacketsFlag; }
			set
			{
				itsShowInvalidPacketsFlag = value;
				// The flag goes straight to the filter service; this setter raises no change
				// notification.
				itsPacketsFilterService.ItsShowInvalidPacketsFlag = value;
			}
		}

		public ICommand ItsSsidOrVendorFilterCommand
		{
			get;
			private set;
		}

		public FilterElement ItsSsidOrVendorFilterElement
		{
			get;
			set;
		}

		/// <summary>
		/// Suggestion lists for the text boxes; reassigning the list replaces the whole list at
		/// once.
		/// </summary>
		public List<string> ItsSsidOrVendorList
		{
			get;
			set;
		}

		public List<string> ItsMacAddressList
		{
			get;
			set;
		}

		/// <summary>
		/// Source of the SSID and BSSID suggestion lists rebuilt in OnPacketsUpdated.
		/// </summary>
		private readonly WiFiAccessPointContainer itsAccessPoints;

		/// <summary>
		/// The channel filter added most recently; FilterChannels removes it before adding the next
		/// one, so a new channel selection replaces the previous one instead of stacking.
		/// </summary>
		private FilterElement itsChannelFilter;

		[ImportingConstructor]
		public PrimaryFiltersViewModel(IEventAggregator eventAggregator, IFilterTabHandler tabHandler, IPacketCollectionContainer container,
			IWorkflowStatusProvider workflowStatusProvider, IUnilyticsLogger unilyticsLogger, IPacketsFilterService packetsFilterService,
			WiFiAccessPointContainer accessPoints)
		{
			itsEventAggregator = eventAggregator;
			itsTabHandler = tabHandler;
			itsContainer = container;
			itsWorkflowStatusProvider = workflowStatusProvider;
			itsUnilyticsLogger = unilyticsLogger;
			itsPacketsFilterService = packetsFilterService;
			itsAccessPoints = accessPoints;
			ItsMacAddressValidator = new MacAddressValidator();
			// The command must exist before the drop-down view model is built on the next line,
			// because the drop-down stores the reference it is given at construction.
			ItsChannelFilterCommand = new DelegateCommand(FilterChannels);
			ItsChannelDropDownViewModel = new FilterDropDownViewModel { ItsCommand = ItsChannelFilterCommand };
			// Only the MAC command passes a validator; the other three accept any text.
			ItsMacFilterCommand = new DelegateCommand<object>(request => FilterBy(FilterElementType.MacAddress, request, ItsMacAddressValidator));
			ItsSsidOrVendorFilterCommand = new DelegateCommand<object>(request => FilterBy(FilterElementType.SsidOrVendor, request, null));
			ItsRssiFilterCommand = new DelegateCommand<object>(request => FilterBy(FilterElementType.Rssi, request, null));
			ItsDataRateFilterCommand = new DelegateCommand<object>(request => FilterBy(FilterElementType.DataRate, request, null));
			// Subscribed last, after the drop-down view model exists, since the handler writes to
			// it.
			itsEventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => OnPacketsUpdated());
		}

		/// <summary>
		/// The loaded capture's channels, all checked, and its access points as suggestions.
		/// </summary>
		private void OnPacketsUpdated()
		{
			// Example: packets on channels 6, 1, 6 and 11 give one checked item each for 1, 6 and
			// 11 when channels are numbers, since ordering uses the channel values before they
			// become text.
			ItsChannelDropDownViewModel.ItsDropDownList = new ObservableCollection<SelectableItem>(itsContainer.ItsPackets
				.Select(packet => packet.ItsChannel).Distinct().OrderBy(channel => channel)
				.Select(channel => new SelectableItem { ItsValue = channel.ToString(), ItsSelectedState = true }));
			// The drop-down is enabled only when the capture has at least one channel.
			ItsChannelDropDownViewModel.ItsDropDownEnabled = ItsChannelDropDownViewModel.ItsDropDownList.Count > 0;
			// SSIDs drop null or empty names and duplicates.
			ItsSsidOrVendorList = itsAccessPoints.ItsAccessPoints.Select(accessPoint => accessPoint.ItsSsid).Where(ssid => !string.IsNullOrEmpty(ssid)).Distinct().ToList();
			ItsMacAddressList = itsAccessPoints.ItsAccessPoints.Select(accessPoint => accessPoint.ItsBssid.ToString()).ToList();
			// An empty property name tells WPF bindings that every property changed, which the
			// suggestion lists need because they are auto-properties that raise no notification of
			// their own.
			RaisePropertyChanged(string.Empty);
		}

		/// <summary>
		/// The request is the typed text and whether the filter keeps (true) or drops what matches;
		/// text the validator refuses adds no filter.
		/// </summary>
		private void FilterBy(FilterElementType type, object request, IValidator validator)
		{
			// The request is expected to be the tuple FilterTextBox builds from its text and its
			// first option; any other type makes this cast throw.
			var textAndOption = (Tuple<string, bool>)request;
			// A null validator means no check, so only MAC text can be refused here.
			if (validator == null || validator.IsValid(textAndOption.Item1))
			{
				AddFilter(type, textAndOption.Item1, textAndOption.Item2);
			}
		}

		private void AddFilter(FilterElementType type, string query, bool inclusive)
		{
			var element = new FilterElement(RemoveFilter) { ItsFilterElementType = type, ItsQueryString = query, ItsInclusiveFilterFlag = inclusive };
			// When the service refuses the filter, nothing changes: no tab is added and the
			// latest-element fields keep their old values.
			if (!itsPacketsFilterService.ApplyFilter(element, type, inclusive, query))
			{
				return;
			}
			// Earlier elements of the same type are not removed here; their tabs stay until
			// closed, and only the field below moves to the new element.
			itsTabHandler.AddTab(element);
			switch (type)
			{
				case FilterElementType.Channel:
					itsChannelFilter = element;
					break;
				case FilterElementType.MacAddress:
					// The chained assignment keeps the private field and the bound property
					// pointing at the same element.
					ItsMacFilterElement = itsMacAddressFilter = element;
					break;
				case FilterElementType.SsidOrVendor:
					ItsSsidOrVendorFilterElement = itsSsidOrVendorFilter = element;
					break;
				case FilterElementType.Rssi:
					ItsRssiFilterElement = itsRssiFilter = element;
					break;
				case FilterElementType.DataRate:
					ItsDataRateFilterElement = itsDataRateFilter = element;
					break;
			}
		}

		/// <summary>
		/// Tab first, then the service's filter; calls come from the element's remove command or
		/// from FilterChannels.
		/// </summary>
		private void RemoveFilter(FilterElement element)
		{
			itsTabHandler.RemoveTab(element);
			itsPacketsFilterService.RemoveFilter(element);
		}

		/// <summary>
		/// One channel filter, of the channels checked, in place of the last one.
		/// </summary>
		private void FilterChannels()
		{
			if (itsChannelFilter != null)
			{
				RemoveFilter(itsChannelFilter);
			}
			// Example: items 1 and 11 checked and 6 unchecked give the query "1,11", added as a
			// keeping filter.
			var channels = ItsChannelDropDownViewModel.ItsDropDownList.Where(item => item.ItsSelectedState).Select(item => item.ItsValue).ToList();
			AddFilter(FilterElementType.Channel, string.Join(",", channels), true);
		}
	}
}
