/*
 * Code-behind for the capture details view, exported through MEF. Once MEF sets the view model
 * import, it becomes the DataContext, so bindings resolve only after composition.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using RalnoVan.PacketCapture.ViewModels;

namespace RalnoVan.PacketCapture.Views
{
    [Export]
    public partial class CaptureDetailsView : UserControl, IPartImportsSatisfiedNotification
    {
        [Import] private CaptureDetailsViewModel ItsViewModel { set; get; }

        private bool _contentLoadedFlag;

        public CaptureDetailsView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// MEF calls this after every import of the part is set.
        /// </summary>
        public void OnImportsSatisfied()
        {
            DataContext = ItsViewModel;
        }
    }
}
