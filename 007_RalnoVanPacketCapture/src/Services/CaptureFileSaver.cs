using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using Microsoft.Win32;
using RalnoVan.Infrastructure.Enums;
using RalnoVan.PacketCapture.Events;
using RalnoVan.PacketCapture.Views;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.PacketCapture.Interfaces;
using RalnoVan.PacketCapture.ViewModels;
using Microsoft.Practices.Prism.Regions;

namespace RalnoVan.PacketCapture.Services
{
    /// <summary>
    /// Exported under both the interface and the concrete type, so imports of either contract
    /// resolve to this class.
    /// </summary>
    [Export(typeof(ICaptureFileSaver))]
    [Export(typeof(CaptureFileSaver))]
    [Export(typeof(IApplicationCloseHandler))]
    public class CaptureFileSaver : IApplicationCloseHandler, ICaptureFileSaver
    {
        private bool _temporaryFile;
        private readonly IEventAggregator _eventAggregator;
        private string _captureFilePath;
        private bool _handledFlag;

        private bool ItsTemporaryFileActiveFlag { get; set; }
    

        [ImportingConstructor]
        public CaptureFileSaver(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
        }

        /// <summary>
        /// While the capture file is not saved, asks whether to save it: Yes saves it where the
        /// user chooses, No lets it go, Cancel (or no place chosen) keeps things as they are.
        /// </summary>
        public bool CanContinueWithCaptureDestroyingOperation()
        {
            if (!ItsTemporaryFileActiveFlag || _handledFlag)
            {
                return true;
            }
            var prompt = new SaveCapturePromptDialog { Owner = Application.Current.MainWindow };
            prompt.ShowDialog();
            if (prompt.ItsSavePromptResultEnum == UserConfirmationResult.Cancel)
            {
                return false;
            }
            if (prompt.ItsSavePromptResultEnum == UserConfirmationResult.Yes)
            {
                var dialog = new SaveFileDialog { FileName = Path.GetFileName(_captureFilePath), DefaultExt = ".pcap", Filter = "Capture files (*.pcap)|*.pcap" };
                if (dialog.ShowDialog() != true)
                {
                    return false;
                }
                File.Copy(_captureFilePath, dialog.FileName, true);
                _eventAggregator.GetEvent<CaptureFileSavedEvent>().Publish(dialog.FileName);
            }
            _handledFlag = true;
            return true;
        }

        public bool CanApplicationClose()
        {
            return CanContinueWithCaptureDestroyingOperation();
        }

        public void ReleaseResponsibilityForSavingCurrentCaptureFile()
        {
            ItsTemporaryFileActiveFlag = false;
            _captureFilePath = null;
        }

        public void NotifyThatPacketCaptureWasStopped()
        {
            _temporaryFile = true;
        }

        public void NotifyThatPacketCaptureWasStarted(string filename)
        {
            _captureFilePath = filename;
            _temporaryFile = false;
            _handledFlag = false;
            ItsTemporaryFileActiveFlag = true;
        }
    }
}
