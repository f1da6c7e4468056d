// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.Behaviors.IHostAwareRegionBehavior (Prism 4 is not served by
// any registry here): this project's own replacement, holding only what the repo calls.
using System.Windows;

namespace Microsoft.Practices.Prism.Regions.Behaviors
{
    /// <summary>
    /// A region behaviour that needs the control hosting the region.
    /// </summary>
    public interface IHostAwareRegionBehavior : IRegionBehavior
    {
        DependencyObject HostControl { get; set; }
    }
}
