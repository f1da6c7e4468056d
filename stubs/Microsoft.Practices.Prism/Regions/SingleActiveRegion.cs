// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.SingleActiveRegion (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System.Linq;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region with at most one active view: activating a view deactivates the one active before.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            object current = ActiveViews.FirstOrDefault();
            if (current != null && !ReferenceEquals(current, view))
            {
                Deactivate(current);
            }
            base.Activate(view);
        }
    }
}
