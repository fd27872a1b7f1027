/*
 * Keeps the ordered collection of filter tabs. It is exported both as itself and as
 * IFilterTabHandler, so other parts can add and remove tabs through the interface.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Events;
using Filters.Models;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.ViewModels
{
	[Export]
	[Export(typeof(IFilterTabHandler))]
	public class FilterTabsViewModel : NotificationObject, IFilterTabHandler
	{
		private ObservableCollection<ITabElement> itsFilterElements;

		public ObservableCollection<ITabElement> ItsFilterElements
		{
			get;
			set;
		}

		/// <summary>
		/// A new capture removes every tab.
		/// </summary>
		[ImportingConstructor]
		public FilterTabsViewModel(IEventAggregator eventAggregator)
		{
			ItsFilterElements = new ObservableCollection<ITabElement>();
			eventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args => ItsFilterElements.Clear());
		}

		public void AddTab(ITabElement tab)
		{
			// No duplicate check is made, so adding the same tab twice lists it twice.
			ItsFilterElements.Add(tab);
		}

		public void RemoveTab(ITabElement tab)
		{
			// Removes the first matching entry; a tab not in the collection is ignored.
			ItsFilterElements.Remove(tab);
		}
	}
}
