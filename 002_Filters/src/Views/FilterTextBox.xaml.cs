using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.Infrastructure.Windows.UI;

namespace Filters.Views
{
	public partial class FilterTextBox : UserControl, ICommandSource
	{
		/// <summary>
		/// Backing dependency properties that make these members bindable and stylable from XAML.
		/// </summary>
		public static readonly DependencyProperty CommandParameterProperty;

		public static readonly DependencyProperty CommandProperty;

		public static readonly DependencyProperty CommandTargetProperty;

		public static readonly DependencyProperty DropDownListProperty;

		public static readonly DependencyProperty FirstOptionTextProperty;

		/// <summary>
		/// Not readonly, so it can be reassigned after registration.
		/// </summary>
		public static DependencyProperty LabelTextProperty;

		public static readonly DependencyProperty SecondOptionTextProperty;

		public static readonly DependencyProperty ShowBoxOnlyProperty;

		public static readonly DependencyProperty ValidatorProperty;

		/// <summary>
		/// Part of ICommandSource, so the control raises Command with CommandParameter against
		/// CommandTarget.
		/// </summary>
		public ICommand Command
		{
			get;
			set;
		}

		public object CommandParameter
		{
			get;
			set;
		}

		public IInputElement CommandTarget
		{
			get;
			set;
		}

		/// <summary>
		/// Entries offered as suggestions in the search box.
		/// </summary>
		public IEnumerable<string> DropDownList
		{
			get;
			set;
		}

		public string FirstOptionText
		{
			get;
			set;
		}

		public string LabelText
		{
			get;
			set;
		}

		public string SecondOptionText
		{
			get;
			set;
		}

		/// <summary>
		/// When true, the control shows only the search box.
		/// </summary>
		public bool ShowBoxOnly
		{
			get;
			set;
		}

		/// <summary>
		/// Text is checked against this validator before a filter is applied.
		/// </summary>
		public IValidator Validator
		{
			get;
			set;
		}
	}
}
