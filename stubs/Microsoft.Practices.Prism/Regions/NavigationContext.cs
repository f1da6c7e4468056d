// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.NavigationContext (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Describes one navigation request.
    /// </summary>
    public class NavigationContext
    {
    }
}
