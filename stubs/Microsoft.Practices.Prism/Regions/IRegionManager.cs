// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IRegionManager (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Holds the regions registered from XAML and navigates them.
    /// </summary>
    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        /// <summary>
        /// Navigates region <paramref name="regionName"/> to the view named <paramref name="source"/>; does nothing when
        /// no region of that name is registered.
        /// </summary>
        void RequestNavigate(string regionName, string source);
    }
}
