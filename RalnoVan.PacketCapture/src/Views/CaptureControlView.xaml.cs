/*
 * Code-behind for a user control that MEF builds with its view model injected, then sets that
 * model as the data context for the XAML bindings.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using RalnoVan.Infrastructure.Events;

namespace RalnoVan.PacketCapture.Views
{
    /// <summary>
    /// Interaction logic for CaptureControlView.xaml
    /// </summary>
    [Export(typeof(CaptureControlView))]
    public partial class CaptureControlView : UserControl
    {
        #region Variables (static, protected, and private)

        private bool _packetCaptureDisplayed;

        #endregion

        /// <summary>
        /// MEF calls this constructor and supplies the view model from its container.
        /// </summary>
        [ImportingConstructor]
        public CaptureControlView(ViewModels.CaptureControlViewModel viewModel)
        {
            InitializeComponent();
            // DataContext flows down by inheritance to the controls built from the XAML.
            DataContext = viewModel;
        }
    }
}
