// Stand-in for Prism 4's IActiveAware (Microsoft.Practices.Prism), which no registry serves.
using System;

namespace Microsoft.Practices.Prism
{
    /// <summary>
    /// A view or view model that knows whether it is the active one.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
