/*
 * Code-behind for the capture dashboard, which MEF exports and PacketCaptureUIComposer receives.
 * Its view model arrives as a property import after the constructor has loaded the XAML.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using RalnoVan.PacketCapture.ViewModels;

namespace RalnoVan.PacketCapture.Views
{
    [Export]
    public partial class CaptureDashboardView : UserControl
    {
        private CaptureDashboardViewModel _viewModel;

        [Import]
        private CaptureDashboardViewModel ItsViewModel { get; set; }

        private bool _contentLoadedFlag;

        public CaptureDashboardView()
        {
            InitializeComponent();
        }
    }
}
