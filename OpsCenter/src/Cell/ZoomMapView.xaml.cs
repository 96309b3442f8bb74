using System;
using Dranetia.Phoenix.Common.Windows;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class ZoomMapView
    {
        #region Constants

        /// <summary>
        /// Bounds for the PIP width; the height is always derived from the width times the aspect
        /// ratio.
        /// </summary>
        private const int MINIMUM_WIDTH = 75;
        private const int MAXIMUM_WIDTH = 250;

        /// <summary>
        ///     Default aspect ratio of the video displayed in the PIP control;
        /// </summary>
        private const double DEFAULT_PIP_IMAGE_ASPECT_RATIO = 0.5625;

        /// <summary>
        /// Ratio of the size of the PIP window to the size of the webelement (play cell, maximized cell or monitor)
        /// </summary>
        private const double PIP_SIZE_RATIO = 0.25;

        #endregion

        /// <summary>
        ///     Used to track dragging activity of the PIP map over the PIP Window
        /// </summary>
        private Point _lastMousePosition;

        /// <summary>
        ///     Cached value of Width/Height ratio of the image shown in the PIP control, see <see cref="OnZoomMapViewImageChanged" />. This value is maintained independently from the
        ///     <see cref="ZoomMapViewImage"/> property because the Height and Width of the image is 0 when the camera is shut down, causing this value to be NaN and never set up again. If
        ///     this value is NaN when a new image is displayed (e.g. from the Dafault image), the PIP map cannot be viewed by the user.
        /// </summary>
        private double _pipImageAspectRatio = DEFAULT_PIP_IMAGE_ASPECT_RATIO;

        /// <summary>
        /// Indicates that the dragable PIP component is being dragged by the user
        /// </summary>
        public static readonly DependencyProperty PipWindowDraggingSubjectProperty = DependencyProperty.Register(nameof(PipWindowDraggingSubject), typeof(ISubject<Point>), typeof(ZoomMapView));

        /// <summary>
        /// PIP image property assigned to the zoom map Image control
        /// </summary>
        public static readonly DependencyProperty ZoomMapViewImageProperty = DependencyProperty.Register(nameof(ZoomMapViewImage), typeof(BitmapSource), typeof(ZoomMapView), new PropertyMetadata(OnZoomMapViewImageChanged));

        public static readonly DependencyProperty PIPVisibilityProperty = DependencyProperty.Register("PIPVisibility", typeof(Visibility), typeof(ZoomMapView), new FrameworkPropertyMetadata(Visibility.Collapsed));
        public static readonly DependencyProperty ThisWidthProperty = DependencyProperty.Register("_ThisWidth", typeof(object), typeof(ZoomMapView), new FrameworkPropertyMetadata(0, OnWidthPropertyChanged));
        public static readonly DependencyProperty ThisHeightProperty = DependencyProperty.Register("_ThisHeight", typeof(object), typeof(ZoomMapView), new FrameworkPropertyMetadata(0, OnHeightPropertyChanged));
        public ZoomMapView()
        {
            this.InitializeComponent();
            this.DataContextChanged += this.ZoomMapView_DataContextChanged;
            this.Loaded += ZoomMapView_Loaded;
            this.IsVisibleChanged += ZoomMapView_IsVisibleChanged;
        }

        private void ZoomMapView_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateViewModelZoomMapDimensions();
            ZoomMapViewLoaded?.Invoke(this, ZoomMapViewLoaded.CreateArgs(new Size(ActualWidth, ActualHeight)));

        }

        private void ZoomMapView_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            UpdateViewModelZoomMapDimensions();
        }

        /// <summary>
        /// When the zoom map window loads, it passes its width and height to the view model so that the web renderer can
        /// render the zoom map image to the correct size
        /// </summary>
        public event EventHandler<EventArgs<Size>> ZoomMapViewLoaded;

        #region Properties

        public ISubject<Point> PipWindowDraggingSubject
        {
            get
            {
                return (ISubject<Point>)GetValue(PipWindowDraggingSubjectProperty);
            }
            set
            {
                SetValue(PipWindowDraggingSubjectProperty, value);
            }
        }

        /// <summary>
        /// Gets or sets the PIP image property for the zoom map Image control
        /// </summary>
        public BitmapSource ZoomMapViewImage
        {
            get
            {
                return (BitmapSource)GetValue(ZoomMapViewImageProperty);
            }
            set
            {
                SetValue(ZoomMapViewImageProperty, value);
            }
        }

        /// <summary>
        ///Gets or sets the Visibility of the overall PIP map control
        /// </summary>
        public Visibility PIPVisibility
        {
            get
            {
                return (Visibility)GetValue(PIPVisibilityProperty);
            }
            set
            {
                SetValue(PIPVisibilityProperty, value);
            }
        }

        public double _ThisWidth
        {
            get
            {
                return Convert.ToDouble(GetValue(ThisWidthProperty));
            }
            set
            {
                SetValue(ThisWidthProperty, value);
            }
        }

        public double _ThisHeight
        {
            get
            {
                return Convert.ToDouble(GetValue(ThisHeightProperty));
            }
            set
            {
                SetValue(ThisHeightProperty, value);
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Adjust the size of the PIP window so that it remains a constant ratio to the size of the video player and to the size of the video within that player.
        /// </summary>
        private void UpdatePipSize()
        {
            try
            {
                // The PIP window is a quarter of the host width, e.g. 600 wide gives 150, then 150
                // * 0.5625 = 84.375 high.
                var hypotheticalWidth = _ThisWidth*PIP_SIZE_RATIO;

                // A zero or negative host width falls back to the maximum size instead of hiding
                // the control.
                if (hypotheticalWidth <= 0) //if setting the width and height to zero, the PIP control won't show up.
                {
                    this.Width = MAXIMUM_WIDTH;
                    this.Height = MAXIMUM_WIDTH * _pipImageAspectRatio;
                    return;
                }

                // Clamped to 250, e.g. a 1200-wide host gives 300, so the size becomes 250 x
                // 140.625.
                if (hypotheticalWidth > MAXIMUM_WIDTH)
                {
                    hypotheticalWidth = MAXIMUM_WIDTH;
                    this.Width = hypotheticalWidth;
                    this.Height = hypotheticalWidth*_pipImageAspectRatio;
                    return;
                }

                // Clamped to 75, e.g. a 200-wide host gives 50, so the size becomes 75 x 42.1875.
                if (hypotheticalWidth < MINIMUM_WIDTH)
                {
                    hypotheticalWidth = MINIMUM_WIDTH;
                    this.Width = hypotheticalWidth;
                    this.Height = hypotheticalWidth*_pipImageAspectRatio;
                    return;
                }

                this.Width = hypotheticalWidth;
                this.Height = hypotheticalWidth * _pipImageAspectRatio;
                return;
            }
            catch (Exception ex)
            {
                // Sizing errors are logged and swallowed, leaving the previous size in place.
                ex.DebugException();
            }
        }

        /// <summary>
        /// Passes the overall size of the image to the view model so it can draw the thumbnail
        /// </summary>
        private void ZoomMapView_DataContextChanged(object sender, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            UpdateViewModelZoomMapDimensions();
        }

        private void UpdateViewModelZoomMapDimensions()
        {
            // Dimensions are pushed only once the control is both loaded and visible, since
            // ActualWidth and ActualHeight are not yet meaningful before layout.
            if (IsVisible && IsLoaded)
            {
                if (DataContext is ZoomMapViewModel viewModel)
                {
                    viewModel.ZoomMapHeight = ActualHeight;
                    viewModel.ZoomMapWidth = ActualWidth;
                }
            }
        }

        private void PTZPort_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Handles mouse dragging on the PIP window
        /// </summary>
        private void PTZPort_MouseMove(object sender, MouseEventArgs e)
        {
            // Drags that start on a scrollbar are ignored, so scrolling does not move the zoom
            // map.
            if (e.Source is IInputElement source && ((DependencyObject)e.OriginalSource).FindVisualParent<System.Windows.Controls.Primitives.ScrollBar>() == null)
            {
                Point mousePosition = e.GetPosition(source);

                // A position equal to the previous one is not republished, which suppresses
                // duplicate drag points.
                if (e.LeftButton == MouseButtonState.Pressed
                     && (mousePosition != _lastMousePosition)
                     && PipWindowDraggingSubject != null)
                {
                    PipWindowDraggingSubject.OnNext(mousePosition);
                }

                // The position is recorded even without a pressed button, so the first drag move
                // compares against the latest hover position.
                _lastMousePosition = mousePosition;
            }

            e.Handled = true;
        }

        private void PTZPort_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Resetting to the origin means a drag that starts exactly at 0,0 will not publish its
            // first point.
            _lastMousePosition.X = 0;
            _lastMousePosition.Y = 0;
            e.Handled = true;
        }

        private void UserControl_MouseEnter(object sender, MouseEventArgs e)
        {
            CursorHelper.OverrideCursor(Cursors.Arrow);
        }

        #endregion

        #region Property Changed Event Handlers

        /// <summary>
        ///     Event handler; Invoked when the value of <see cref="ZoomMapViewImageProperty" /> attached to this control changes.
        /// </summary>
        /// <remarks>
        ///     Checks for NaN values in <see cref="ZoomMapViewImageProperty" />, caused by changing to 0 when the
        ///     cell is not streaming and is displaying a stock image in the Image control, and then overwrites <see cref="_pipImageAspectRatio" />
        ///     with the value in the property (if there is one). This value is cached so that when the camera is shut down and the value of <see cref="ZoomMapViewImageProperty" />
        ///     returns to NaN, <see cref="_pipImageAspectRatio" /> remains valid so the PIP window can continue to function properly.
        /// </remarks>
        private static void OnZoomMapViewImageChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var @this = d as ZoomMapView;
            if (@this?.ZoomMapViewImage == null)
                return;

            var image = @this.ZoomMapViewImage;

            // Images with NaN or zero width are skipped, so the cached ratio is never overwritten
            // with NaN or infinity.
            if (double.IsNaN(image.Height) || double.IsNaN(image.Width) || 0.0 == image.Width)
                return;

            // The ratio is height over width, e.g. 1080 / 1920 = 0.5625, the same as the default.
            var imageAspectRatio = image.Height / image.Width;

            if (imageAspectRatio != @this._pipImageAspectRatio)
            {
                @this._pipImageAspectRatio = imageAspectRatio;
                // Only the height is adjusted; the width keeps the value from the last sizing
                // pass.
                @this.Height = @this.Width * @this._pipImageAspectRatio;
            }
        }
       
        /// <summary>
        /// Width and height changes both recompute the size from the width alone; the height
        /// property has no influence on the result.
        /// </summary>
        private static void OnWidthPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            var @this = sender as ZoomMapView;
            @this?.UpdatePipSize();
        }
        
        private static void OnHeightPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs eventArgs)
        {
            var @this = sender as ZoomMapView;
            @this?.UpdatePipSize();
        }

        #endregion
    }
}
