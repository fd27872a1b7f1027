/*
 * Declares the licence activation part that MEF exports under its concrete type. It holds fixed
 * product identifiers, six services that MEF imports into fields, and the current licence state.
 * The imported fields are set only after construction, so code that uses them must not run in a
 * constructor.
 */
using RalnoVan.Infrastructure.Enums;
using RalnoVan.Infrastructure.Events;
using RalnoVan.Infrastructure.Interfaces;
using RalnoVan.License.Windows.Services;
using RalnoVan.LicenseModule.Interfaces;
using RalnoVan.LicenseModule.Models;
using RalnoVan.PacketCapture.Properties;
using Microsoft.Practices.Prism.Regions;
using System.ComponentModel.Composition;

[Export(typeof(LicenseActivationManager))]
class LicenseActivationManager
{
    private const string PROP_NAME = "Eye P.A.";
    private const string DATA_FILE_NAME = "TurboActivateEyePA.dat";
    private const string VERSION_GUID = "YOUR_TURBOACTIVATE_VERSION_GUID";

    private const int PROP_ID = 1042;

    /// <summary>
    /// MEF assigns these after the constructor returns, so they are still null while the
    /// constructor runs.
    /// </summary>
    [Import] internal IAppInfoBase AppInfo;
    [Import] internal IEventAggregator EventAggregator;
    [Import] internal IWindowsLicenseRegistrationHandler WindowsLicenseRegistrationHandler;
    [Import] internal ILicenseReactivator LicenseReactivator;
    [Import] internal IEnterpriseRegistrationHandler EnterpriseRegistrationHandler;
    [Import] internal ILicenseRefresher LicenseRefresher;

    /// <summary>
    /// Starts null and stays so until something assigns it.
    /// </summary>
    private ApplicationRegistrationInfo _applicationWideLicenseInfo;
    private License _unlockedLicense;
    private bool _licenseDataUpdatingFlag = false;
    private bool _processingActivationsFlag = false;
}
