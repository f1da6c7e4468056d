// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionBehaviorCollection (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The behaviours of one region, by key.
    /// </summary>
    public interface IRegionBehaviorCollection
    {
        /// <summary>
        /// Adds the behaviour under <paramref name="key"/> and attaches it to the region.
        /// </summary>
        void Add(string key, IRegionBehavior regionBehavior);
    }

    internal sealed class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion _region;
        private readonly Dictionary<string, IRegionBehavior> _behaviors = new Dictionary<string, IRegionBehavior>();

        public RegionBehaviorCollection(IRegion region)
        {
            _region = region;
        }

        public void Add(string key, IRegionBehavior regionBehavior)
        {
            _behaviors.Add(key, regionBehavior);
            regionBehavior.Region = _region;
            regionBehavior.Attach();
        }
    }
}
