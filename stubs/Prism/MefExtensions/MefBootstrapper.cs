// Stand-in for Prism 4's MEF bootstrapper (Microsoft.Practices.Prism.MefExtensions), which no
// registry serves: the members this program calls.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Builds the container over the catalog the program configures, with the region manager in
    /// it, then creates the shell and initializes the modules.
    /// </summary>
    public abstract class MefBootstrapper
    {
        protected AggregateCatalog AggregateCatalog { get; private set; }

        protected CompositionContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        public void Run()
        {
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();
            Container = new CompositionContainer(AggregateCatalog);
            var regionManager = new RegionManager();
            RegionHost.ItsRegionManager = regionManager;
            Container.ComposeExportedValue<IRegionManager>(regionManager);
            ConfigureContainer();
            Shell = CreateShell();
            InitializeShell();
            InitializeModules();
        }

        protected abstract void ConfigureAggregateCatalog();

        protected virtual void ConfigureContainer()
        {
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }

        protected abstract void InitializeModules();
    }
}
