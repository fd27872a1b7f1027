/*
 * Hosts the filter panel and, once MEF has supplied its four view models, makes each one the
 * DataContext of its matching child view.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using Filters.ViewModels;

namespace Filters.Views
{
	[Export]
	public partial class FiltersView : UserControl, IPartImportsSatisfiedNotification
	{
		/// <summary>
		/// Each child view model is imported by MEF; the private setters keep them out of reach of
		/// other classes.
		/// </summary>
		[Import]
		private FilterTabsViewModel FilterTabsViewModel
		{
			get;
			set;
		}

		[Import]
		private PrimaryFiltersViewModel PrimaryFiltersViewModel
		{
			get;
			set;
		}

		[Import]
		private SubframeFilterViewModel SubframeFilterViewModel
		{
			get;
			set;
		}

		[Import]
		private GroupTypeSelectorViewModel GroupTypeSelectorViewModel
		{
			get;
			set;
		}

		public FiltersView()
		{
			InitializeComponent();
		}

		/// <summary>
		/// MEF calls this after every import is set, which the constructor cannot rely on, so the
		/// DataContexts are assigned here.
		/// </summary>
		public void OnImportsSatisfied()
		{
			groupTypeSelectorView.DataContext = GroupTypeSelectorViewModel;
			filterControlsView.DataContext = PrimaryFiltersViewModel;
			// The check box shares the primary view model because ItsShowInvalidPacketsFlag lives
			// there.
			showInvalidCheckBox.DataContext = PrimaryFiltersViewModel;
			subframeFilterView.DataContext = SubframeFilterViewModel;
			filterTabsView.DataContext = FilterTabsViewModel;
		}
	}
}
