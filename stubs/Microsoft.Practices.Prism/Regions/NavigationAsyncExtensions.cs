// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.INavigateAsync and NavigationAsyncExtensions (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Something that can be navigated to a view named by a URI.
    /// </summary>
    public interface INavigateAsync
    {
        void RequestNavigate(Uri target);
    }

    public static class NavigationAsyncExtensions
    {
        /// <summary>
        /// Navigates to the view whose name (the MEF contract name, which is the view's type name) is <paramref name="target"/>.
        /// </summary>
        public static void RequestNavigate(this INavigateAsync navigation, string target)
        {
            if (navigation == null)
            {
                throw new ArgumentNullException(nameof(navigation));
            }
            navigation.RequestNavigate(new Uri(target, UriKind.RelativeOrAbsolute));
        }
    }
}
