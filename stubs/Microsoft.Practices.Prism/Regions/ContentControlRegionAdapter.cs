// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.ContentControlRegionAdapter (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The default adapter for a <see cref="ContentControl"/>: one active view, shown as the control's Content; a view
    /// added while none is active becomes active.
    /// </summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (sender, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (sender, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                {
                    region.Activate(e.NewItems[0]);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new SingleActiveRegion();
        }
    }
}
