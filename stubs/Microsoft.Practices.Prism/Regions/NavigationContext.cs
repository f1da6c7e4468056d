// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.NavigationContext (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Describes one navigation request.
    /// </summary>
    public class NavigationContext
    {
        public NavigationContext(Uri uri)
        {
            Uri = uri;
        }

        /// <summary>The navigation target.</summary>
        public Uri Uri { get; }
    }
}
