// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.RegionAdapterMappings (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;
using System.Collections.Generic;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Which adapter creates the region for which control type.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null)
            {
                throw new ArgumentNullException(nameof(controlType));
            }
            if (adapter == null)
            {
                throw new ArgumentNullException(nameof(adapter));
            }
            _mappings.Add(controlType, adapter);
        }

        /// <summary>
        /// The adapter registered for <paramref name="controlType"/> or, failing that, for its nearest base type.
        /// </summary>
        internal IRegionAdapter GetMapping(Type controlType)
        {
            for (Type type = controlType; type != null; type = type.BaseType)
            {
                IRegionAdapter adapter;
                if (_mappings.TryGetValue(type, out adapter))
                {
                    return adapter;
                }
            }
            throw new KeyNotFoundException("No region adapter is registered for " + controlType.FullName + ".");
        }
    }
}
