using System.Windows;
using RalnoVan.Infrastructure.Enums;
using System.Windows.Controls;

namespace RalnoVan.PacketCapture.Views
{
    public partial class SaveCapturePromptDialog : Window
    {
        /// <summary>
        /// Only the dialog itself can set this, so callers read the answer after it closes.
        /// </summary>
        public UserConfirmationResult ItsSavePromptResultEnum { get; private set; }
        private bool _contentLoadedFlag;
        private UserConfirmationResult _savePromptResultEnum;
    }
}
