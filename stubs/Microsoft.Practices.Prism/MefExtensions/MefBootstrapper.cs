// Stands in for Prism 4's Microsoft.Practices.Prism.MefExtensions.MefBootstrapper (Prism 4 is not served by any registry
// here): this project's own replacement, holding only what the repo calls.
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using System.Windows.Controls;
using CommonServiceLocator;
using Microsoft.Practices.Prism.Events;
using Microsoft.Practices.Prism.Modularity;
using Microsoft.Practices.Prism.Regions;

namespace Microsoft.Practices.Prism.MefExtensions
{
    /// <summary>
    /// Starts a MEF-composed Prism application.
    /// </summary>
    public abstract class MefBootstrapper
    {
        /// <summary>The catalog the container is built on; filled in <see cref="ConfigureAggregateCatalog"/>.</summary>
        protected AggregateCatalog AggregateCatalog { get; private set; }

        protected CompositionContainer Container { get; private set; }

        protected DependencyObject Shell { get; private set; }

        /// <summary>
        /// Builds the catalog and the container (which also exports the <see cref="IEventAggregator"/>, the
        /// <see cref="IRegionManager"/> and the <see cref="RegionAdapterMappings"/>), points <see cref="ServiceLocator"/>
        /// at the container, maps region adapters, creates the shell, joins it to the region manager and creates its
        /// regions, initializes it, then initializes every exported <see cref="IModule"/>.
        /// </summary>
        public void Run()
        {
            AggregateCatalog = new AggregateCatalog();
            ConfigureAggregateCatalog();

            Container = new CompositionContainer(AggregateCatalog);
            var batch = new CompositionBatch();
            batch.AddExportedValue<IEventAggregator>(new EventAggregator());
            batch.AddExportedValue<IRegionManager>(new RegionManager());
            batch.AddExportedValue(new RegionAdapterMappings());
            Container.Compose(batch);

            var locator = new MefServiceLocatorAdapter(Container);
            ServiceLocator.SetLocatorProvider(() => locator);

            ConfigureRegionAdapterMappings();

            Shell = CreateShell();
            if (Shell != null)
            {
                RegionManager.SetRegionManager(Shell, Container.GetExportedValue<IRegionManager>());
                RegionManager.UpdateRegions();
                InitializeShell();
            }

            foreach (IModule module in Container.GetExportedValues<IModule>())
            {
                module.Initialize();
            }
        }

        protected virtual void ConfigureAggregateCatalog()
        {
        }

        /// <summary>
        /// Maps <see cref="ContentControl"/> to <see cref="ContentControlRegionAdapter"/>; overrides add their own.
        /// </summary>
        protected virtual RegionAdapterMappings ConfigureRegionAdapterMappings()
        {
            var mappings = Container.GetExportedValue<RegionAdapterMappings>();
            mappings.RegisterMapping(typeof(ContentControl), new ContentControlRegionAdapter());
            return mappings;
        }

        protected abstract DependencyObject CreateShell();

        protected virtual void InitializeShell()
        {
        }
    }
}
