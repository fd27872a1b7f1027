using System.ComponentModel.Composition;

using Microsoft.Practices.Prism.Modularity;

using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;

namespace RalnoVan.PacketCapture
{
    [RalnoVanModuleAttribute(typeof(PacketCaptureModuleDefinition),
        Guid = "FD3BF382-2C39-4B7D-8ED5-75213C23BB3F"
    )]
    public partial class PacketCaptureModuleDefinition : IModule
    {
        readonly PacketCaptureUIComposer m_composer;

        /// <summary>
        /// This will be populated by MEF.
        /// </summary>
        [Import]
        LicenseActivationManager m_hostData;

        [Import]
        TraceTextFileLoggerHandler m_traceFileHandler;

        [ImportingConstructor]
        public PacketCaptureModuleDefinition(PacketCaptureUIComposer composer)
        {
            m_composer = composer;
        }

        public void Initialize()
        {
            m_composer.Compose();
        }
    }
}
