/*
 * Describes one frame-type filter entry: a colour, a display name, its ItsFrameSuperType and
 * ItsFrameType values, and a nullable selection flag.
 */
using System.Windows.Media;
using Infrastructure.Services;
using RalnoVan.Infrastructure.ViewModels;

namespace Filters.Models
{
	public class SubframeFilter : NotificationObject
	{
		private Color itsColor;

		private string itsDisplayName;

		private bool? itsFilterSelectedFlag;

		private IEEE80211FrameSupertypeEnumeration itsIEEE80211FrameSupertype;

		private IEEE80211FrameTypeEnumeration itsIEEE80211FrameType;

		public Color ItsColor
		{
			get;
			set;
		}

		public string ItsDisplayName
		{
			get;
			set;
		}

		public bool? ItsFilterSelectedFlag
		{
			get { return itsFilterSelectedFlag; }
			// The only property here that raises change notification. Being bool?, it can also
			// hold null besides true and false.
			set { SetPropertyAndNotify(nameof(ItsFilterSelectedFlag), ref itsFilterSelectedFlag, value); }
		}

		public IEEE80211FrameSupertypeEnumeration ItsFrameSuperType
		{
			get;
			set;
		}

		public IEEE80211FrameTypeEnumeration ItsFrameType
		{
			get;
			set;
		}
	}
}
