using Dranetia.Phoenix.EventViewer.Utilities;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace Dranetia.Phoenix.EventViewer
{
    /// <summary>
    /// Interaction logic for VidThumb.xaml
    /// </summary>
    public partial class VidThumb : UserControl
    {
        // Space kept free at the right end of the marker's travel
        private const double MarkerWidthPad = 10;

        /// <summary>
        /// Null until the first successful load and again after StopClips runs, so every use checks
        /// it first.
        /// </summary>
        private DispatcherTimer _dispatcherTimer;
        private int _currentFrame;
        private int _totalFrames;
        TimeSpan _timeBetweenFrames = TimeSpan.FromSeconds(1);
        int _evenNumberOfFrames = 10;
        private bool _showingClips = false;

        // Dependency property for IsOpen
        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register("IsOpen", typeof(bool), typeof(VidThumb), new PropertyMetadata(false, OnIsOpenPropertyChanged));

        // This is the list of frames that will be flipped through
        private List<BitmapSource> _frameList;


        public bool IsOpen
        {
            get
            {
                return (bool)GetValue(IsOpenProperty);
            }
            set
            {
                SetValue(IsOpenProperty, value);
            }
        }
        public VidThumb()
        {
            InitializeComponent();
            DataContextChanged += VidThumb_DataContextChanged;
        }

        /// <summary>
        /// A new item drops the old item's timer and frame and shows the spinner; while open
        /// (another event selected with the details showing) it restarts the clips on the new
        /// item's frames.
        /// </summary>
        private void VidThumb_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _dispatcherTimer?.Stop();
            _dispatcherTimer = null;
            VidImage.Source = null;
            VidProgress.Visibility = Visibility.Visible;
            if (IsOpen)
            {
                _showingClips = false;
                StartClips();
            }
        }

        /// <summary>
        /// Loads the frames of the data source and starts flipping through them
        /// </summary>
        private async void StartClips()
        {
            if (!_showingClips)
            {
                VidUnavailable.Visibility = Visibility.Hidden;

                // The data context must be a SerEventDevice; with any other context no frames load
                // and the unavailable label shows.
                SerEventDevice dataSource = DataContext as SerEventDevice;

                if (dataSource != null)
                {
                    // The await hands control back to the dispatcher, so the panel may close or
                    // another item be selected before the frames arrive; those frames are dropped.
                    var frames = await dataSource.GetDataSourceFrames(_timeBetweenFrames, _evenNumberOfFrames);
                    if (DataContext != dataSource || !IsOpen) return;
                    _frameList = frames;
                }

                if (dataSource != null && _frameList != null && _frameList.Count > 0)
                {
                    // Cached at load so the tick handler can wrap and place the marker without
                    // recounting.
                    _totalFrames = _frameList.Count;
                    _currentFrame = 0;

                    // Reinitialize the timer, if we need to.
                    if (_dispatcherTimer != null)
                    {
                        // Stopped here and now, not through the queued StopClips, which would run
                        // after this method and stop the new timer instead.
                        _dispatcherTimer.Stop();
                    }

                    _showingClips = true; // Started showing clips

                    // Set up the timer that will pan through the list of images
                    _dispatcherTimer = new DispatcherTimer();
                    _dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                    _dispatcherTimer.Interval = _timeBetweenFrames;

                    if (_showingClips)
                    {
                        VidProgress.Visibility = Visibility.Collapsed;
                        // The progress spinner stays visible until this point, covering the whole
                        // wait for frames.
                        _dispatcherTimer.Start();
                    }
                }
                else
                { 
                    VidProgress.Visibility = Visibility.Collapsed;
                    VidUnavailable.Visibility = Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Method that creates a bitmap image for the dispatcher timer to use when panning through the images to
        /// create the 'video'.
        /// </summary>
        /// <param name="resourceName"></param>
        /// <returns></returns>
        private BitmapSource CreateBitmapSource(string resourceName)
        {
            return new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/" + resourceName));
        }

        /// <summary>
        /// Called when the panel closes. During the StartClips method Open is false, so
        /// we need to check.
        /// </summary>
        private void StopClips()
        {
            // Queued on the dispatcher so the stop runs on the UI thread the timer belongs to,
            // whatever thread called this.
            Application.Current.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    _showingClips = false;

                    if (_dispatcherTimer != null)
                    {
                        _dispatcherTimer.Stop();
                        _dispatcherTimer = null;
                    }
                })
            );            
        }

        private static void OnIsOpenPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            VidThumb rotator = source as VidThumb;

            if ((bool)e.NewValue)
            {
                // The cast result is not null-checked, so the property must only be set on a
                // VidThumb.
                rotator.StartClips();
            }
            else
            {
                rotator.StopClips();
            }
        }

        /// <summary>
        /// Timer ticks while the timer is running. This is what gives us our flip book 'video'.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Bounds check
            if (_frameList != null && _frameList.Count > _currentFrame)
            {

                // The marker is placed by frame index; for example with 10 frames and a 210-pixel
                // image, frame 5 sits at 5/9 of 200, about 111 pixels.
                VidImage.Source = _frameList[_currentFrame];
                double width = VidImage.ActualWidth;

                // A single frame would divide by zero, and an image narrower than the pad would
                // give a negative margin.
                if (_totalFrames > 1 && width > MarkerWidthPad)
                {
                    double maxTravel = width - MarkerWidthPad;
                    double spacing = (double)_currentFrame / (_totalFrames - 1) * (maxTravel);

                    Thickness thickness = VidMarker.Margin;
                    thickness.Left = spacing;
                    VidMarker.Margin = thickness;
                }
            }

            _currentFrame += 1;

            if (_currentFrame >= _totalFrames)
            {
                _currentFrame = 0;
            }

            // Stops within one tick of the panel closing, even when StopClips raced with the load.
            if (!IsOpen)
            {
                StopClips();
            }
        }
    }
}
