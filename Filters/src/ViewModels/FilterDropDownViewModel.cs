/*
 * Holds the bindable state of a filter drop-down: a list of SelectableItem entries, an enabled
 * flag, and a command with its target. Only ItsDropDownList and ItsDropDownEnabled raise change
 * notifications, through SetPropertyAndNotify.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Input;
using Filters.Models;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.ViewModels
{
	public class FilterDropDownViewModel : NotificationObject
	{
		private ObservableCollection<SelectableItem> itsDropDownList;

		[Import]
		private IEventAggregator itsEventAggregator;

		private bool itsDropDownEnabled;

		private ICommand itsCommand;

		private IInputElement itsCommandTarget;

		public ICommand ItsCommand
		{
			get;
			set;
		}

		public bool ItsDropDownEnabled
		{
			get { return itsDropDownEnabled; }
			set { SetPropertyAndNotify(nameof(ItsDropDownEnabled), ref itsDropDownEnabled, value); }
		}

		public IInputElement ItsCommandTarget
		{
			get;
			set;
		}

		public ObservableCollection<SelectableItem> ItsDropDownList
		{
			get { return itsDropDownList; }
			// Notifies only when the whole collection is replaced; edits inside it raise the
			// collection's own change events.
			set { SetPropertyAndNotify(nameof(ItsDropDownList), ref itsDropDownList, value); }
		}
	}
}
