using System.ComponentModel.Composition;
using Filters.ViewModels;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Enums;

namespace Filters.Services
{
	/// <summary>
	/// Exported to MEF, so the importing parts receive the instance the container supplies.
	/// </summary>
	[Export]
	public class SelectedGroupTypeSynchronizer
	{
		/// <summary>
		/// Settings key that persists the selected group type; renaming it loses previously saved
		/// selections.
		/// </summary>
		public const string SELECTED_GROUP_TYPE_SETTINGS_KEY = "_selectedGroupType";

		private readonly IEventAggregator itsEventAggregator;

		private readonly IAppSettingsAccessor itsAppSettingsAccessor;

		private readonly IWorkflowStatusProvider itsWorkflowStatusProvider;

		private readonly IUnilyticsLogger itsUnilyticsLogger;

		/// <summary>
		/// Kept separately from ItsSelectedGroupType so the last published value can be compared
		/// with the current one.
		/// </summary>
		private GroupType itsLastPublishedGroupType;

		public GroupType ItsSelectedGroupType
		{
			get;
			private set;
		}
	}
}
