/*
 * A labelled user control whose button opens and closes a popup holding the drop-down.
 */
using System.Windows;
using System.Windows.Controls;
using Filters.Annotations;
using Filters.Models;
using Filters.ViewModels;

namespace Filters.Views
{
	public partial class FilterDropDown : UserControl
	{
		/// <summary>
		/// Not readonly, unlike the FilterTextBox properties, so it can be reassigned.
		/// </summary>
		public static DependencyProperty LabelTextProperty;

		public string LabelText
		{
			get { return (string)GetValue(LabelTextProperty); }
			set { SetValue(LabelTextProperty, value); }
		}

		static FilterDropDown()
		{
			// Registered without metadata, so LabelText is null until set.
			LabelTextProperty = DependencyProperty.Register("LabelText", typeof(string), typeof(FilterDropDown));
		}

		public FilterDropDown()
		{
			InitializeComponent();
		}

		private void OnDropDownClick(object sender, RoutedEventArgs e)
		{
			// Each click flips the popup, so a second click closes what the first opened.
			_dropDownFilterPopup.IsOpen = !_dropDownFilterPopup.IsOpen;
		}
	}
}
