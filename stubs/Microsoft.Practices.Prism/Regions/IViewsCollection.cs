// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.IViewsCollection (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A live, read-only list of the views of a region.
    /// </summary>
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    internal sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
    }
}
