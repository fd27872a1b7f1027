/*
 * Code-behind for the group type selector control. MEF exports it and fills ItsViewModel through a
 * property import, which only this class can read.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Filters.ViewModels;

namespace Filters.Views
{
	[Export]
	public partial class GroupTypeSelectorView : UserControl
	{
		[Import]
		internal GroupTypeSelectorViewModel ItsViewModel
		{
			private get;
			set;
		}

		public GroupTypeSelectorView()
		{
			InitializeComponent();
		}
	}
}
