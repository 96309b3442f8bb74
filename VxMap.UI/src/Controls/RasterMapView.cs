/*
 * A WPF map control that shows a raster image with device markers, and lets the user pan, zoom,
 * box-select, click, hover and drag those markers. The template's VisualHost draws the markers
 * under a scale-then-translate transform pair, and every pan, zoom and centering call only edits
 * those two transforms. Mouse input is a small state machine: _fromPoint is set while a
 * left-button pan is active, and _dragFromPoint is set while a right-button selection box is
 * active. NonePoint marks both as idle, and losing capture resets both. Hover tooltips use two Rx
 * subscriptions on MouseMove: one throttled to open a tooltip, one sampled to close it. Clicks are
 * delayed by a timer so a double click can cancel the single-click command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;
using DataTypes.Exceptions;
using EsriImpl.Controls;
using CommonServiceLocator;
using VxMap.Business;
using VxMap.Business.Services;
using EsriImpl.Common.DragDrop;
using VxMap.UI.ViewModels;
using Point = System.Windows.Point;

namespace VxMap.UI.Controls {
    [TemplatePart(Name = "PART_VisualHost", Type = typeof(VisualHost))]
    [TemplatePart(Name = "PART_Panel", Type = typeof(Canvas))]
    public class RasterMapView : Control, IMapView {
        static RasterMapView() {
            // Points the default style key at this type, so the theme style for RasterMapView
            // supplies the template that holds PART_VisualHost and PART_Panel.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RasterMapView), new FrameworkPropertyMetadata(typeof(RasterMapView)));
        }

        #region Fields

        private VisualHost _visualHost;

        private Canvas _panel;

        /// <summary>
        /// Keyed by string and readonly, so the instance lives as long as the control.
        /// </summary>
        private readonly Dictionary<string, FormattedText> _textDictionary = new Dictionary<string, FormattedText>();

        /// <summary>
        /// The scale is centred on (0,0), so zooming grows the host from its top-left corner. Zoom
        /// then corrects for that with the translate.
        /// </summary>
        private readonly ScaleTransform _scaleTransform = new ScaleTransform(1, 1, 0, 0);

        private readonly TranslateTransform _translateTransform = new TranslateTransform(0, 0);

        private readonly Popup _tooltip = new Popup();

        /// <summary>
        /// Half-transparent box drawn on PART_Panel while the right button is held. Its Canvas
        /// position and size are the selection area read on right-button up.
        /// </summary>
        private readonly Rectangle _selectionRectangle = new Rectangle { Fill = Brushes.CadetBlue, Opacity = 0.5, Stroke = Brushes.Black, StrokeThickness = 1 };

        /// <summary>
        /// Throttled MouseMove subscription that opens the hover tooltip. It starts empty, so
        /// Dispose can be called before any hover has happened.
        /// </summary>
        private IDisposable _hoverSubscription = Disposable.Empty;

        /// <summary>
        /// Sampled MouseMove subscription that closes the tooltip once the pointer leaves every
        /// marker. It exists only after a tooltip has been shown.
        /// </summary>
        private IDisposable _mouseMoveSubscription = Disposable.Empty;

        /// <summary>
        /// A single press starts this 0.2-second timer. The click command runs on the tick unless a
        /// second press stops the timer first.
        /// </summary>
        private DispatcherTimer _clickTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(0.2) };

        #endregion

        public RasterMapView() {
            _cameraDragDrop = new DragDropHelper();

            DragEnter += RasterMapView_DragDestinationEnter;
            DragLeave += RasterMapView_DragDestinationLeave;
            DragOver += RasterMapView_DragDestinationOver;
            Drop += RasterMapView_DragDestinationDrop;
            GiveFeedback += RasterMapView_GiveFeedback;
            QueryContinueDrag += RasterMapView_QueryContinue;
            PreviewMouseLeftButtonDown += RasterMapView_PreviewMouseLeftButtonDown;
            PreviewMouseMove += RasterMapView_PreviewMouseMove;
            MouseWheel += RasterMapView_MouseWheel;
            MouseLeftButtonDown += RasterMapView_MouseLeftButtonDown;
            MouseMove += RasterMapView_MouseMove;
            // Releasing capture raises OnLostMouseCapture, which clears _fromPoint and ends the
            // pan.
            MouseLeftButtonUp += (s, e) => {
                ReleaseMouseCapture();
            };
            MouseRightButtonUp += RasterMapView_MouseRightButtonUp;
            MouseRightButtonDown += RasterMapView_MouseRightButtonDown;
            MouseEnter += RasterMapView_MouseEnter;
            MouseLeave += RasterMapView_MouseLeave;
            DataContextChanged += RasterMapView_DataContextChanged;

            // TryResolve lets construction go ahead without a registered tooltip factory. The
            // field is only used when a hover tooltip is built.
            _featureTooltipFactory = ServiceLocator.Current.TryResolve<IFeatureTooltipFactory>();
            // A single cold observable over MouseMove. Each hover subscription (Throttle or
            // Sample) attaches its own handler to it and detaches that handler when disposed.
            _mouseMoveObservable = Observable.FromEventPattern<MouseEventArgs>(this, "MouseMove");

            _tooltip.PlacementTarget = this;

            _clickTimer.Tick += ClickTimer_Tick;

            LostKeyboardFocus += (s, e) => HasKeyboardFocus = false;
            GotKeyboardFocus += (s, e) => HasKeyboardFocus = true;
            KeyDown += RasterMapView_KeyDown;
            // Focus is taken on load so the arrow and plus/minus keys work at once. This happens
            // only when the control is Focusable.
            Loaded += (s, e) => {
                if (Focusable) {
                    Keyboard.Focus(this);
                    FocusManager.SetFocusedElement(this, this);
                }
            };
        }

        private void RasterMapView_KeyDown(object sender, KeyEventArgs e) {
            // The pan step grows with the zoom: at ScaleX 2 each arrow press moves the view 40 * 2
            // = 80 units.
            var factor = RasterMapView._translateFactor * _scaleTransform.ScaleX;

            if (e.Key == Key.Right) {
                // The translate moves the content, so the Right key shifts the image left and the
                // view pans right. The other arrows work the same way.
                _translateTransform.X -= factor;
            } else if (e.Key == Key.Left) {
                _translateTransform.X += factor;
            } else if (e.Key == Key.Up) {
                _translateTransform.Y += factor;
            } else if (e.Key == Key.Down) {
                _translateTransform.Y -= factor;
            } else if (e.Key == Key.Add) {
                Zoom(true);
            } else if (e.Key == Key.Subtract) {
                Zoom(false);
            } else {
                return;
            }
            // A key the map takes is handled, so WPF doesn't also move the focus off the map with it.
            e.Handled = true;
        }

        /// <summary> Handlers the mouse right button up event; Selects all features that were below the selection box. </summary>
        private void RasterMapView_MouseRightButtonUp(object sender, MouseButtonEventArgs e) {
            // The box's position and size come from UpdateSelectionRect, in this control's
            // coordinates, which are taken here to match the panel's.
            var x = Canvas.GetLeft(_selectionRectangle);
            var y = Canvas.GetTop(_selectionRectangle);

            var selectionRect = new Rect(new Point(x, y), new Size(_selectionRectangle.ActualWidth, _selectionRectangle.ActualHeight));

            var children = _visualHost.Children.OfType<DeviceDrawingVisual>();
            foreach (var child in children) {
                // Only the top-left corner of each marker's drawn bounds is tested. A marker
                // counts as selected when that corner, moved into panel coordinates, lies inside
                // the box.
                var point = _visualHost.TranslatePoint(child.ContentBounds.TopLeft, _panel);
                if (selectionRect.Contains(point)) {
                    child.DevicePlacement.IsSelected = true;
                }
            }

            ReleaseMouseCapture();
            // Ends right-drag mode so later mouse moves no longer resize the box. The zero size
            // then hides the box.
            _dragFromPoint = NonePoint;

            _selectionRectangle.Height = 0;
            _selectionRectangle.Width = 0;
        }

        public ICommand DeviceClickedCommand {
            get { return (ICommand)GetValue(DeviceClickedCommandProperty); }
            set { SetValue(DeviceClickedCommandProperty, value); }
        }
        /// <summary>
        /// Runs with the DevicePlacement under the pointer when the click timer ticks.
        /// </summary>
        public static readonly DependencyProperty DeviceClickedCommandProperty = DependencyProperty.Register("DeviceClickedCommand", typeof(ICommand), typeof(RasterMapView));

        public ICommand DeviceDoubleClickedCommand {
            get { return (ICommand)GetValue(DeviceDoubleClickedCommandProperty); }
            set { SetValue(DeviceDoubleClickedCommandProperty, value); }
        }
        /// <summary>
        /// Runs with the DevicePlacement under the pointer on the second press of a double click.
        /// </summary>
        public static readonly DependencyProperty DeviceDoubleClickedCommandProperty = DependencyProperty.Register("DeviceDoubleClickedCommand", typeof(ICommand), typeof(RasterMapView));

        public ObservableCollection<DevicePlacement> ItemsSource {
            get { return (ObservableCollection<DevicePlacement>)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Replacing the collection resets the view and rebuilds the markers. Changes inside the
        /// collection are picked up through MapViewModel.ItemsChanged instead.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(ObservableCollection<DevicePlacement>), typeof(RasterMapView), new PropertyMetadata(null, OnItemsSourceChanged));

        public ImageSource Source {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register("Source", typeof(ImageSource), typeof(RasterMapView), new PropertyMetadata(null));

        public bool ShowItems {
            get { return (bool)GetValue(ShowItemsProperty); }
            set { SetValue(ShowItemsProperty, value); }
        }

        /// <summary>
        /// Changing the value only re-renders the items. How the flag is applied is up to
        /// VisualHost.RenderItems.
        /// </summary>
        public static readonly DependencyProperty ShowItemsProperty =
            DependencyProperty.Register("ShowItems", typeof(bool), typeof(RasterMapView), new PropertyMetadata(true, OnShowItemsChanged));

        public bool ShowTooltipOnHover {
            get { return (bool)GetValue(ShowTooltipOnHoverProperty); }
            set { SetValue(ShowTooltipOnHoverProperty, value); }
        }

        /// <summary>
        /// This value is read only in MouseEnter, so a change takes effect the next time the
        /// pointer enters the control.
        /// </summary>
        public static readonly DependencyProperty ShowTooltipOnHoverProperty =
            DependencyProperty.Register("ShowTooltipOnHover", typeof(bool), typeof(RasterMapView), new PropertyMetadata(true, null));

        public override void OnApplyTemplate() {
            base.OnApplyTemplate();

            // The direct cast throws if the template has no VisualHost named PART_VisualHost. The
            // rest of the control assumes _visualHost is set once the template is applied.
            _visualHost = (VisualHost)Template.FindName("PART_VisualHost", this);
            _visualHost.AllowDrop = true;
            // The scale is added before the translate, so the translate works in unscaled screen
            // units. Zoom and Move depend on this order.
            var transforms = new TransformGroup();
            transforms.Children.Add(_scaleTransform);
            transforms.Children.Add(_translateTransform);
            _visualHost.RenderTransform = transforms;
            // Hands the same scale instance to the host, so the host sees the current zoom
            // whenever it renders.
            _visualHost.ScaleTransform = _scaleTransform;
            _panel = (Canvas)Template.FindName("PART_Panel", this);
            _panel.Children.Add(_selectionRectangle);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e) {
            base.OnLostMouseCapture(e);
            // Losing capture for any reason ends both a pan and a box drag, so no stale start
            // point lingers into the next move.
            _fromPoint = NonePoint;
            _dragFromPoint = NonePoint;
        }

        private void ResetTransforms() {
            _scaleTransform.ScaleX = 1;
            _scaleTransform.ScaleY = 1;
            _translateTransform.X = 1;
            _translateTransform.Y = 1;
        }

        /// <summary>
        /// Size of the host on screen after scaling; for example, a 1000x800 host at scale 1.1
        /// gives 1100x880.
        /// </summary>
        private Size GetRealSize() {
            return new Size(_visualHost.ActualWidth * _scaleTransform.ScaleX, _visualHost.ActualHeight * _scaleTransform.ScaleY);
        }

        public void CenterOn(int cameraNumber) {
            // Compares as strings: camera number 12 matches a placement whose VxCameraNumber is
            // "12". The first match wins.
            var device = _visualHost.Children.OfType<DeviceDrawingVisual>().FirstOrDefault(d => d.DevicePlacement.VxCameraNumber == cameraNumber.ToString());
            CenterOn(device);
        }

        public void CenterOn(string resourceId) {
            var device = _visualHost.Children.OfType<DeviceDrawingVisual>().FirstOrDefault(d => d.DevicePlacement.VxResourceId == resourceId);
            CenterOn(device);
        }

        private void CenterOn(DeviceDrawingVisual device) {
            // No match from either public overload ends here with FeatureNotFoundException, so
            // callers must handle it.
            if (device == null) {
                throw new FeatureNotFoundException();
            }

            // Selects the device and resets the zoom to 1 before computing the offset, so the
            // translate is worked out at the unscaled size.
            device.DevicePlacement.IsSelected = true;
            _scaleTransform.ScaleX = 1;
            _scaleTransform.ScaleY = 1;

            var deviceLocation = device.NormalizedToRelativePoint(device.DevicePlacement.Coordinate);

            // Moves the device's relative position to the middle of the control: a device at
            // (300,200) in a 1000x800 view gives a translate of (200,200).
            _translateTransform.X = ActualWidth / 2 - deviceLocation.X;
            _translateTransform.Y = ActualHeight / 2 - deviceLocation.Y;
            // The markers are drawn again at the reset scale, as after a zoom.
            _visualHost.RenderItems(ItemsSource);
        }

        public void CenterOn(double normalizedX, double normalizedY) {
            // Nothing happens without an image, because the target point is measured in image
            // pixels.
            if (Source == null) {
                return;
            }
            // values too large or too small are invalid values, so don't do anything for them.
            if (normalizedX < 0.0 || normalizedX > 1.0 || normalizedY < 0.0 || normalizedY > 1.0) {
                return;
            }
            // if x and y are 0, then we fit to screen and center it
            if ((normalizedX == 0) && (normalizedY == 0)) {

                // Fit-to-screen case. For example, a 2000x1000 image in a 1000x800 pane gives
                // wDiff/width 0.5 and hDiff/height 0.2. The larger ratio wins, so zoomFactor =
                // 0.5. The midpoint (1000,500) scales to (500,250), and Move puts it at the pane
                // centre with translate (0,150).
                double height = Source.Height;
                double width = Source.Width;

                double paneHeight = ActualHeight;
                double paneWidth = ActualWidth;

                // Find the midpoints to find the point to move it to show that point in the middle.
                double xMid = width / 2;
                double yMid = height / 2;

                // get the difference between the lengths of the height/width to see which is larger relative to its length, and based on that base our zoom factor.
                double wDiff = width - paneWidth;
                double hDiff = height - paneHeight;

                double zoomFactor = 1.0;
                // Adjust the zoom factor so it fits on the screen.

                if (wDiff / width > hDiff / height) {
                    zoomFactor -= wDiff / width;
                } else {
                    zoomFactor -= hDiff / height;
                }
                // reset x and y to be in the new zoom factor units, as well multiply by 1 if no change, or the new zoom factor amount if there was a change.
                var toPoint = new Point(xMid * zoomFactor, yMid * zoomFactor);
                Move(toPoint, zoomFactor);
                return;
            }

            // normal is 0 to 1, so just multiple the normalizedValue by the height/width to get to the sectioned off point of the map.
            double x = Source.Width * normalizedX;
            double y = Source.Height * normalizedY;
            Move(new Point(x, y));
        }

        /// <summary>
        /// Sets the absolute translate and scale so that point lands at the centre of the control.
        /// It does not re-render the markers.
        /// </summary>
        private void Move(Point point, double scaleFactor = 1) {
            _translateTransform.X = ActualWidth / 2 - point.X;
            _translateTransform.Y = ActualHeight / 2 - point.Y;
            _scaleTransform.ScaleX = scaleFactor;
            _scaleTransform.ScaleY = scaleFactor;
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var rasterMap = (RasterMapView)d;
            // Runs before the null check, so the transforms reset even when the template is not
            // yet applied.
            rasterMap.ResetTransforms();
            if (rasterMap._visualHost != null) {
                // Clears the old markers first so placements from the previous collection don't
                // stay on the map.
                rasterMap._visualHost?.Children.Clear();
                rasterMap._visualHost.RenderItems(rasterMap.ItemsSource);
            }
        }

        private static void OnShowItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var rasterMap = (RasterMapView)d;
            rasterMap._visualHost?.RenderItems(rasterMap.ItemsSource);
        }

        /// <summary>
        /// Relative pan used by mouse dragging and by Zoom. It adds to the current offset.
        /// </summary>
        private void Move(Vector v) {
            _translateTransform.X += v.X;
            _translateTransform.Y += v.Y;
        }

        private void RasterMapView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // A new DataContext starts from the default view with no markers drawn. Markers come
            // back on the next ItemsChanged or ItemsSource change.
            ResetTransforms();
            _visualHost?.Children.Clear();

            // Unhooking the old view model stops it from keeping this control alive and
            // re-rendering it after the switch.
            if (e.OldValue is MapViewModel oldViewModel) {
                oldViewModel.ItemsChanged -= BoundCollection_ItemsChanged;
            }
            if (e.NewValue is MapViewModel newViewModel) {
                newViewModel.ItemsChanged += BoundCollection_ItemsChanged;
            }
        }

        private void BoundCollection_ItemsChanged(object sender, EventArgs e) {
            // ItemsChanged can arrive before OnApplyTemplate. In that case it is ignored, and the
            // markers are drawn when ItemsSource next changes.
            if (_visualHost == null) {
                return;
            }
            _visualHost.RenderItems(ItemsSource);
        }

        private void RasterMapView_MouseWheel(object sender, MouseWheelEventArgs e) {
            // Only the sign of Delta counts, so each wheel notch is one 10% step whatever its
            // size.
            Zoom(e.Delta > 0);
        }

        private void Zoom(bool zoomIn) {
            // Keeps the middle of the scaled host fixed on screen. With a 1000x800 host at scale 1
            // and translate (0,0), the centre is (500,400). Zooming in makes it 1100x880, so f =
            // (-50,-40), and the translate moves by that vector.
            var availableSpace = GetRealSize();
            var start = new Point(_translateTransform.X, _translateTransform.Y);
            var centerX = start.X + availableSpace.Width / 2;
            var centerY = start.Y + availableSpace.Height / 2;

            if (zoomIn) {
                // In and out are not inverse steps: 1.1 * 0.9 = 0.99, so zooming in and then out
                // leaves the scale slightly smaller.
                _scaleTransform.ScaleX *= 1.1;
                _scaleTransform.ScaleY *= 1.1;
            } else {
                _scaleTransform.ScaleX *= 0.9;
                _scaleTransform.ScaleY *= 0.9;
            }

            var newSpace = GetRealSize();
            var f = new Point(centerX - newSpace.Width / 2, centerY - newSpace.Height / 2);
            var v = f - start;
            Move(v);
            // Markers are redrawn after each zoom, and VisualHost.RenderItems gets the current
            // scale through the shared ScaleTransform.
            _visualHost.RenderItems(ItemsSource);
        }

        /// <summary>
        /// Start of a left-button pan, updated on each move. It holds NonePoint when no pan is
        /// active.
        /// </summary>
        private Point _fromPoint = NonePoint;

        /// <summary>
        /// Corner where a right-button selection box began. It holds NonePoint when no box drag is
        /// active.
        /// </summary>
        private Point _dragFromPoint = NonePoint;

        /// <summary> Handles the mouse move event while over the RasterMapView; Moves the canvas view or creates selection box depending on whether the left or right mouse is being pressed. </summary>
        private void RasterMapView_MouseMove(object sender, MouseEventArgs e) {
            // left click
            if (_fromPoint != NonePoint) {
                // Each move pans by the distance since the last event and then moves the anchor,
                // so the image follows the pointer step by step.
                var to = e.GetPosition(this);
                var v = to - _fromPoint;
                Move(v);
                _fromPoint = to;
            }
            // right click
            else if (_dragFromPoint != NonePoint) {
                // A pan takes priority. The box is updated only when no left-button pan is active.
                UpdateSelectionRect(e.GetPosition(this));
            }
        }

        /// <summary> Handles the event that is called when the left button is pressed, and captures the mouse at that point. </summary>
        private void RasterMapView_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Capture keeps MouseMove and button-up arriving even when the pointer leaves the
            // control during a pan.
            CaptureMouse();
            _fromPoint = e.GetPosition(this);
        }

        /// <summary> Handles the event that is called when the right button is pressed, that defines rectangle start point and starts capturing the mouse. </summary>
        private void RasterMapView_MouseRightButtonDown(object sender, MouseButtonEventArgs e) {
            CaptureMouse();

            // Every existing selection is cleared when a new box starts, so the box replaces the
            // selection rather than adding to it.
            var children = _visualHost.Children.OfType<DeviceDrawingVisual>();
            foreach (var child in children) {
                child.DevicePlacement.IsSelected = false;
            }

            _dragFromPoint = e.GetPosition(this);
        }

        private void RasterMapView_MouseLeave(object sender, MouseEventArgs e) {
            // Both subscriptions are dropped so no tooltip opens or polls after the pointer has
            // gone.
            _hoverSubscription.Dispose();
            _mouseMoveSubscription.Dispose();
            _tooltip.IsOpen = false;
        }

        private void RasterMapView_MouseEnter(object sender, MouseEventArgs e) {
            // With hover tooltips off, any earlier subscription is dropped and none is created.
            if (!ShowTooltipOnHover) {
                _hoverSubscription.Dispose();
                _hoverSubscription = Disposable.Empty;
                return;
            }

            _hoverSubscription.Dispose();
            // Throttle fires only after the pointer has rested for 400 ms, on a timer thread.
            // ObserveOn brings the call back to the UI thread before the popup is touched.
            _hoverSubscription = _mouseMoveObservable
                .Throttle(_hoverTime)
                .ObserveOn(Dispatcher)
                .Subscribe(InvokeHoverOnFeature);
        }

        private void RasterMapView_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            // Passed to the drag helper first, so it can record where a possible drag started.
            _cameraDragDrop.LeftButtonDown(sender, e);

            Keyboard.Focus(this);
            FocusManager.SetFocusedElement(this, this);

            // Stopping the timer cancels the pending single-click command, so a double click runs
            // only the double-click command. This holds only when the second press comes within
            // the 0.2-second interval.
            if (e.ClickCount == 2) {
                _clickTimer.Stop();
                var device = _visualHost.GetDeviceAtPosition(e.GetPosition(_visualHost));
                if (device != null) {
                    DeviceDoubleClickedCommand?.Execute(device);
                }
            } else if (e.ClickCount == 1) {
                _clickTimer.Start();
                // The press position is kept on the timer, so the tick tests the spot that was
                // clicked rather than where the pointer is by then.
                _clickTimer.Tag = e.GetPosition(_visualHost);
            }
        }

        private void RasterMapView_PreviewMouseMove(object sender, MouseEventArgs e) {
            var pointOfClick = e.GetPosition(_visualHost);
            var device = _visualHost.GetDeviceAtPosition(pointOfClick);

            // Only "DataSource" markers with a resource id can be dragged, and only once the
            // helper decides the pointer has moved far enough to start a drag.
            if (device != null && !string.IsNullOrEmpty(device.VxResourceId) && device.MarkerType == "DataSource" && _cameraDragDrop.NeedToSetupForDragging(sender, e)) {
                // Dragging a selected marker carries every selected DataSource marker. Dragging an
                // unselected one carries just that one.
                if (device.IsSelected) {
                    //For multiple selection please use only selected drag sources
                    var children = _visualHost.Children.OfType<DeviceDrawingVisual>();
                    foreach (var child in children) {
                        if (child.DevicePlacement.IsSelected && !string.IsNullOrEmpty(child.DevicePlacement.VxResourceId) && child.DevicePlacement.MarkerType == "DataSource") {
                            _cameraDragDrop.AddCameraToDrag(child.DevicePlacement.VxResourceId);
                        }
                    }
                    if (_cameraDragDrop.StartDragging(sender, e)) {
                        // DoDragDrop blocks until the drop finishes. Its resulting effect and
                        // FeatureDragCommand are then passed to the helper to finish the drag.
                        _cameraDragDrop.EndDragging(DragDrop.DoDragDrop((sender as System.Windows.DependencyObject), _cameraDragDrop.GetDragData(), DragDropEffects.Move), FeatureDragCommand);
                    }
                } else {
                    _cameraDragDrop.AddCameraToDrag(device.VxResourceId);
                    if (_cameraDragDrop.StartDragging(sender, e)) {
                        _cameraDragDrop.EndDragging(DragDrop.DoDragDrop((sender as System.Windows.DependencyObject), _cameraDragDrop.GetDragData(), DragDropEffects.Move), FeatureDragCommand);
                    }
                }
            }
        }

        private void ClickTimer_Tick(object sender, EventArgs e) {
            // Stopped first so the command runs once per single click instead of every 0.2
            // seconds.
            _clickTimer.Stop();
            var clickPoint = (System.Windows.Point)_clickTimer.Tag;
            var device = _visualHost.GetDeviceAtPosition(clickPoint);
            if (device != null) {
                DeviceClickedCommand?.Execute(device);
            }
        }

        /// <summary> On video hover show popup tooltip. </summary>
        /// <param name="patternArgs"> Event pattern associated with event. </param>
        private void InvokeHoverOnFeature(EventPattern<MouseEventArgs> patternArgs) {
            try {
                var args = patternArgs.EventArgs;
                // Runs once the pointer has rested. A device under it picks the tooltip type from
                // its MarkerType.
                var (isHoveringOver, hoverDevice) = IsHoveringOverFeature(args);
                if (isHoveringOver) {
                    var position = args.GetPosition(this);
                    args.Handled = true;
                    _tooltip.Placement = PlacementMode.MousePoint;
                    _tooltip.HorizontalOffset = 0;
                    FrameworkElement inputTooltip;
                    if (hoverDevice.MarkerType == "DataSource") {
                        inputTooltip = _featureTooltipFactory.GetCameraCalloutTooltip(hoverDevice.VxResourceId);
                    } else if (hoverDevice.MarkerType == "AccessPoint") {
                        inputTooltip = _featureTooltipFactory.GetAccessPointCalloutTooltip(hoverDevice.VxResourceId);
                    } else if (hoverDevice.MarkerType == "AlarmInput") {
                        inputTooltip = _featureTooltipFactory.GetAlarmInputCalloutTooltip(hoverDevice.VxResourceId);
                    } else if (hoverDevice.MarkerType == "Drawing") {
                        inputTooltip = _featureTooltipFactory.GetDrawingCalloutTooltip(hoverDevice.VxResourceId);
                    } else {
                        return;
                    }
                    _tooltip.Child = inputTooltip;
                    // A negative offset of the tooltip's height places the popup above the mouse
                    // point instead of over it.
                    _tooltip.VerticalOffset = -inputTooltip.ActualHeight;
                    _tooltip.IsOpen = true;
                }
                _mouseMoveSubscription.Dispose();
                // After each rest, a 400 ms sample of MouseMove is started (or restarted) to check
                // whether the pointer has left the marker.
                _mouseMoveSubscription = _mouseMoveObservable
                    .Sample(_hoverTime)
                    .ObserveOn(Dispatcher)
                    .Subscribe(PollForHover);
            } catch (ArgumentException) {
            } catch (Exception) {
            }
        }

        private (bool isHovering, DevicePlacement hoverWrapper) IsHoveringOverFeature(MouseEventArgs mouseEventArgs) {
            const bool hoveringConfimation = true;
            (bool isHovering, DevicePlacement hoverWrapper) noHover = (false, null);
            // A pressed button means a pan, box drag or drag-drop is under way, so no tooltip is
            // offered then.
            if (mouseEventArgs.LeftButton == MouseButtonState.Pressed || mouseEventArgs.RightButton == MouseButtonState.Pressed) {
                return noHover;
            }

            var position = mouseEventArgs.GetPosition(_visualHost);
            var hoverWrapper = _visualHost.GetDeviceAtPosition(position);

            if (hoverWrapper == null) {
                return noHover;
            }

            return (hoveringConfimation, hoverWrapper);
        }

        private void PollForHover(EventPattern<MouseEventArgs> patternArgs) {
            var args = patternArgs.EventArgs;
            // Sampled check. Once the pointer sits over empty map with no button pressed, the
            // popup closes and the sampling stops until the next rest.
            var closeOverlayOnMouseMove = IsHoverOverlayCloseable(args);
            if (closeOverlayOnMouseMove) {
                // need to dispose of mouse move observer because this event won't stop firing due to mouse mvoement.
                _mouseMoveSubscription.Dispose();
                _tooltip.IsOpen = false;
            }
        }

        private bool IsHoverOverlayCloseable(MouseEventArgs mouseEventArgs) {
            // While a button is held the tooltip stays open, because this returns false.
            if (mouseEventArgs.LeftButton == MouseButtonState.Pressed || mouseEventArgs.RightButton == MouseButtonState.Pressed) {
                return false;
            }

            var position = mouseEventArgs.GetPosition(_visualHost);
            return _visualHost.GetDeviceAtPosition(position) == null;
        }
        #region Selection Rectangle/Methods

        /// <summary>
        /// Builds the box from the start corner and the current point in any drag direction. For
        /// example, start (100,50) to (40,80) gives left 40, top 50, width 60, height 30.
        /// </summary>
        private void UpdateSelectionRect(Point pt2) {
            double xPos, yPos, width, height;
            var pt1 = _dragFromPoint;
            if (pt2.X < pt1.X) {
                xPos = pt2.X;
                width = pt1.X - pt2.X;
            } else {
                xPos = pt1.X;
                width = pt2.X - pt1.X;
            }
            if (pt2.Y < pt1.Y) {
                yPos = pt2.Y;
                height = pt1.Y - pt2.Y;
            } else {
                yPos = pt1.Y;
                height = pt2.Y - pt1.Y;
            }

            Canvas.SetLeft(_selectionRectangle, xPos);
            Canvas.SetTop(_selectionRectangle, yPos);
            _selectionRectangle.Width = width;
            _selectionRectangle.Height = height;
        }
        #endregion

        /// <summary> Checks if the RasterMapView has focus. </summary>
        public bool HasKeyboardFocus { get; private set; }

        /// <summary> Sets the keyboard focus on the RasterMapView if it doesn't have it already. </summary>
        public async Task TryKeyboardFocus() {
            // The flag follows the GotKeyboardFocus and LostKeyboardFocus handlers, so a focused
            // control skips the dispatcher call.
            if (HasKeyboardFocus) {
                return;
            }

            // have to dispatch because sometimes we are trying to set keyboard focus while the RaterMapView is being created.
            await Dispatcher.InvokeAsync(() => { return Keyboard.Focus(this); });
        }

        /// <summary> All of the maps don't get to the phone pad features yet. </summary>
        /// <returns> Default to a list of strings, because this won't be used. </returns>
        public Task<List<string>> GetShownDatasourceIds() {
            // Always completes at once with an empty list.
            return Task.FromResult(new List<string>());
        }

        #region DragDrop Events

        /// <summary> Helper class used to setup and manage drag and drop operations. </summary>
        private DragDropHelper _cameraDragDrop;

        /// <summary> Special point used to represent a point outside the visible area of the map; will never be seen. </summary>
        private static readonly Point NonePoint = new Point(double.MinValue, double.MaxValue);

        private readonly IObservable<EventPattern<MouseEventArgs>> _mouseMoveObservable;

        private readonly IFeatureTooltipFactory _featureTooltipFactory;

        /// <summary>
        /// The same 400 ms is the rest time before a tooltip opens and the sampling period for
        /// closing it.
        /// </summary>
        private static readonly TimeSpan _hoverTime = TimeSpan.FromMilliseconds(400);

        private static readonly double _translateFactor = 40;
        #region Destination Events

        private void RasterMapView_DragDestinationEnter(object sender, DragEventArgs e) {
            // The drop-target handlers below pass each WPF drag event straight to the shared
            // DragDropHelper, which also holds the drag state for this control as a source.
            _cameraDragDrop.DragEnter(sender, e);
        }

        private void RasterMapView_DragDestinationLeave(object sender, DragEventArgs e) {
            _cameraDragDrop.DragLeave(sender, e);
        }

        private void RasterMapView_DragDestinationOver(object sender, DragEventArgs e) {
            _cameraDragDrop.DragOver(sender, e);
        }

        private void RasterMapView_DragDestinationDrop(object sender, DragEventArgs e) {
            _cameraDragDrop.DestDragDrop(sender, e);
        }
        #endregion

        #region Source Events

        /// <summary>
        /// The drag-source feedback and continue queries also go to the helper, which started the
        /// drag in PreviewMouseMove.
        /// </summary>
        private void RasterMapView_GiveFeedback(object sender, GiveFeedbackEventArgs e) {
            _cameraDragDrop.GiveFeedback(sender, e);
        }

        private void RasterMapView_QueryContinue(object sender, QueryContinueDragEventArgs e) {
            _cameraDragDrop.QueryContinue(sender, e);
        }
        #endregion

        public ICommand FeatureDragCommand
        {
            get { return (ICommand)GetValue(FeatureDragCommandProperty); }
            set { SetValue(FeatureDragCommandProperty, value); }
        }

        /// <summary>
        /// Passed to DragDropHelper.EndDragging after each drag of map markers.
        /// </summary>
        public static readonly DependencyProperty FeatureDragCommandProperty = DependencyProperty.Register("FeatureDragCommand", typeof(ICommand), typeof(RasterMapView), new PropertyMetadata(null));

        #endregion
    }
}
