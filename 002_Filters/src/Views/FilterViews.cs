using System.Windows.Controls;

namespace Filters.Views
{
	/// <summary>
	/// The channel, MAC address, SSID or vendor, RSSI and data rate filters; bound to
	/// PrimaryFiltersViewModel by FiltersView.
	/// </summary>
	public class PrimaryFiltersView : UserControl
	{
	}

	/// <summary>
	/// The frame type filter tree; bound to SubframeFilterViewModel by FiltersView.
	/// </summary>
	public class SubframeFilterView : UserControl
	{
	}

	/// <summary>
	/// The tabs of the filters in force; bound to FilterTabsViewModel by FiltersView.
	/// </summary>
	public class FilterTabsView : UserControl
	{
	}
}
