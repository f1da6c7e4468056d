// Stands in for Prism 4's Microsoft.Practices.Prism.Regions.RegionManager (Prism 4 is not served by any registry here):
// this project's own replacement, holding only what the repo calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Media;
using CommonServiceLocator;

namespace Microsoft.Practices.Prism.Regions
{
    /// <summary>
    /// The region manager, and the attached properties that declare regions in XAML:
    /// <c>RegionManager.RegionName</c> on a control makes it a region, created by the adapter mapped to the control's type
    /// and registered with the manager found on the control or its nearest ancestor (<c>RegionManager.RegionManager</c>,
    /// which the bootstrapper sets on the shell and each region sets on the views added to it).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        /// <summary>
        /// Controls named as regions whose region is not created yet (their manager was not reachable).
        /// </summary>
        private static readonly List<WeakReference> _pendingHosts = new List<WeakReference>();

        public RegionManager()
        {
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public void RequestNavigate(string regionName, string source)
        {
            if (Regions.ContainsRegionWithName(regionName))
            {
                Regions[regionName].RequestNavigate(source);
            }
        }

        public static string GetRegionName(DependencyObject element)
        {
            return (string)element.GetValue(RegionNameProperty);
        }

        public static void SetRegionName(DependencyObject element, string value)
        {
            element.SetValue(RegionNameProperty, value);
        }

        public static IRegionManager GetRegionManager(DependencyObject element)
        {
            return (IRegionManager)element.GetValue(RegionManagerProperty);
        }

        public static void SetRegionManager(DependencyObject element, IRegionManager value)
        {
            element.SetValue(RegionManagerProperty, value);
        }

        /// <summary>
        /// Creates and registers the regions declared in XAML whose manager can now be found.
        /// </summary>
        public static void UpdateRegions()
        {
            foreach (WeakReference reference in _pendingHosts.ToArray())
            {
                var host = reference.Target as DependencyObject;
                IRegionManager manager = host == null ? null : FindRegionManager(host);
                if (host != null && manager == null)
                {
                    continue;
                }
                _pendingHosts.Remove(reference);
                if (host != null)
                {
                    var mappings = ServiceLocator.Current.GetInstance<RegionAdapterMappings>();
                    IRegion region = mappings.GetMapping(host.GetType()).Initialize(host, GetRegionName(host));
                    manager.Regions.Add(region);
                }
            }
        }

        private static void OnRegionNameChanged(DependencyObject element, DependencyPropertyChangedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(element) || e.NewValue == null)
            {
                return;
            }
            // Created later rather than now: while XAML is being loaded the control is not yet joined to a manager.
            _pendingHosts.Add(new WeakReference(element));
            var frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.Loaded += (sender, args) => UpdateRegions();
            }
        }

        private static IRegionManager FindRegionManager(DependencyObject element)
        {
            for (DependencyObject current = element; current != null;
                 current = LogicalTreeHelper.GetParent(current) ?? (current is Visual ? VisualTreeHelper.GetParent(current) : null))
            {
                IRegionManager manager = GetRegionManager(current);
                if (manager != null)
                {
                    return manager;
                }
            }
            return null;
        }
    }
}
