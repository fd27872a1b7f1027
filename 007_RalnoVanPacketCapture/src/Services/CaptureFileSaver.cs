using System.ComponentModel.Composition;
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
    public class CaptureFileSaver : IApplicationCloseHandler, ICaptureFileSaver
    {
        private bool _temporaryFile;
        private readonly IEventAggregator _eventAggregator;
        private string _captureFilePath;
        private bool _handledFlag;

        private bool ItsTemporaryFileActiveFlag { get; set; }
    

        // Saving the capture file is the save prompt's job, which comes with its own issue.
        public bool CanContinueWithCaptureDestroyingOperation()
        {
            throw new System.NotImplementedException();
        }

        public bool CanApplicationClose()
        {
            return CanContinueWithCaptureDestroyingOperation();
        }

        public void ReleaseResponsibilityForSavingCurrentCaptureFile()
        {
            throw new System.NotImplementedException();
        }

        public void NotifyThatPacketCaptureWasStopped()
        {
            throw new System.NotImplementedException();
        }

        public void NotifyThatPacketCaptureWasStarted(string filename)
        {
            throw new System.NotImplementedException();
        }
    }
}
