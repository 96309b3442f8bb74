/*
 * Draws device placements as child visuals over a map image and lets the user select them and drag
 * them. Each placement gets one DeviceDrawingVisual, held both in Children, which WPF renders and
 * hit-tests, and in a dictionary keyed by device Id, so a redraw replaces a visual instead of
 * duplicating it. Collection changes are applied on the UI thread: removals drop visuals,
 * additions draw new ones, and a reset or a new collection clears everything. Positions are stored
 * as 0..1 fractions of the image size. The map view forwards mouse down, move and up, so a click
 * opens a callout popup and a left drag moves the selected device.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.ViewModels;
using Dranetia.Phoenix.DrareDor.ViewModel;
using MouseEventArgs = System.Windows.Input.MouseEventArgs;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    public class VisualHost : Image
    {
        /// <summary>
        /// Resolved once from the container in the static constructor and shared by every instance;
        /// it is handed to the edit callout's view model.
        /// </summary>
        private static IMessenger _messenger;

        #region Property

        /// <summary>
        /// Device hit at the last mouse down. HitTestCallback sets it, and mouse up or lost capture
        /// clears it; while it is set, a left drag moves this device.
        /// </summary>
        private DevicePlacement _selectedDevice;

        /// <summary>
        /// Maps a device Id to its current visual, so RenderItems and collection removals can find
        /// the visual to take out of Children.
        /// </summary>
        private readonly ConcurrentDictionary<string, DeviceDrawingVisual> _visualsDevices =
            new ConcurrentDictionary<string, DeviceDrawingVisual>();

        /// <summary>
        /// Guards Children and the dictionary so the two change together.
        /// </summary>
        private readonly object _lockObject = new object();

        public VisualCollection Children { get; }

        #endregion Property

        #region Constructor

        static VisualHost()
        {
            _messenger = ViewModelLocator.Container.Resolve<IMessenger>();
            // The change callback runs only when a value is set, so the default empty collection
            // is never subscribed to.
            ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<DevicePlacement>), typeof(VisualHost),
                new PropertyMetadata(new ObservableCollection<DevicePlacement>(), ItemsSourceChanged));

            EnableMarkerEditsProperty = DependencyProperty.Register("EnableMarkerEdits", typeof(bool), typeof(VisualHost),
                new PropertyMetadata(false, EnableMarkerEditsPropertyChanged));
        }

        public VisualHost()
        {
            Children = new VisualCollection(this);

            MouseUp += VisualHost_MouseUp;

            // One popup is reused for both kinds of callout and is positioned relative to this
            // image.
            _popupRoot = new Popup
                             {
                                 PlacementTarget = this,
                                 StaysOpen = true,
                                 Placement = PlacementMode.Relative
                             };
        }

        #endregion Constructor

        #region DependencyProperty

        private Popup _popupRoot;

        public static readonly DependencyProperty ItemsSourceProperty;

        public ObservableCollection<DevicePlacement> ItemsSource
        {
            get => (ObservableCollection<DevicePlacement>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly DependencyProperty EnableMarkerEditsProperty;
        public bool EnableMarkerEdits { get => (bool)GetValue(EnableMarkerEditsProperty); set => SetValue(EnableMarkerEditsProperty, value); }

        /// <summary>
        /// The map view sets this; each new DeviceDrawingVisual receives it.
        /// </summary>
        public ScaleTransform ScaleTransform { get; internal set; }

        #endregion DependencyProperty

        #region Editing

        public void RenderItems(IEnumerable<DevicePlacement> devices)
        {
            // Copied once, so the emptiness check and the loop go over the same items.
            var itemsSource = devices.ToList();

            if (!itemsSource.Any()) { return; }

            lock (_lockObject)
            {
                foreach (var device in itemsSource)
                {
                    // An existing visual for the same Id leaves Children before its replacement is
                    // made. A duplicate Id within the input is handled the same way, so the last
                    // one wins.
                    if (_visualsDevices.ContainsKey(device.Id) && _visualsDevices.TryGetValue(device.Id, out var dDv))
                    {
                        Children.Remove(dDv);
                    }

                    var visual = new DeviceDrawingVisual(this, device, ScaleTransform);

                    visual.Draw();

                    _visualsDevices.AddOrUpdate(visual.Id, visual, (id, dv) => visual);
                }
            }
        }

        #endregion Editing

        #region Public Method

        /// <summary>
        /// There is no bounds check here, so callers must check first; a zero size gives infinity
        /// or NaN.
        /// </summary>
        public Point ScreenToLocation(Point screenPoint)
        {
            // convert to 1 x 1 ratio
            var x = screenPoint.X / ActualWidth;
            var y = screenPoint.Y / ActualHeight;

            return new Point(x, y);
        }

        public bool HandleMouseDown(MouseButtonEventArgs e)
        {
            // Any click closes an open callout first.
            _popupRoot.IsOpen = false;

            if (!EnableMarkerEdits)
            {
                // Returning false lets the map view pan.
                return false;
            }

            var eventHandled = false;

            var hitTestPoint = e.GetPosition(this);

            // HitTestCallback sets or clears the selection from the topmost hit. If nothing is
            // hit, the callback does not run and the previous selection stays.
            VisualTreeHelper.HitTest(this, null,
                                                                 HitTestCallback,
                                                                 new PointHitTestParameters(hitTestPoint));

            if (_selectedDevice != null)
            {
                eventHandled = true;

                // Pixel position of the device; a stored location outside 0..1 places the popup at
                // the image's top-left corner.
                var showPoint = LocationToPoint(_selectedDevice.NativeCoordinate);

                UIElement calloutView = null;

                // The left button opens the tooltip callout and the right button opens the editor.
                // With both pressed the editor wins; any other button leaves the popup closed.
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    calloutView = new FeatureTooltipCalloutView { DataContext = new FeatureTooltipCalloutViewModel(_selectedDevice.ResourceInfo) };
                }

                if (e.RightButton == MouseButtonState.Pressed)
                {
                    calloutView = new EditFeatureCalloutView { DataContext = new RasterEditFeatureCalloutViewModel(_selectedDevice, _messenger) };
                }

                _popupRoot.HorizontalOffset = showPoint.X;
                _popupRoot.VerticalOffset = showPoint.Y;
                _popupRoot.Child = calloutView;
                _popupRoot.IsOpen = calloutView != null;
            }

            return eventHandled;
        }

        public bool HandleMouseMove(MouseEventArgs e)
        {
            if (!EnableMarkerEdits)
            {
                return false;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                return false;
            }

            // Example: on a 200x100 image, pointer (50, 80) stores (0.25, 0.8), and a pointer
            // outside the image stores (0, 0).
            if (_selectedDevice != null)
            {
                _popupRoot.IsOpen = false;

                var loc = PointToLocation(e.GetPosition(this));

                _selectedDevice.NativeCoordinate = loc;
                // The OR keeps any status flags that are already set.
                _selectedDevice.Status |= DevicePlacementStatus.Updated;

                // Returning true stops the map view from panning during the marker drag.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Public so the map view can forward its own mouse up; it also handles this image's own
        /// mouse up.
        /// </summary>
        public void VisualHost_MouseUp(object sender, MouseButtonEventArgs e)
        {
            _selectedDevice = null;
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            _selectedDevice = null;
        }

        #endregion Public Method

        #region Private Method

        private Point PointToLocation(Point point)
        {
            // Points outside the image map to (0, 0).
            if (point.X < 0 || point.Y < 0)
            {
                return default(Point);
            }

            if (point.X > ActualWidth || point.Y > ActualHeight)
            {
                return default(Point);
            }

            return new Point(point.X / ActualWidth, point.Y / ActualHeight);
        }

        private Point LocationToPoint(Point location)
        {
            // Locations outside 0..1 map to pixel (0, 0).
            if (location.X < 0 || location.Y < 0)
            {
                return default(Point);
            }

            if (location.X > 1 || location.Y > 1)
            {
                return default(Point);
            }

            return new Point(location.X * ActualWidth, location.Y * ActualHeight);
        }


        protected override void OnRender(DrawingContext dc)
        {
            base.OnRender(dc);

            // Every render pass redraws all items, including after a collection swap or a reset.
            RenderItems(ItemsSource);
        }


        /// <summary>
        /// Exposes Children as this element's visual children, so WPF renders the device visuals
        /// and hit-tests them.
        /// </summary>
        protected override Visual GetVisualChild(int index)
        {
            if (index < 0 || index >= Children.Count) { throw new ArgumentOutOfRangeException(); }

            return Children[index];
        }

        protected override int VisualChildrenCount => Children.Count;

        #endregion Private Method

        #region Event Handler

        private static void ItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var visualHost = (VisualHost)d;

            // Moves the change subscription from the old collection to the new one, so only the
            // bound collection drives updates.
            if (e.OldValue is ObservableCollection<DevicePlacement> oldCollection)
            {
                oldCollection.CollectionChanged -= visualHost.ItemsSource_CollectionChanged;
            }

            if (e.NewValue is ObservableCollection<DevicePlacement> newCollection)
            {
                newCollection.CollectionChanged += visualHost.ItemsSource_CollectionChanged;
            }

            // ClearVisuals invalidates the image, and the following OnRender draws the new
            // collection.
            visualHost.ClearVisuals();
        }

        /// <summary>
        /// Removes every drawn device, for a replaced or reset collection.
        /// </summary>
        private void ClearVisuals()
        {
            lock (_lockObject)
            {
                Children.Clear();
                _visualsDevices.Clear();
            }

            // Schedules OnRender, which redraws whatever ItemsSource now holds.
            InvalidateVisual();
        }

        private static void EnableMarkerEditsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var visualHost = (VisualHost)d;

            // Turning edits off hides any open callout.
            if (!visualHost.EnableMarkerEdits)
            {
                visualHost._popupRoot.IsOpen = false;
            }
        }

        private async void ItemsSource_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // An exception thrown inside the dispatched work surfaces at the await and is
            // discarded by the catch.
            try
            {
                // The work runs on the UI thread because Children can change only there, whichever
                // thread raised the event.
                await Dispatcher.InvokeAsync(() =>
                {
                    // After a reset, the resulting OnRender redraws what the collection then
                    // holds.
                    if (e.Action == NotifyCollectionChangedAction.Reset)
                    {
                        ClearVisuals();
                    }

                    // A Replace carries both old and new items, so the old visuals are removed and
                    // the new ones are drawn.
                    var oldItems = e.OldItems?.OfType<DevicePlacement>() ?? Enumerable.Empty<DevicePlacement>();

                    if (oldItems.Any())
                    {
                        lock (_lockObject)
                        {
                            foreach (var oldItem in oldItems)
                            {
                                // Items that have no visual are skipped.
                                if (_visualsDevices.TryRemove(oldItem.Id, out var dev))
                                {
                                    Children.Remove(dev);
                                }
                            }
                        }
                    }


                    var newItems = e.NewItems?.OfType<DevicePlacement>() ?? Enumerable.Empty<DevicePlacement>();

                    if (newItems.Any())
                    {
                        RenderItems(newItems);
                    }
                });
            }
            catch
            {
                // ignored
            }
        }

        #endregion Event Handler

        /// <summary>
        /// VisualTreeHelper.HitTest runs this for each hit; returning Stop keeps only the topmost
        /// result.
        /// </summary>
        public HitTestResultBehavior HitTestCallback(System.Windows.Media.HitTestResult result)
        {
            if (result.VisualHit is DeviceDrawingVisual drawingVisual)
            {
                // First throws InvalidOperationException if ItemsSource no longer holds a
                // placement with this Id.
                var device = ItemsSource.First(dp => dp.Id == drawingVisual.Id);
                _selectedDevice = device;
            }
            else
            {
                // A hit on the image itself rather than on a marker clears the selection.
                _selectedDevice = null;
            }

            return HitTestResultBehavior.Stop;
        }
    }
}
