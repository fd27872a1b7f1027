using System.Windows.Controls;

namespace Filters.Views
{
	/// <summary>
	/// The channel, MAC address, SSID or vendor, RSSI and data rate filters; bound to
	/// PrimaryFiltersViewModel by FiltersView.
	/// </summary>
	public partial class PrimaryFiltersView : UserControl
	{
		public PrimaryFiltersView()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// The frame type filter tree; bound to SubframeFilterViewModel by FiltersView.
	/// </summary>
	public partial class SubframeFilterView : UserControl
	{
		public SubframeFilterView()
		{
			InitializeComponent();
		}
	}

	/// <summary>
	/// The tabs of the filters in force; bound to FilterTabsViewModel by FiltersView.
	/// </summary>
	public partial class FilterTabsView : UserControl
	{
		public FilterTabsView()
		{
			InitializeComponent();
		}
	}
}
