// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionAdapter and RegionAdapterBase<T> (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Creates the region for a control that carries <see cref="RegionManager.RegionNameProperty"/> and keeps the control
    /// in step with the region.
    /// </summary>
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        /// <summary>
        /// Creates the region (<see cref="CreateRegion"/>), names it, then calls <see cref="Adapt"/> and
        /// <see cref="AttachBehaviors"/>.
        /// </summary>
        public IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null)
            {
                throw new ArgumentNullException(nameof(regionTarget));
            }
            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            AttachBehaviors(region, regionTarget);
            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName)
        {
            var target = regionTarget as T;
            if (target == null)
            {
                throw new InvalidOperationException("Adapter " + GetType().Name + " cannot adapt " + regionTarget + ".");
            }
            return Initialize(target, regionName);
        }

        /// <summary>Joins the control to the region (for example shows the active view).</summary>
        protected abstract void Adapt(IRegion region, T regionTarget);

        /// <summary>Adds region behaviours (<see cref="IRegion.Behaviors"/>); none by default.</summary>
        protected virtual void AttachBehaviors(IRegion region, T regionTarget)
        {
        }

        protected abstract IRegion CreateRegion();
    }
}
