namespace Filters.Models
{
	/// <summary>
	/// An element shown as a tab of the filters in force.
	/// </summary>
	public interface ITabElement
	{
	}

	/// <summary>
	/// The tab element that heads the filter tabs.
	/// </summary>
	public interface IHeaderTabElement
	{
	}

	/// <summary>
	/// Holds the filter tabs, so that view models can add theirs.
	/// </summary>
	public interface IFilterTabHandler
	{
		void AddTab(ITabElement tab);

		void RemoveTab(ITabElement tab);
	}

	/// <summary>
	/// The kind of filter a FilterElement applies.
	/// </summary>
	public enum FilterElementType
	{
		Channel,
		MacAddress,
		SsidOrVendor,
		Rssi,
		DataRate,
		Subframe
	}
}

namespace Filters.Models.Enums
{
	/// <summary>
	/// Where a group type selection came from.
	/// </summary>
	public enum GroupTypeSelectionSourceType
	{
		User,
		Settings
	}
}

namespace Filters.Models
{
	/// <summary>
	/// A group of access points shown as one node.
	/// </summary>
	public class Node
	{
	}
}

namespace RalnoVan.Shared.CoreWiFi.Interfaces
{
	/// <summary>
	/// The node a selection view shows.
	/// </summary>
	public interface IBaseSelectionNode
	{
	}
}
