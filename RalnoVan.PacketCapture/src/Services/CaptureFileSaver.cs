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
        private string _savedFilePath;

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
                _savedFilePath = dialog.FileName;
            }
            _handledFlag = true;
            return true;
        }

        /// <summary>
        /// Closing stops no capture: a capture file that the user saves holds what is written by then.
        /// </summary>
        public bool CanApplicationClose()
        {
            if (!CanContinueWithCaptureDestroyingOperation())
            {
                return false;
            }
            SaveCaptureFile();
            return true;
        }

        /// <summary>
        /// Copies the capture file where the user chose, reading it as the handler may still write it.
        /// </summary>
        private void SaveCaptureFile()
        {
            if (_savedFilePath == null)
            {
                return;
            }
            using (var source = new FileStream(_captureFilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var target = File.Create(_savedFilePath))
            {
                source.CopyTo(target);
            }
            _eventAggregator.GetEvent<CaptureFileSavedEvent>().Publish(_savedFilePath);
            _savedFilePath = null;
        }

        public void ReleaseResponsibilityForSavingCurrentCaptureFile()
        {
            ItsTemporaryFileActiveFlag = false;
            _captureFilePath = null;
        }

        public void NotifyThatPacketCaptureWasStopped()
        {
            _temporaryFile = true;
            SaveCaptureFile();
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
