// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegion (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A named place in the UI holding views, some of them active (shown).
    /// </summary>
    public interface IRegion : INavigateAsync
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        /// <summary>The region manager the region is registered with (null until registered).</summary>
        IRegionManager RegionManager { get; set; }

        IRegionBehaviorCollection Behaviors { get; }

        void Add(object view);

        void Remove(object view);

        void Activate(object view);

        void Deactivate(object view);
    }
}
