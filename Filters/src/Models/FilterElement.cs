/*
 * Keeps one filter tab's settable query, type, inclusive flag, key and tag, plus a removal command
 * fixed at construction.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
	public class FilterElement : NotificationObject, ITabElement
	{
		private bool flag;

		private string query;

		private FilterElementType ftype;

		private Key key;

		private ICommand remover;

		private object tag;

		/// <summary>
		/// remove takes the tab and its filter away.
		/// </summary>
		public FilterElement(System.Action<FilterElement> remove)
		{
			// The lambda captures this, so the callback receives the element that owns the
			// command.
			ItsRemoveCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => remove(this));
		}

		public FilterElementType ItsFilterElementType
		{
			get;
			set;
		}

		public bool ItsInclusiveFilterFlag
		{
			get;
			set;
		}

		public Key ItsKey
		{
			get;
			set;
		}

		public string ItsQueryString
		{
			get;
			set;
		}

		public ICommand ItsRemoveCommand
		{
			get;
			private set;
		}

		public object ItsTag
		{
			get;
			set;
		}
	}
}
