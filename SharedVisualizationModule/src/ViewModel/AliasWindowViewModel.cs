/*
 * View model for editing an access point's alias. MEF supplies the ApAliasService, and the finish
 * command writes ItsNewAlias for ItsBssid through that service.
 */
using System.ComponentModel.Composition;
using System.Windows.Input;
using RalnoVan.Infrastructure.ViewModels;
using RalnoVan.WiFi.Interfaces;
using PacketModel;

namespace SharedVisualizationModule.ViewModel
{
    [Export]
    public class AliasWindowViewModel : NotificationObject
    {
        private readonly ApAliasService _alias;
        private string _currentAlias;
        private IMacAddress _bssid;
        private string _newAlias;
        private ICommand _finishedAliasEditingCommand;
        private ICommand _editCompletedCommandHandler;

        public ICommand ItsFinishedAliasEditingCommand { get; set; }
        public string ItsCurrentAlias { get; set; }
        public IMacAddress ItsBssid { get; set; }
        public string ItsNewAlias { get; set; }
        public ICommand ItsEditCompletedCommandHandler { get; set; }

        [ImportingConstructor]
        public AliasWindowViewModel(ApAliasService alias)
        {
            _alias = alias;
            // The lambda reads ItsBssid and ItsNewAlias when the command runs, not at
            // construction, so both must be set first. A null ItsBssid makes execution throw.
            ItsFinishedAliasEditingCommand = new Microsoft.Practices.Prism.Commands.DelegateCommand(() => _alias.SetAlias(ItsBssid.ItsValue, ItsNewAlias));
        }
    }
}
