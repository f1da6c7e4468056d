// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionCollection (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The regions of a region manager, by name.
    /// </summary>
    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);

        void Add(IRegion region);
    }

    internal sealed class RegionCollection : IRegionCollection
    {
        private readonly IRegionManager _regionManager;
        private readonly Dictionary<string, IRegion> _regions = new Dictionary<string, IRegion>();

        public RegionCollection(IRegionManager regionManager)
        {
            _regionManager = regionManager;
        }

        /// <summary>
        /// The region of that name; regions declared in XAML that can now reach their manager are created first.
        /// </summary>
        public IRegion this[string regionName]
        {
            get
            {
                RegionManager.UpdateRegions();
                IRegion region;
                if (!_regions.TryGetValue(regionName, out region))
                {
                    throw new KeyNotFoundException("Region " + regionName + " is not registered.");
                }
                return region;
            }
        }

        public bool ContainsRegionWithName(string regionName)
        {
            RegionManager.UpdateRegions();
            return _regions.ContainsKey(regionName);
        }

        public void Add(IRegion region)
        {
            if (region.Name == null)
            {
                throw new InvalidOperationException("A region needs a name to be registered.");
            }
            _regions.Add(region.Name, region);
            region.RegionManager = _regionManager;
        }
    }
}
