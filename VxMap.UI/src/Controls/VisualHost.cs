/*
 * Draws device placements as child visuals on an image element, keeping one visual per device Id
 * in a concurrent dictionary. Both render passes and changes to the bound ObservableCollection end
 * in RenderItems, which drops any existing visual for an Id and draws a new one for visible,
 * unfiltered devices. When ItemsSource is set, its callback moves the CollectionChanged
 * subscription to the new collection. The change handler then works on the dispatcher, removing
 * visuals for removed items before rendering added ones. Hit testing maps a point back to the
 * placement of the visual under it.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using VxMap.Business;

namespace VxMap.UI.Controls
{
    public class VisualHost : Image
    {
        /// <summary>
        /// Keyed by device Id, so later renders and removals can find a device's visual and take it
        /// out of Children.
        /// </summary>
        private readonly ConcurrentDictionary<string, DeviceDrawingVisual> _visualsDevices = new ConcurrentDictionary<string, DeviceDrawingVisual>();

        /// <summary>
        /// Shared by RenderItems and the removal loop so their dictionary and Children updates do
        /// not interleave.
        /// </summary>
        private readonly object _lockObject = new object();

        public VisualHost()
        {
            Children = new VisualCollection(this);
        }

        public ScaleTransform ScaleTransform { get; set; }

        public VisualCollection Children { get; }

        /// <summary>
        /// Reporting the Children count makes WPF include the device visuals when it walks the
        /// visual tree for rendering and hit testing.
        /// </summary>
        protected override int VisualChildrenCount
        {
            get { return Children.Count; }
        }

        #region ItemsSource Property Implementation

        public ObservableCollection<DevicePlacement> ItemsSource
        {
            get { return (ObservableCollection<DevicePlacement>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Defaults to null; each change runs ItemsSourceChanged to rewire the collection's change
        /// notifications.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty
            = DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<DevicePlacement>), typeof(VisualHost), new PropertyMetadata(null, ItemsSourceChanged));

        #endregion



        public void RenderItems(IEnumerable<DevicePlacement> devices)
        {
            // Materialized once so Any and the loop enumerate the source only once; a null source
            // gives an empty sequence and an early return.
            var localDevices = devices?.ToList() ?? Enumerable.Empty<DevicePlacement>();
            if (!localDevices.Any())
            {
                return;
            }

            lock (_lockObject)
            {
                DeviceDrawingVisual ddv;
                foreach (var item in localDevices)
                {
                    // A device already drawn has its old visual removed first, so repeated renders
                    // replace visuals instead of stacking them.
                    if (_visualsDevices.ContainsKey(item.Id) && _visualsDevices.TryGetValue(item.Id, out ddv))
                    {
                        Children.Remove(ddv);
                    }

                    // Hidden or filtered devices get no new visual, so after the removal above
                    // they vanish from the display.
                    if (item.IsVisible && !item.IsFiltered)
                    {
                        var visual = new DeviceDrawingVisual(this, item);
                        visual.Draw(false);
                        _visualsDevices.AddOrUpdate(visual.Id, visual, (id, dv) => visual);
                    }
                }
            }
        }

        public DevicePlacement GetDeviceAtPosition(Point point)
        {
            DevicePlacement result = null;
            // HitTest yields the topmost visual at the point or null; anything other than a device
            // visual leaves the result null.
            var hitTestResult = VisualTreeHelper.HitTest(this, point);
            if (hitTestResult?.VisualHit is DeviceDrawingVisual dv)
            {
                result = dv.DevicePlacement;
            }

            return result;
        }

        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);
            // Each render pass redraws every device in ItemsSource.
            RenderItems(ItemsSource);
        }

        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index > Children.Count)
            {
                throw new ArgumentOutOfRangeException();
            }

            return Children[index];
        }


        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var visualHost = (VisualHost)d;
            // Unsubscribing from the old collection stops updates from a collection the host no
            // longer shows.
            if (e.OldValue is ObservableCollection<DevicePlacement> oldValue)
            {
                oldValue.CollectionChanged -= visualHost.ItemsSource_CollectionChanged;
            }
            if (e.NewValue is ObservableCollection<DevicePlacement> newValue)
            {
                newValue.CollectionChanged += visualHost.ItemsSource_CollectionChanged;
            }
        }

        private async void ItemsSource_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                // InvokeAsync runs the update on the host's dispatcher thread; awaiting its Task
                // routes exceptions into the catch below.
                await Dispatcher.InvokeAsync(() =>
                {
                    var localOldItems = e.OldItems?.OfType<DevicePlacement>() ?? Enumerable.Empty<DevicePlacement>();
                    if (localOldItems.Any())
                    {
                        lock (_lockObject)
                        {
                            foreach (var item in localOldItems)
                            {
                                if (_visualsDevices.TryRemove(item.Id, out var ddv))
                                {
                                    Children.Remove(ddv);
                                }
                            }
                        }
                    }

                    // A Replace event fills both lists, so a replaced device is removed above and
                    // drawn fresh here.
                    var localNewItems = e.NewItems?.OfType<DevicePlacement>() ?? Enumerable.Empty<DevicePlacement>();
                    if (localNewItems.Any())
                    {
                        RenderItems(localNewItems);
                    }
                }).Task;
            }
            catch
            {
                // ignored
            }
        }
    }
}
