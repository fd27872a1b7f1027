/*
 * A user control that takes filter text, lets the user pick between two options whose labels
 * default to Include and Exclude, and offers suggestions from DropDownList. It implements
 * ICommandSource through dependency properties registered in the static constructor, each with a
 * thin CLR wrapper. Pressing Enter checks the text against the optional Validator. If the text is
 * accepted, it executes Command with a tuple of the text and the first option's state, then
 * empties the box. Picking a suggestion copies it into the text box without running the command.
 */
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
		public static readonly DependencyProperty CommandParameterProperty;

		public static readonly DependencyProperty CommandProperty;

		public static readonly DependencyProperty CommandTargetProperty;

		public static readonly DependencyProperty DropDownListProperty;

		public static readonly DependencyProperty FirstOptionTextProperty;

		public static DependencyProperty LabelTextProperty;

		public static readonly DependencyProperty SecondOptionTextProperty;

		public static readonly DependencyProperty ShowBoxOnlyProperty;

		public static readonly DependencyProperty ValidatorProperty;

		/// <summary>
		/// Runs once for the type, before any instance exists. Each registered name must match its
		/// CLR wrapper for XAML bindings to resolve it.
		/// </summary>
		static FilterTextBox()
		{
			CommandParameterProperty = DependencyProperty.Register("CommandParameter", typeof(object), typeof(FilterTextBox));
			CommandProperty = DependencyProperty.Register("Command", typeof(ICommand), typeof(FilterTextBox));
			CommandTargetProperty = DependencyProperty.Register("CommandTarget", typeof(IInputElement), typeof(FilterTextBox));
			DropDownListProperty = DependencyProperty.Register("DropDownList", typeof(IEnumerable<string>), typeof(FilterTextBox));
			// The option labels get defaults through PropertyMetadata. The other properties start
			// as null, or as false for ShowBoxOnly.
			FirstOptionTextProperty = DependencyProperty.Register("FirstOptionText", typeof(string), typeof(FilterTextBox), new PropertyMetadata("Include"));
			LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(FilterTextBox));
			SecondOptionTextProperty = DependencyProperty.Register("SecondOptionText", typeof(string), typeof(FilterTextBox), new PropertyMetadata("Exclude"));
			ShowBoxOnlyProperty = DependencyProperty.Register("ShowBoxOnly", typeof(bool), typeof(FilterTextBox));
			ValidatorProperty = DependencyProperty.Register("Validator", typeof(IValidator), typeof(FilterTextBox));
		}

		public FilterTextBox()
		{
			InitializeComponent();
		}

		public ICommand Command
		{
			// WPF bindings and styles call GetValue and SetValue directly, so extra logic in these
			// wrappers would be skipped.
			get { return (ICommand)GetValue(CommandProperty); }
			set { SetValue(CommandProperty, value); }
		}

		public object CommandParameter
		{
			get { return GetValue(CommandParameterProperty); }
			set { SetValue(CommandParameterProperty, value); }
		}

		public IInputElement CommandTarget
		{
			get { return (IInputElement)GetValue(CommandTargetProperty); }
			set { SetValue(CommandTargetProperty, value); }
		}

		public IEnumerable<string> DropDownList
		{
			get { return (IEnumerable<string>)GetValue(DropDownListProperty); }
			set { SetValue(DropDownListProperty, value); }
		}

		public string FirstOptionText
		{
			get { return (string)GetValue(FirstOptionTextProperty); }
			set { SetValue(FirstOptionTextProperty, value); }
		}

		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		public string SecondOptionText
		{
			get { return (string)GetValue(SecondOptionTextProperty); }
			set { SetValue(SecondOptionTextProperty, value); }
		}

		public bool ShowBoxOnly
		{
			get { return (bool)GetValue(ShowBoxOnlyProperty); }
			set { SetValue(ShowBoxOnlyProperty, value); }
		}

		public IValidator Validator
		{
			get { return (IValidator)GetValue(ValidatorProperty); }
			set { SetValue(ValidatorProperty, value); }
		}

		/// <summary>
		/// Enter raises Command with the text and whether the first option (keep what matches) is
		/// chosen, once Validator accepts the text.
		/// </summary>
		private void OnSearchKeyDown(object sender, KeyEventArgs e)
		{
			var text = searchTextBox.Text;
			// Only Enter proceeds. With no Command nothing happens, and with no Validator any
			// text, empty included, is accepted. Rejected text stays in the box to be edited.
			if (e.Key != Key.Enter || Command == null || (Validator != null && !Validator.IsValid(text)))
			{
				return;
			}
			// IsChecked is a bool?, so == true turns both unchecked and null into false. Typing
			// abc with the first option checked sends ("abc", true).
			Command.Execute(System.Tuple.Create(text, additiveRadioBtn.IsChecked == true));
			// Cleared only after Execute returns, so if the command throws, the typed text stays.
			searchTextBox.Clear();
		}

		private void OnSuggestionChosen(object sender, SelectionChangedEventArgs e)
		{
			// Assumes the sender is a ComboBox with string items, matching DropDownList; a cleared
			// selection passes null.
			searchTextBox.Text = (string)((ComboBox)sender).SelectedItem;
		}
	}
}
