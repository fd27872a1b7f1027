/*
 * Keeps the selected network group type. It restores the type from application settings on
 * construction and writes it back under SELECTED_GROUP_TYPE_SETTINGS_KEY on each selection.
 * itsLastPublishedGroupType records the last value announced, so GroupTypeChangedEvent goes out
 * through the event aggregator only when a selection actually changes the type.
 * GroupTypeSelectorViewModel reads the starting value and forwards choices to SelectGroupType.
 */
using System;
using System.ComponentModel.Composition;
using Filters.ViewModels;
using Infrastructure.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.UnilyticsLogger.Interfaces;
using RalnoVan.WiFi.Enums;

namespace Filters.Services
{
	[Export]
	public class SelectedGroupTypeSynchronizer
	{
		public const string SELECTED_GROUP_TYPE_SETTINGS_KEY = "_selectedGroupType";

		private readonly IEventAggregator itsEventAggregator;

		private readonly IAppSettingsAccessor itsAppSettingsAccessor;

		private readonly IWorkflowStatusProvider itsWorkflowStatusProvider;

		private readonly IUnilyticsLogger itsUnilyticsLogger;

		private GroupType itsLastPublishedGroupType;

		public GroupType ItsSelectedGroupType
		{
			get;
			private set;
		}

		/// <summary>
		/// Starts at the group type saved by the last run.
		/// </summary>
		[ImportingConstructor]
		public SelectedGroupTypeSynchronizer(IEventAggregator eventAggregator, IAppSettingsAccessor appSettingsAccessor,
			IWorkflowStatusProvider workflowStatusProvider, IUnilyticsLogger unilyticsLogger)
		{
			itsEventAggregator = eventAggregator;
			itsAppSettingsAccessor = appSettingsAccessor;
			itsWorkflowStatusProvider = workflowStatusProvider;
			itsUnilyticsLogger = unilyticsLogger;
			GroupType saved;
			// A missing or unparsable saved value makes TryParse return false, so the type falls
			// back to Bssid.
			ItsSelectedGroupType = Enum.TryParse((string)itsAppSettingsAccessor.GetSetting(SELECTED_GROUP_TYPE_SETTINGS_KEY), out saved) ? saved : GroupType.Bssid;
			// Seeding this with the restored value means re-selecting that same type first
			// publishes nothing.
			itsLastPublishedGroupType = ItsSelectedGroupType;
		}

		/// <summary>
		/// Keeps and saves the group type, and publishes it when it differs from the last one
		/// published.
		/// </summary>
		public void SelectGroupType(GroupType groupType)
		{
			ItsSelectedGroupType = groupType;
			// Saved on every call, even when the value has not changed.
			itsAppSettingsAccessor.SetSetting(SELECTED_GROUP_TYPE_SETTINGS_KEY, groupType.ToString());
			// Compared with the last published value, since ItsSelectedGroupType was already
			// overwritten above.
			if (groupType != itsLastPublishedGroupType)
			{
				itsLastPublishedGroupType = groupType;
				itsEventAggregator.GetEvent<GroupTypeChangedEvent>().Publish(groupType);
			}
		}
	}
}
