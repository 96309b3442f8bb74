/*
 * Shows a raster map that zooms with the mouse wheel and pans by dragging, with device markers
 * drawn by a VisualHost template part. Zoom and pan are one scale transform and one translate
 * transform on that host, so the image and its markers move together. Each mouse event goes to the
 * VisualHost first, and this control pans only when the host declines it. A drop inside the host
 * becomes a 0..1 map position passed to DropCommand. The handlers use the host without a null
 * check, so OnApplyTemplate must run before any mouse or drop event.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using Dranetia.Phoenix.DrareDor.Tabs.Maps.Types;

namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Views
{
    [TemplatePart(Name = "PART_VisualHost", Type = typeof(VisualHost))]
    [TemplatePart(Name = "PART_Panel", Type = typeof(Canvas))]
    public class RasterMapView : Control
    {
        /// <summary>
        /// Sentinel meaning that no pan drag is in progress; MouseMove compares against it exactly.
        /// </summary>
        private static readonly Point NonePoint = new Point(double.MinValue, double.MaxValue);

        private VisualHost _visualHost;
        private Canvas _panel;

        /// <summary>
        /// Last pointer position of the current pan drag, in this control's coordinates, or
        /// NonePoint when no drag is active.
        /// </summary>
        private Point _fromPoint = NonePoint;

        private readonly Dictionary<string, FormattedText> _textDictionary = new Dictionary<string, FormattedText>();

        /// <summary>
        /// The scale is centred at the origin, so zooming grows the host toward the right and
        /// bottom; the wheel handler makes up for this with a translation.
        /// </summary>
        private readonly ScaleTransform _scaleTransform = new ScaleTransform(1, 1, 0, 0);
        private readonly TranslateTransform _translateTransform = new TranslateTransform(0, 0);

        static RasterMapView()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(RasterMapView), new FrameworkPropertyMetadata(typeof(RasterMapView)));
        }

        public RasterMapView()
        {
            MouseWheel += RasterMapView_MouseWheel;
            MouseDown += RasterMapView_MouseDown;
            MouseMove += RasterMapView_MouseMove;
            MouseUp += RasterMapView_MouseUp;
            DataContextChanged += RasterMapView_DataContextChanged;
            Drop += MapView_Drop;
        }
        
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource",
                typeof(ObservableCollection<DevicePlacement>), typeof(RasterMapView), new PropertyMetadata(null));

        public ObservableCollection<DevicePlacement> ItemsSource
        {
            get => (ObservableCollection<DevicePlacement>)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public static readonly DependencyProperty SourceProperty =
                DependencyProperty.Register("Source", typeof(ImageSource), typeof(RasterMapView), new PropertyMetadata(null));

        public ImageSource Source
        {
            get => (ImageSource)GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public static readonly DependencyProperty DropCommandProperty =
            DependencyProperty.Register("DropCommand", typeof(ICommand), typeof(RasterMapView), new PropertyMetadata(null));

        public ICommand DropCommand { get => (ICommand)GetValue(DropCommandProperty); set => SetValue(DropCommandProperty, value); }

        public static readonly DependencyProperty EnableMarkerEditsProperty =
            DependencyProperty.Register("EnableMarkerEdits", typeof(bool), typeof(RasterMapView), new PropertyMetadata(false));

        public bool EnableMarkerEdits { get => (bool)GetValue(EnableMarkerEditsProperty); set => SetValue(EnableMarkerEditsProperty, value); }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The template must supply both parts with these types: a missing part leaves the
            // field null and the next line throws, and a part of the wrong type fails the cast.
            _visualHost = (VisualHost)Template.FindName("PART_VisualHost", this);

            _visualHost.AllowDrop = true;
            // The host gets this same scale instance, so each marker visual it creates is given
            // the current zoom.
            _visualHost.ScaleTransform = _scaleTransform;

            // Scale comes before translation, so the translation is in screen units and is not
            // itself scaled by the zoom.
            var transformGroup = new TransformGroup();
            transformGroup.Children.Add(_scaleTransform);
            transformGroup.Children.Add(_translateTransform);

            _visualHost.RenderTransform = transformGroup;

            _panel = (Canvas)Template.FindName("PART_Panel", this);
        }

        protected override void OnLostMouseCapture(MouseEventArgs e)
        {
            base.OnLostMouseCapture(e);

            // Losing capture, through MouseUp or any other way, ends the pan drag.
            _fromPoint = NonePoint;
        }

        private void RasterMapView_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            var visualHostSizeInit = GetRealSize();

            var locationInit = new Point(_translateTransform.X, _translateTransform.Y);

            // Screen position of the host's scaled centre before this zoom step.
            var originalScreenPoint = new Point(locationInit.X + visualHostSizeInit.Width / 2, locationInit.Y + visualHostSizeInit.Height / 2);

            // Each notch multiplies the scale by 1.1 to zoom in or 0.9 to zoom out; one notch in
            // and one out gives 0.99, not 1.
            if (e.Delta > 0)
            {
                _scaleTransform.ScaleX = (1.1) * _scaleTransform.ScaleX;
                _scaleTransform.ScaleY = (1.1) * _scaleTransform.ScaleY;
            }
            else
            {
                _scaleTransform.ScaleX = (0.9) * _scaleTransform.ScaleX;
                _scaleTransform.ScaleY = (0.9) * _scaleTransform.ScaleY;
            }

            var visualHostSizeLast = GetRealSize();
            
            // Moves the host so its centre stays in place. Example: a 200x100 host at scale 1 with
            // no translation has its centre at (100, 50); at scale 1.1 its size is 220x110, so the
            // target origin is (-10, -5) and the host moves by that vector.
            var targetLocation = new Point(originalScreenPoint.X - visualHostSizeLast.Width / 2, originalScreenPoint.Y - visualHostSizeLast.Height / 2);

            var delta = targetLocation - locationInit;

            Move(delta);

            // Every marker is redrawn after each zoom step.
            _visualHost.RenderItems(ItemsSource);
        }

        private void ResetTransforms()
        {
            _scaleTransform.ScaleX = 1;
            _scaleTransform.ScaleY = 1;

            _translateTransform.X = 1;
            _translateTransform.Y = 1;
        }

        /// <summary>
        /// On-screen size of the host after zoom; translation does not change it.
        /// </summary>
        private Size GetRealSize()
        {
            return new Size(_visualHost.ActualWidth * _scaleTransform.ScaleX,
                                _visualHost.ActualHeight * _scaleTransform.ScaleY);
        }

        private void Move(Vector v)
        {
            _translateTransform.X += v.X;
            _translateTransform.Y += v.Y;
        }

        private void RasterMapView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // A new data context restores the default zoom and pan and drops the drawn markers;
            // the host is null here if the template has not been applied yet.
            ResetTransforms();

            _visualHost?.Children.Clear();
        }

        private void RasterMapView_MouseUp(object sender, MouseButtonEventArgs e)
        {
            // Releasing capture ends a pan through OnLostMouseCapture; the host is told separately
            // so it drops its marker selection.
            ReleaseMouseCapture();

            _visualHost.VisualHost_MouseUp(sender, e);
        }

        private void RasterMapView_MouseMove(object sender, MouseEventArgs e)
        {
            // A marker drag in the host takes precedence over panning.
            if (_visualHost.HandleMouseMove(e))
            {
                return;
            }

            if (_fromPoint == NonePoint)
            {
                return;
            }

            var toPoint = e.GetPosition(this);

            // Vector since the previous move event, so the translation follows the pointer one
            // step at a time.
            var v = toPoint - _fromPoint;

            Move(v);

            _fromPoint = toPoint;
        }

        private void RasterMapView_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // When the host takes the click for a marker, no pan starts and the mouse is not
            // captured.
            if (_visualHost.HandleMouseDown(e))
            {
                return;
            }

            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // Capture keeps move events arriving while the pointer is outside the control
                // during the pan.
                CaptureMouse();

                _fromPoint = e.GetPosition(this);
            }
        }

        private void MapView_Drop(object sender, DragEventArgs e)
        {
            // GetPosition accounts for the host's render transform, so this point is in the host's
            // own unscaled coordinates.
            var point = e.GetPosition(_visualHost);

            // Drops outside the host's bounds are ignored.
            if (point.X < 0 || point.Y < 0)
            {
                return;
            }

            if (point.X > _visualHost.ActualWidth || point.Y > _visualHost.ActualHeight)
            {
                return;
            }

            // Becomes a 0..1 fraction of the host's size; on a 200x100 host, (50, 25) becomes
            // (0.25, 0.25).
            var locationpoint = _visualHost.ScreenToLocation(point);
            var data = new MapDropInfo<Point>(e.Data, locationpoint);

            // Nothing happens when no command is bound.
            DropCommand?.Execute(data);
        }
    }
}
