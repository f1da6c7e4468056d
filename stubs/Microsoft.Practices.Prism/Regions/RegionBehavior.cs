// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionBehavior and RegionBehavior (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Extra behaviour attached to a region.
    /// </summary>
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        public IRegion Region { get; set; }

        /// <summary>
        /// Attaches the behaviour to <see cref="Region"/>, which must be set first.
        /// </summary>
        public void Attach()
        {
            if (Region == null)
            {
                throw new System.InvalidOperationException("Region must be set before the behavior is attached.");
            }
            OnAttach();
        }

        protected abstract void OnAttach();
    }
}
