using System.Collections.Generic;
using Filters.Models;
using Infrastructure.Services;
using ParserLibInterface;

namespace Filters.Interfaces
{
	/// <summary>
	/// Applies the filters in force to the packets of the capture.
	/// </summary>
	public interface IPacketsFilterService
	{
		/// <summary>
		/// The packets of the capture that pass every filter in force; FiltersChangedEvent tells
		/// when they change, a new capture included.
		/// </summary>
		IReadOnlyList<IPacketDescriptor> ItsFilteredPackets { get; }

		bool ItsShowInvalidPacketsFlag { get; set; }

		/// <summary>
		/// Puts the filter in force under its key; false, and no filter, when the query cannot be
		/// read for its type.
		/// </summary>
		bool ApplyFilter(object filter, FilterElementType type, bool inclusive, string query);

		void RemoveFilter(object filter);

		/// <summary>
		/// Only packets of these frame types pass, and those of types the tree does not hold.
		/// </summary>
		void ApplyFrameTypes(IEnumerable<IEEE80211FrameTypeEnumeration> frameTypes);

		/// <summary>
		/// Only packets captured from startUs to endUs pass; long.MinValue and long.MaxValue bring
		/// back the whole capture.
		/// </summary>
		void ApplyTimeRange(long startUs, long endUs);
	}
}
