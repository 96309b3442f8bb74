// Stand-in for Prism's Prism.Regions region: a named place that holds views and shows the active ones in its host
// control (a ContentControl shows one active view, an ItemsControl shows every view).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>
    {
        bool Contains(object value);
    }

    public interface IRegion
    {
        string Name { get; }

        /// <summary>A copy of the views at the time of the call, so a caller may change the region while it walks them.</summary>
        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        object Context { get; set; }

        IRegionManager RegionManager { get; }

        void Add(object view);

        void Remove(object view);

        void RemoveAll();

        void Activate(object view);

        void Deactivate(object view);
    }

    internal sealed class ViewsSnapshot : IViewsCollection
    {
        private readonly List<object> _items;

        public ViewsSnapshot(IEnumerable<object> items)
        {
            _items = items.ToList();
        }

        public bool Contains(object value) => _items.Contains(value);

        public IEnumerator<object> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Region : IRegion
    {
        private readonly List<object> _views = new List<object>();
        private readonly List<object> _active = new List<object>();
        private readonly DependencyObject _host;
        private object _context;

        internal Region(string name, DependencyObject host, IRegionManager regionManager)
        {
            Name = name;
            _host = host;
            RegionManager = regionManager;
        }

        public string Name { get; }

        public IRegionManager RegionManager { get; }

        public IViewsCollection Views => new ViewsSnapshot(_views);

        public IViewsCollection ActiveViews => new ViewsSnapshot(_active);

        /// <summary>Shared with every view of the region through <see cref="RegionContext"/>.</summary>
        public object Context
        {
            get => _context;
            set
            {
                _context = value;
                foreach (var view in _views.OfType<DependencyObject>())
                    RegionContext.GetObservableContext(view).Value = value;
            }
        }

        private bool SingleActive => !(_host is ItemsControl);

        public void Add(object view)
        {
            if (view == null)
                throw new ArgumentNullException(nameof(view));
            if (_views.Contains(view))
                throw new InvalidOperationException($"The view is already in region {Name}.");
            _views.Add(view);
            if (view is DependencyObject d)
                RegionContext.GetObservableContext(d).Value = _context;
            if (!SingleActive || _active.Count == 0)
                _active.Add(view);
            Show();
        }

        public void Remove(object view)
        {
            if (!_views.Remove(view))
                throw new ArgumentException($"The view is not in region {Name}.", nameof(view));
            _active.Remove(view);
            Show();
        }

        public void RemoveAll()
        {
            _views.Clear();
            _active.Clear();
            Show();
        }

        public void Activate(object view)
        {
            if (!_views.Contains(view))
                throw new ArgumentException($"The view is not in region {Name}.", nameof(view));
            if (SingleActive)
                _active.Clear();
            if (!_active.Contains(view))
                _active.Add(view);
            Show();
        }

        public void Deactivate(object view)
        {
            _active.Remove(view);
            Show();
        }

        /// <summary>Puts the active views into the host control.</summary>
        private void Show()
        {
            switch (_host)
            {
                case ItemsControl items:
                    items.Items.Clear();
                    foreach (var view in _views)
                        items.Items.Add(view);
                    break;
                case ContentControl content:
                    content.Content = _active.FirstOrDefault();
                    break;
            }
        }
    }
}
