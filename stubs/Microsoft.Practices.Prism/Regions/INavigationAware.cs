// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.INavigationAware (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// Implemented by a view or its DataContext to take part in region navigation.
    /// </summary>
    public interface INavigationAware
    {
        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedTo(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }
}
