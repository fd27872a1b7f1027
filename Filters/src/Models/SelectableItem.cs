/*
 * Pairs a string value with a selected flag, both settable by any caller.
 */
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
	public class SelectableItem : NotificationObject
	{
		private bool itsSelectedState;

		private string itsValue;

		public bool ItsSelectedState
		{
			get;
			set;
		}

		public string ItsValue
		{
			get;
			set;
		}
	}
}
