using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Linq;
using Filters.Interfaces;
using Filters.Models;
using Infrastructure.Services;
using PacketData.Model.Enum;
using PacketModel;
using PacketModel.Interfaces;
using ParserLibInterface;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.WiFi;

namespace Filters.Services
{
	/// <summary>
	/// Holds the filters in force and gives the packets of the capture that pass them all.
	/// </summary>
	[Export(typeof(IPacketsFilterService))]
	public class PacketsFilterService : IPacketsFilterService
	{
		/// <summary>
		/// Groups frame subtypes under the entries of the frame type tree; for example,
		/// Deauthentication counts as Authentication and QosNull counts as NullData. A subtype
		/// missing from this table is never hidden by the frame type selection.
		/// </summary>
		private static readonly Dictionary<FrameSubType, IEEE80211FrameTypeEnumeration> itsTreeFrameTypes = new Dictionary<FrameSubType, IEEE80211FrameTypeEnumeration>
		{
			{ FrameSubType.Beacon, IEEE80211FrameTypeEnumeration.Beacon },
			{ FrameSubType.ProbeRequest, IEEE80211FrameTypeEnumeration.ProbeRequest },
			{ FrameSubType.ProbeResponse, IEEE80211FrameTypeEnumeration.ProbeResponse },
			{ FrameSubType.Authentication, IEEE80211FrameTypeEnumeration.Authentication },
			{ FrameSubType.Deauthentication, IEEE80211FrameTypeEnumeration.Authentication },
			{ FrameSubType.AssociationRequest, IEEE80211FrameTypeEnumeration.Association },
			{ FrameSubType.AssociationResponse, IEEE80211FrameTypeEnumeration.Association },
			{ FrameSubType.ReassociationRequest, IEEE80211FrameTypeEnumeration.Association },
			{ FrameSubType.ReassociationResponse, IEEE80211FrameTypeEnumeration.Association },
			{ FrameSubType.Disassociation, IEEE80211FrameTypeEnumeration.Association },
			{ FrameSubType.Action, IEEE80211FrameTypeEnumeration.Action },
			{ FrameSubType.ActionNoAck, IEEE80211FrameTypeEnumeration.Action },
			{ FrameSubType.Rts, IEEE80211FrameTypeEnumeration.Rts },
			{ FrameSubType.Cts, IEEE80211FrameTypeEnumeration.Cts },
			{ FrameSubType.Ack, IEEE80211FrameTypeEnumeration.Ack },
			{ FrameSubType.BlockAck, IEEE80211FrameTypeEnumeration.BlockAck },
			{ FrameSubType.BlockAckRequest, IEEE80211FrameTypeEnumeration.BlockAck },
			{ FrameSubType.Data, IEEE80211FrameTypeEnumeration.Data },
			{ FrameSubType.QosData, IEEE80211FrameTypeEnumeration.QosData },
			{ FrameSubType.NullData, IEEE80211FrameTypeEnumeration.NullData },
			{ FrameSubType.QosNull, IEEE80211FrameTypeEnumeration.NullData }
		};

		private readonly IEventAggregator itsEventAggregator;

		private readonly IPacketCollectionContainer itsContainer;

		private readonly WiFiAccessPointContainer itsAccessPoints;

		/// <summary>
		/// Keyed by the caller's filter object, so applying again with the same object replaces its
		/// predicate instead of adding a second one.
		/// </summary>
		private readonly Dictionary<object, Func<IPacketDescriptor, bool>> itsFilters = new Dictionary<object, Func<IPacketDescriptor, bool>>();

		/// <summary>
		/// Null means no frame type selection, and every packet passes this check.
		/// </summary>
		private HashSet<IEEE80211FrameTypeEnumeration> itsFrameTypes;

		private bool itsShowInvalidPacketsFlag;

		private long itsStartUs = long.MinValue;

		private long itsEndUs = long.MaxValue;

		[ImportingConstructor]
		public PacketsFilterService(IEventAggregator eventAggregator, IPacketCollectionContainer container, WiFiAccessPointContainer accessPoints)
		{
			itsEventAggregator = eventAggregator;
			itsContainer = container;
			itsAccessPoints = accessPoints;
			ItsFilteredPackets = new List<IPacketDescriptor>();
			// Clearing the data drops every filter, the frame type selection and the time range.
			// ItsShowInvalidPacketsFlag is kept.
			itsEventAggregator.GetEvent<ClearAllDataEvent>().Subscribe(args =>
			{
				itsFilters.Clear();
				itsFrameTypes = null;
				itsStartUs = long.MinValue;
				itsEndUs = long.MaxValue;
				Apply();
			});
			itsEventAggregator.GetEvent<PacketsUpdatedEvent>().Subscribe(args => Apply());
		}

		public IReadOnlyList<IPacketDescriptor> ItsFilteredPackets { get; private set; }

		public bool ItsShowInvalidPacketsFlag
		{
			get { return itsShowInvalidPacketsFlag; }
			set
			{
				itsShowInvalidPacketsFlag = value;
				Apply();
			}
		}

