// Stand-in for Prism's Prism.Regions.RegionManager: keeps the regions that host controls name, fills each with the
// views registered for it, and navigates a region to a view by the view's type name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using CommonServiceLocator;

namespace Prism.Regions
{
    public interface IRegionCollection : IEnumerable<IRegion>
    {
        /// <summary>The region of that name; throws KeyNotFoundException when there is none.</summary>
        IRegion this[string regionName] { get; }

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate);

        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback,
            NavigationParameters navigationParameters);
    }

    public class RegionManager : IRegionManager
    {
        /// <summary>Names the region that a ContentControl or ItemsControl hosts.</summary>
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, (d, e) => CreateRegion(d)));

        /// <summary>The manager that the regions below this element belong to; inherited down the tree.</summary>
        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.Inherits, (d, e) => CreateRegion(d)));

        /// <summary>The object that the region hosted by this element shares with its views.</summary>
        public static readonly DependencyProperty RegionContextProperty = DependencyProperty.RegisterAttached(
            "RegionContext", typeof(object), typeof(RegionManager), new PropertyMetadata(null, OnRegionContextChanged));

        private static readonly List<WeakReference<DependencyObject>> PendingHosts = new List<WeakReference<DependencyObject>>();

        private readonly RegionCollection _regions = new RegionCollection();
        private readonly Dictionary<string, List<Func<object>>> _registry = new Dictionary<string, List<Func<object>>>();

        public static string GetRegionName(DependencyObject element) => (string)element.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject element, string value) => element.SetValue(RegionNameProperty, value);

        public static IRegionManager GetRegionManager(DependencyObject element) => (IRegionManager)element.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject element, IRegionManager value) => element.SetValue(RegionManagerProperty, value);

        public static object GetRegionContext(DependencyObject element) => element.GetValue(RegionContextProperty);

        public static void SetRegionContext(DependencyObject element, object value) => element.SetValue(RegionContextProperty, value);

        /// <summary>Creates the regions whose hosts had no manager yet when they were named.</summary>
        public static void UpdateRegions()
        {
            DependencyObject[] hosts;
            lock (PendingHosts)
                hosts = PendingHosts.Select(w => w.TryGetTarget(out var d) ? d : null).Where(d => d != null).ToArray();
            foreach (var host in hosts)
                CreateRegion(host);
        }

        public IRegionCollection Regions => _regions;

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType) =>
            RegisterViewWithRegion(regionName, () => CreateView(viewType));

        /// <summary>The view is added to the region now if it exists, else when its host is named.</summary>
        public IRegionManager RegisterViewWithRegion(string regionName, Func<object> getContentDelegate)
        {
            if (!_registry.TryGetValue(regionName, out var factories))
                _registry[regionName] = factories = new List<Func<object>>();
            factories.Add(getContentDelegate);
            if (_regions.ContainsRegionWithName(regionName))
                _regions[regionName].Add(getContentDelegate());
            return this;
        }

        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback,
            NavigationParameters navigationParameters)
        {
            var context = new NavigationContext(source, navigationParameters);
            NavigationResult result;
            try
            {
                var region = _regions[regionName];
                var target = source.OriginalString.Split('?')[0];
                var view = region.Views.FirstOrDefault(v => v.GetType().Name == target
                    && (!(v is INavigationAware aware) || aware.IsNavigationTarget(context)));
                if (view == null)
                {
                    view = ServiceLocator.Current.GetInstance<object>(target);
                    region.Add(view);
                }
                foreach (var active in region.ActiveViews.OfType<INavigationAware>())
                    active.OnNavigatedFrom(context);
                region.Activate(view);
                (view as INavigationAware)?.OnNavigatedTo(context);
                result = new NavigationResult(context, true);
            }
            catch (Exception e)
            {
                result = new NavigationResult(context, e);
            }
            navigationCallback?.Invoke(result);
        }

        private static object CreateView(Type viewType) =>
            ServiceLocator.IsLocationProviderSet ? ServiceLocator.Current.GetInstance(viewType) : Activator.CreateInstance(viewType);

        private static void CreateRegion(DependencyObject host)
        {
            var name = GetRegionName(host);
            if (name == null)
                return;
            if (!(GetRegionManager(host) is RegionManager manager))
            {
                lock (PendingHosts)
                    PendingHosts.Add(new WeakReference<DependencyObject>(host));
                return;
            }
            lock (PendingHosts)
                PendingHosts.RemoveAll(w => !w.TryGetTarget(out var d) || d == host);
            if (manager._regions.ContainsRegionWithName(name))
                return;
            var region = new Region(name, host, manager) { Context = GetRegionContext(host) };
            manager._regions.Add(region);
            if (manager._registry.TryGetValue(name, out var factories))
                foreach (var factory in factories.ToList())
                    region.Add(factory());
        }

        private static void OnRegionContextChanged(DependencyObject host, DependencyPropertyChangedEventArgs e)
        {
            var name = GetRegionName(host);
            var manager = GetRegionManager(host);
            if (name != null && manager != null && manager.Regions.ContainsRegionWithName(name))
                manager.Regions[name].Context = e.NewValue;
        }

        private sealed class RegionCollection : IRegionCollection
        {
            private readonly Dictionary<string, IRegion> _byName = new Dictionary<string, IRegion>();

            public IRegion this[string regionName] =>
                _byName.TryGetValue(regionName, out var region)
                    ? region
                    : throw new KeyNotFoundException($"There is no region named {regionName}.");

            public bool ContainsRegionWithName(string regionName) => _byName.ContainsKey(regionName);

            public void Add(IRegion region) => _byName.Add(region.Name, region);

            public IEnumerator<IRegion> GetEnumerator() => _byName.Values.GetEnumerator();

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
