/*
 * Keeps a two-level tree of frame type check boxes and turns the checked children into the frame
 * types the packet filter lets through. Checking a parent sets all its children through one
 * command, and checking a child goes through another. Both commands end in Apply, which recomputes
 * each parent from its children and hands the checked frame types to IPacketsFilterService.
 * ClearAllDataEvent resets every box to checked.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using Filters.Services;
using Microsoft.Practices.Prism.Commands;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Filters.Interfaces;
using Filters.Models;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.UnilyticsLogger.Interfaces;

namespace Filters.ViewModels
{
	/// <summary>
	/// Internal, so only this assembly can import it; it manages the two-level frame type filter
	/// tree.
	/// </summary>
	[Export]
	internal class SubframeFilterViewModel : NotificationObject
	{
		private readonly IEventAggregator itsEventAggregator;

		private readonly IFilterTabHandler itsTabHandler;

		private readonly IPacketsFilterService itsPacketsFilterService;

		private readonly IWorkflowStatusProvider itsWorkflowStatusProvider;

		private readonly IUnilyticsLogger itsUnilyticsLogger;

		/// <summary>
		/// Top level of the tree; each entry carries its own child filters.
		/// </summary>
		private ObservableCollection<SubframeSuperFilter> itsSubframeSuperFilters;

		/// <summary>
		/// Separate commands for parent and child selection, so each level can update the other.
		/// </summary>
		private ICommand itsSubframeFilterSelectionChangedCommand;

		private ICommand itsSubframeSuperFilterSelectionChangedCommand;

		public ICommand ItsSubframeFilterSelectionChangedCommand
		{
			get;
			private set;
		}

		public ObservableCollection<SubframeSuperFilter> ItsSubframeSuperFilters
		{
			get;
			set;
		}

		public ICommand ItsSubframeSuperFilterSelectionChangedCommand
		{
			get;
			private set;
		}

		[ImportingConstructor]
		public SubframeFilterViewModel(IEventAggregator eventAggregator, IFilterTabHandler tabHandler, IPacketsFilterService packetsFilterService,
			IWorkflowStatusProvider workflowStatusProvider, IUnilyticsLogger unilyticsLogger)
		{
			itsEventAggregator = eventAggregator;
			itsTabHandler = tabHandler;
			itsPacketsFilterService = packetsFilterService;
			itsWorkflowStatusProvider = workflowStatusProvider;
			itsUnilyticsLogger = unilyticsLogger;
			// Three parents, Management, Control and Data, each with a colour its children share;
			// every box starts checked, so all listed frame types pass at first.
			ItsSubframeSuperFilters = new ObservableCollection<SubframeSuperFilter>
			{
				SuperFilter(IEEE80211FrameSupertypeEnumeration.Management, Colors.SteelBlue, IEEE80211FrameTypeEnumeration.Beacon,
					IEEE80211FrameTypeEnumeration.ProbeRequest, IEEE80211FrameTypeEnumeration.ProbeResponse,
					IEEE80211FrameTypeEnumeration.Authentication, IEEE80211FrameTypeEnumeration.Association, IEEE80211FrameTypeEnumeration.Action),
				SuperFilter(IEEE80211FrameSupertypeEnumeration.Control, Colors.DarkOrange, IEEE80211FrameTypeEnumeration.Rts,
					IEEE80211FrameTypeEnumeration.Cts, IEEE80211FrameTypeEnumeration.Ack, IEEE80211FrameTypeEnumeration.BlockAck),
				SuperFilter(IEEE80211FrameSupertypeEnumeration.Data, Colors.SeaGreen, IEEE80211FrameTypeEnumeration.Data,
					IEEE80211FrameTypeEnumeration.QosData, IEEE80211FrameTypeEnumeration.NullData)
			};
			// The parameter is expected to be the parent whose box changed.
			ItsSubframeSuperFilterSelectionChangedCommand = new DelegateCommand<object>(superFilter =>
			{
				foreach (var filter in ((SubframeSuperFilter)superFilter).ItsSubframeFilters)
				{
					// Only a parent flag of exactly true checks the children; false or null
					// unchecks all of them, so a Control parent turned false clears Rts, Cts, Ack
					// and BlockAck.
					filter.ItsFilterSelectedFlag = ((SubframeSuperFilter)superFilter).ItsFilterSelectedFlag == true;
				}
				Apply();
			});
			// A child change only needs Apply, since the parent is derived from the children
			// there.
			ItsSubframeFilterSelectionChangedCommand = new DelegateCommand<object>(filter => Apply());
			itsEventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args =>
			{
				// Append puts each parent after its own children, so parents and children alike
				// are set checked.
				foreach (var filter in ItsSubframeSuperFilters.SelectMany(superFilter => superFilter.ItsSubframeFilters.Append(superFilter)))
				{
					filter.ItsFilterSelectedFlag = true;
				}
			});
		}

		/// <summary>
		/// Display names are the enum names, and the same colour and supertype are copied onto each
		/// child.
		/// </summary>
		private static SubframeSuperFilter SuperFilter(IEEE80211FrameSupertypeEnumeration superType, Color color, params IEEE80211FrameTypeEnumeration[] frameTypes)
		{
			return new SubframeSuperFilter
			{
				ItsFrameSuperType = superType,
				ItsDisplayName = superType.ToString(),
				ItsColor = color,
				ItsFilterSelectedFlag = true,
				ItsSubframeFilters = new ObservableCollection<SubframeFilter>(frameTypes.Select(frameType => new SubframeFilter
				{
					ItsFrameSuperType = superType,
					ItsFrameType = frameType,
					ItsDisplayName = frameType.ToString(),
					ItsColor = color,
					ItsFilterSelectedFlag = true
				}))
			};
		}

		/// <summary>
		/// Each parent follows its children; the frame types left checked pass.
		/// </summary>
		private void Apply()
		{
			foreach (var superFilter in ItsSubframeSuperFilters)
			{
				// The parent's flag comes from its children's flags through
				// PacketsFilterService.CombinedState, so any flag set on a parent directly is
				// overwritten here.
				superFilter.ItsFilterSelectedFlag = PacketsFilterService.CombinedState(superFilter.ItsSubframeFilters.Select(filter => filter.ItsFilterSelectedFlag));
			}
			// Only flags that are exactly true count; a null child flag leaves its frame type out.
			itsPacketsFilterService.ApplyFrameTypes(ItsSubframeSuperFilters.SelectMany(superFilter => superFilter.ItsSubframeFilters)
				.Where(filter => filter.ItsFilterSelectedFlag == true).Select(filter => filter.ItsFrameType));
		}
	}
}
