using System.Collections.ObjectModel;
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
	}
}
