/*
 * Lets a WPF TabControl host a Prism region: the adapter creates a single-active region and
 * attaches TabItemsSourceSyncBehavior to keep the tabs in step with the region's views, leaving
 * Adapt empty.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using Microsoft.Practices.Prism.Regions;
using MELDARIA.ALControl.Infrastructure.Prism.Regions.Behaviors;

namespace MELDARIA.ALControl.Infrastructure.Prism.Regions
{
    /// <summary>
    /// <see cref="TabControl"/>を領域として使うためのアダプターです。<br />
    /// タブ項目と領域のビューの同期は<see cref="TabItemsSourceSyncBehavior"/>が行います。
    /// </summary>
    [Export(typeof(TabRegionAdapter))]
    public sealed class TabRegionAdapter : RegionAdapterBase<TabControl>
    {
        protected override void Adapt(IRegion region, TabControl regionTarget)
        {
            // The tabs follow the region through TabItemsSourceSyncBehavior (AttachBehaviors).
        }

        protected override void AttachBehaviors(IRegion region, TabControl regionTarget)
        {
            // The base call keeps Prism's default region behaviors before the tab sync behavior is
            // added.
            base.AttachBehaviors(region, regionTarget);
            region.Behaviors.Add(TabItemsSourceSyncBehavior.BehaviorKey,
                                 new TabItemsSourceSyncBehavior { HostControl = regionTarget });
        }

        protected override IRegion CreateRegion()
        {
            // A SingleActiveRegion keeps at most one view active at a time, matching the single
            // selected tab.
            return new SingleActiveRegion();
        }
    }
}
