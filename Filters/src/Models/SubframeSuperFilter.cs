/*
 * Extends SubframeFilter with a collection of child SubframeFilter entries, so entries can nest
 * under a parent.
 */
using System.Collections.ObjectModel;

namespace Filters.Models
{
	public class SubframeSuperFilter : SubframeFilter
	{
		private bool isExpanded;

		private ObservableCollection<SubframeFilter> itsSubframeFilters;

		public ObservableCollection<SubframeFilter> ItsSubframeFilters
		{
			get;
			set;
		}
	}
}
