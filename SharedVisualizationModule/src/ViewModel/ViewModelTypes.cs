using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using Microsoft.Practices.Prism.Commands;
using RalnoVan.Infrastructure.ViewModels;

namespace SharedVisualizationModule.ViewModel
{
    /// <summary>
    /// Backs the breadcrumb that shows the path to the selected arc.
    /// </summary>
    [Export]
    public class BreadcrumbViewModel : NotificationObject
    {
        private readonly TreepieViewModel itsTreepieViewModel;

        [ImportingConstructor]
        public BreadcrumbViewModel(TreepieViewModel treepieViewModel)
        {
            itsTreepieViewModel = treepieViewModel;
            ItsStepCommand = new DelegateCommand<object>(level => itsTreepieViewModel.GoBackTo((int)level));
            treepieViewModel.PropertyChanged += (sender, args) => RaisePropertyChanged(nameof(ItsSteps));
        }

        /// <summary>
        /// The pies' titles from the top pie down, each with its level.
        /// </summary>
        public List<KeyValuePair<int, string>> ItsSteps =>
            itsTreepieViewModel.ItsTreepies.Select((treepie, level) => new KeyValuePair<int, string>(level, treepie.ItsTitle)).ToList();

        /// <summary>
        /// Goes back to the pie of the level it is passed.
        /// </summary>
        public DelegateCommand<object> ItsStepCommand { get; private set; }
    }

    public enum AxisLabelPlacementEnumeration
    {
        Below,
        Above
    }

    public enum AxisTickMarkEnumeration
    {
        None,
        Inside,
        Outside
    }
}

namespace SharedVisualizationModule.Constants
{
    public static class DrawingConstants
    {
        /// <summary>
        /// The unit of signal strength.
        /// </summary>
        public const string UNIT_LABEL_RSSI = "dBm";
    }
}