		public bool ApplyFilter(object filter, FilterElementType type, bool inclusive, string query)
		{
			var matches = Matcher(type, query);
			// An unreadable query leaves the filters as they were and does not refilter.
			if (matches == null)
			{
				return false;
			}
			// An inclusive filter keeps the matching packets; an exclusive one keeps the rest.
			itsFilters[filter] = packet => matches(packet) == inclusive;
			Apply();
			return true;
		}

		public void RemoveFilter(object filter)
		{
			itsFilters.Remove(filter);
			Apply();
		}

		public void ApplyFrameTypes(IEnumerable<IEEE80211FrameTypeEnumeration> frameTypes)
		{
			// An empty selection hides every subtype the tree table maps. Unmapped subtypes still
			// pass.
			itsFrameTypes = new HashSet<IEEE80211FrameTypeEnumeration>(frameTypes);
			Apply();
		}

		/// <summary>
		/// Both bounds are inclusive. A start above the end leaves no packet.
		/// </summary>
		public void ApplyTimeRange(long startUs, long endUs)
		{
			itsStartUs = startUs;
			itsEndUs = endUs;
			Apply();
		}

		/// <summary>
		/// A parent of the frame type tree is checked when all its children are, unchecked when
		/// none is, and neither otherwise.
		/// </summary>
		public static bool? CombinedState(IEnumerable<bool?> childStates)
		{
			// For example, {true, true} gives true and {true, false} gives null. An empty input
			// also gives null.
			var states = childStates.Distinct().ToList();
			return states.Count == 1 ? states[0] : null;
		}

		private void Apply()
		{
			// Rebuilds the whole list on every change into a new list, so a list a reader already
			// holds is not altered.
			ItsFilteredPackets = itsContainer.ItsPackets.Where(Passes).ToList();
			itsEventAggregator.GetEvent<FiltersChangedEvent>().Publish(EventArgs.Empty);
		}

		private bool Passes(IPacketDescriptor packet)
		{
			IEEE80211FrameTypeEnumeration frameType;
			// The cheap checks come first. The user filters run only for packets that pass
			// validity, time and frame type.
			return (packet.ItsValidFlag || itsShowInvalidPacketsFlag)
				&& packet.ItsTimestampInUs >= itsStartUs && packet.ItsTimestampInUs <= itsEndUs
				&& (itsFrameTypes == null || !itsTreeFrameTypes.TryGetValue(packet.ItsFrameSubType, out frameType) || itsFrameTypes.Contains(frameType))
				&& itsFilters.Values.All(passes => passes(packet));
		}

		/// <summary>
		/// Whether a packet matches the query of a filter of the type; null when the query cannot
		/// be read.
		/// </summary>
		private Func<IPacketDescriptor, bool> Matcher(FilterElementType type, string query)
		{
			int number;
			float rate;
			long address;
			switch (type)
			{
				case FilterElementType.Channel:
					// Takes a list separated by commas or spaces, such as "1, 6 11". An entry that
					// is not an integer, or is -1, rejects the whole query. An empty query matches
					// no packet.
					var channels = query.Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(channel => int.TryParse(channel, out number) ? number : -1).ToList();
					return channels.Contains(-1) ? null : (Func<IPacketDescriptor, bool>)(packet => channels.Contains((int)packet.ItsChannel));
				case FilterElementType.MacAddress:
					return MacAddress.TryParse(query, out address)
						? packet => packet.ItsReceiverAddress == address || packet.ItsTransmitterAddress == address
							|| packet.ItsThirdAddress == address || packet.ItsFourthAddress == address
						: (Func<IPacketDescriptor, bool>)null;
				case FilterElementType.SsidOrVendor:
					// The set of BSSIDs is fixed when the filter is applied, so access points
					// found later do not join it. Matching is a case-insensitive substring, and an
					// access point without an SSID never matches.
					var bssids = new HashSet<long>(itsAccessPoints.ItsAccessPoints
						.Where(accessPoint => accessPoint.ItsSsid != null && accessPoint.ItsSsid.IndexOf(query, StringComparison.OrdinalIgnoreCase) >= 0)
						.Select(accessPoint => accessPoint.ItsBssid.ItsValue));
					return packet => bssids.Contains(packet.ItsBssid);
				case FilterElementType.Rssi:
					// Keeps packets at or above the given RSSI.
					return int.TryParse(query, out number) ? packet => packet.ItsRssi >= number : (Func<IPacketDescriptor, bool>)null;
				case FilterElementType.DataRate:
					// Parsed with the invariant culture, so the decimal separator is always '.'.
					// The packet's rate must equal it exactly, e.g. 5.5.
					return float.TryParse(query, NumberStyles.Float, CultureInfo.InvariantCulture, out rate)
						? packet => packet.ItsDataRateMbps == rate
						: (Func<IPacketDescriptor, bool>)null;
				default:
					return null;
			}
		}
	}

	/// <summary>
	/// Accepts six hex pairs, e.g. 00:11:22:AA:BB:CC.
	/// </summary>
	public class MacAddressValidator : IValidator
	{
		public bool IsValid(string text)
		{
			long address;
			return MacAddress.TryParse(text, out address);
		}
	}
}
