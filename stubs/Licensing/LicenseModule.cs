// Stand-in for the licence module and the licence server behind it, which this program reaches
// through the interfaces below. It always refuses: it activates, refreshes and registers nothing,
// and hands out no licence.
using System.ComponentModel.Composition;

namespace RalnoVan.LicenseModule.Interfaces
{
    public interface ILicenseReactivator
    {
    }

    public interface IEnterpriseRegistrationHandler
    {
    }

    public interface ILicenseRefresher
    {
    }

    [Export(typeof(ILicenseReactivator))]
    [Export(typeof(IEnterpriseRegistrationHandler))]
    [Export(typeof(ILicenseRefresher))]
    [Export(typeof(License.Windows.Services.IWindowsLicenseRegistrationHandler))]
    public class RefusingLicenseServer : ILicenseReactivator, IEnterpriseRegistrationHandler, ILicenseRefresher,
        License.Windows.Services.IWindowsLicenseRegistrationHandler
    {
    }
}

namespace RalnoVan.LicenseModule.Models
{
    /// <summary>
    /// A licence the server granted; this stand-in grants none.
    /// </summary>
    public class License
    {
    }

    public class ApplicationRegistrationInfo
    {
    }
}

namespace RalnoVan.License.Windows.Services
{
    public interface IWindowsLicenseRegistrationHandler
    {
    }
}
