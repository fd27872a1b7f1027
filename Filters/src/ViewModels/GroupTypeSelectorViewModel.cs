/*
 * Connects the group type picker to SelectedGroupTypeSynchronizer and starts from the
 * synchronizer's stored type. Every change goes through one DelegateCommand, whether it comes from
 * setting ItsSelectedGroupType or from running the command directly. That command records the
 * value locally and forwards it to the synchronizer.
 */
using System.ComponentModel.Composition;
using Filters.Services;
using RalnoVan.Infrastructure.Events;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.Commands;

namespace Filters.ViewModels
{
	[Export]
	public class GroupTypeSelectorViewModel
	{
		private readonly IEventAggregator itsEventAggregator;

		private GroupType itsSelectedGroupType;

		private readonly SelectedGroupTypeSynchronizer itsSelectedGroupTypeSynchronizer;

		private DelegateCommand<object> itsGroupTypeSelectedCommand;

		public DelegateCommand<object> ItsGroupTypeSelectedCommand
		{
			get;
			private set;
		}

		/// <summary>
		/// The group type shown as chosen; choosing one runs ItsGroupTypeSelectedCommand.
		/// </summary>
		public GroupType ItsSelectedGroupType
		{
			get { return itsSelectedGroupType; }
			set { ItsGroupTypeSelectedCommand.Execute(value); }
		}

		[ImportingConstructor]
		public GroupTypeSelectorViewModel(IEventAggregator eventAggregator, SelectedGroupTypeSynchronizer selectedGroupTypeSynchronizer)
		{
			itsEventAggregator = eventAggregator;
			itsSelectedGroupTypeSynchronizer = selectedGroupTypeSynchronizer;
			itsSelectedGroupType = selectedGroupTypeSynchronizer.ItsSelectedGroupType;
			ItsGroupTypeSelectedCommand = new DelegateCommand<object>(groupType =>
			{
				// The object argument is unboxed to GroupType; a value of any other type throws
				// InvalidCastException.
				itsSelectedGroupType = (GroupType)groupType;
				// The local field is set first, so a read during the synchronizer's publish
				// already sees the new type.
				itsSelectedGroupTypeSynchronizer.SelectGroupType(itsSelectedGroupType);
			});
		}
	}
}
