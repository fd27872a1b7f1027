using System.Collections.Generic;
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

		public bool ItsShowInvalidPacketsFlag
		{
			get;
			set;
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
	}
}
