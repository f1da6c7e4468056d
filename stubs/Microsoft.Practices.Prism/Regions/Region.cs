// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.Region (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;
using System.Linq;
using System.Windows;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// A region whose views may all be active at once.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();

        public Region()
        {
            Behaviors = new RegionBehaviorCollection(this);
        }

        public string Name { get; set; }

        public IViewsCollection Views
        {
            get { return _views; }
        }

        public IViewsCollection ActiveViews
        {
            get { return _activeViews; }
        }

        public IRegionManager RegionManager { get; set; }

        public IRegionBehaviorCollection Behaviors { get; }

        /// <summary>
        /// Adds a view (not activated). A view that is a DependencyObject gets this region's manager attached, so regions
        /// declared inside it find their manager before it is in the visual tree.
        /// </summary>
        public void Add(object view)
        {
            if (_views.Contains(view))
            {
                throw new InvalidOperationException("The view is already in region " + Name + ".");
            }
            var element = view as DependencyObject;
            if (element != null && RegionManager != null)
            {
                Regions.RegionManager.SetRegionManager(element, RegionManager);
            }
            _views.Add(view);
        }

        public void Remove(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in region " + Name + ".", nameof(view));
            }
            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view))
            {
                throw new ArgumentException("The view is not in region " + Name + ".", nameof(view));
            }
            if (!_activeViews.Contains(view))
            {
                _activeViews.Add(view);
            }
        }

        public virtual void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }

        /// <summary>
        /// Navigates to the view named by <paramref name="target"/>: the active views are told they are navigated from,
        /// then a view of that type name already in the region is reused when it agrees to be the target, otherwise the
        /// MEF export with that contract name is added; it is activated and told it is navigated to. The view and its
        /// DataContext are both asked, as either may implement <see cref="INavigationAware"/>.
        /// </summary>
        public void RequestNavigate(Uri target)
        {
            if (target == null)
            {
                throw new ArgumentNullException(nameof(target));
            }
            string viewName = target.OriginalString;
            var context = new NavigationContext();

            foreach (object activeView in _activeViews.ToArray())
            {
                InvokeOnNavigationAware(activeView, n => n.OnNavigatedFrom(context));
            }

            object view = _views.FirstOrDefault(v => v != null
                && (v.GetType().Name == viewName || v.GetType().FullName == viewName)
                && IsNavigationTarget(v, context));
            if (view == null)
            {
                view = ServiceLocator.Current.GetInstance<object>(viewName);
                Add(view);
            }
            Activate(view);

            InvokeOnNavigationAware(view, n => n.OnNavigatedTo(context));
        }

        private static bool IsNavigationTarget(object view, NavigationContext context)
        {
            bool result = true;
            InvokeOnNavigationAware(view, n => result = result && n.IsNavigationTarget(context));
            return result;
        }

        private static void InvokeOnNavigationAware(object view, Action<INavigationAware> action)
        {
            var viewAware = view as INavigationAware;
            if (viewAware != null)
            {
                action(viewAware);
            }
            var element = view as FrameworkElement;
            var dataContextAware = element == null ? null : element.DataContext as INavigationAware;
            if (dataContextAware != null && !ReferenceEquals(dataContextAware, view))
            {
                action(dataContextAware);
            }
        }
    }
}
