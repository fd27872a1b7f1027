/*
 * Wraps a selected packet group for display. It copies the group's type and access point and
 * exposes a command that hands that access point to an action supplied by the caller. The command
 * can run only when the group has an access point and is not itself a BSSID group.
 */
using System.Windows.Input;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Shared.CoreWiFi;
using RalnoVan.WiFi.Enums;
using Microsoft.Practices.Prism.Commands;
using Microsoft.Practices.Prism.ViewModel;
using Filters.Services;

namespace SharedVisualizationModule.ViewModel
{
    public class SelectedNodeViewModel : NotificationObject
    {
        public WiFiAccessPoint ItsAccessPoint { get; set; }
        public ICommand ItsSelectApCommand { get; set; }
        public bool ItsSelectionEnabledFlag { get; set; }
        public GroupType ItsSelectedGroupType { get; set; }
        private readonly SelectedGroupTypeSynchronizer _selectedGroupTypeSynchronizer;
        private WiFiAccessPoint _itsAccessPoint;
        private readonly IEventAggregator _itsEventAggregator;
        private ICommand _itsSelectApCommand;
        private bool _itsSelectionEnabledFlag;
        private GroupType _itsSelectedGroupType;

        /// <summary>
        /// The picked group; selectAccessPoint selects its access point.
        /// </summary>
        public SelectedNodeViewModel(PacketModel.Services.PacketGroup group, System.Action<WiFiAccessPoint> selectAccessPoint)
        {
            ItsGroup = group;
            ItsSelectedGroupType = group.ItsGroupType;
            ItsAccessPoint = group.ItsAccessPoint;
            // Example: a client group with an access point enables selection, while a BSSID group
            // never does, even when it has an access point.
            ItsSelectionEnabledFlag = group.ItsAccessPoint != null && group.ItsGroupType != GroupType.Bssid;
            // ItsAccessPoint is read when the command runs, not when it is built.
            ItsSelectApCommand = new DelegateCommand(() => selectAccessPoint(ItsAccessPoint), () => ItsSelectionEnabledFlag);
        }

        public PacketModel.Services.PacketGroup ItsGroup { get; private set; }
    }
}
