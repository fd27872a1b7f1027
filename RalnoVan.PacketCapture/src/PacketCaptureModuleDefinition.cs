/*
 * Declares a Prism module, tagged with a fixed module GUID, that MEF builds through its importing
 * constructor. Initialize composes the UI and then starts USB detection. MEF injects the license
 * manager and the trace-file logger handler into fields. The assembly also exposes its internals
 * to RalnoVan.Tests.
 */
using System.ComponentModel.Composition;

using Microsoft.Practices.Prism.Modularity;

using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.Infrastructure.Windows.Services;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("RalnoVan.Tests")]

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

        readonly Services.UsbDetectionServiceInitializer m_usbDetection;

        /// <summary>
        /// MEF supplies both constructor arguments; the [Import] fields are filled only after
        /// construction, so they are not yet set here.
        /// </summary>
        [ImportingConstructor]
        public PacketCaptureModuleDefinition(PacketCaptureUIComposer composer, Services.UsbDetectionServiceInitializer usbDetection)
        {
            m_composer = composer;
            m_usbDetection = usbDetection;
        }

        /// <summary>
        /// Prism calls this after construction; it composes the UI before USB detection is
        /// initialized.
        /// </summary>
        public void Initialize()
        {
            m_composer.Compose();
            m_usbDetection.Initialize();
        }
    }
}
