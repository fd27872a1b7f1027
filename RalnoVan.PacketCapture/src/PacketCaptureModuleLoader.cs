/*
 * Registers a module loader with MEF under the IModuleLoader contract so composition can discover
 * it; the class holds only a read-only list of strings.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using RalnoVan.Infrastructure.Windows.Bootup;
using RalnoVan.PacketCapture.Services;
using RalnoVan.PacketCapture.ViewModels;

namespace RalnoVan.PacketCapture
{
    /// <summary>
    /// Exporting under the interface type lets importers of IModuleLoader receive this class.
    /// </summary>
    [Export(typeof(IModuleLoader))]
    public class PacketCaptureModuleLoader : IModuleLoader
    {
        #region Variables (static, protected, and private)

        private readonly List<string> _security;

        #endregion

    }
}
