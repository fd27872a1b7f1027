/*
 * A modal prompt that CaptureFileSaver shows before a capture is lost. OnAnswer stores the clicked
 * button's answer and closes the window.
 */
using System.Windows;
using RalnoVan.Infrastructure.Enums;
using System.Windows.Controls;

namespace RalnoVan.PacketCapture.Views
{
    public partial class SaveCapturePromptDialog : Window
    {
        public UserConfirmationResult ItsSavePromptResultEnum { get; private set; }
        private bool _contentLoadedFlag;
        private UserConfirmationResult _savePromptResultEnum;

        public SaveCapturePromptDialog()
        {
            InitializeComponent();
        }

        private void OnAnswer(object sender, RoutedEventArgs e)
        {
            // The sender must be a Button whose Tag holds a UserConfirmationResult, or the cast
            // throws. If the window closes any other way, the property keeps its default.
            ItsSavePromptResultEnum = (UserConfirmationResult)((Button)sender).Tag;
            Close();
        }
    }
}
