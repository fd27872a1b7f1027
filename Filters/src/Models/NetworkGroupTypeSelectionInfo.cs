/*
 * Pairs a group type with the kind of source that selected it; outside code can only read both
 * values.
 */
using Filters.Models.Enums;
using RalnoVan.WiFi.Enums;

namespace Filters.Models
{
	public class NetworkGroupTypeSelectionInfo
	{
		private GroupType itsGroupType;

		private GroupTypeSelectionSourceType itsSelectionSourceType;

		public GroupType ItsGroupType
		{
			get;
			private set;
		}

		public GroupTypeSelectionSourceType ItsSelectionSourceType
		{
			get;
			private set;
		}
	}
}
