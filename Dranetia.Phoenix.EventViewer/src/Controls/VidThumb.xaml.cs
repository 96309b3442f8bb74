/*
 * Plays a short loop of still frames for the MainEvent in DataContext while IsOpen is true.
 * Turning IsOpen on fetches the frames for the event's data source and time from the ISerenity
 * service resolved from the Unity container. A one-second DispatcherTimer then shows the frames
 * one by one and slides a marker across the image. Turning IsOpen off stops the timer. If no
 * frames come back, or DataContext is not a MainEvent, the progress display is collapsed and the
 * unavailable notice is shown.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Microsoft.Practices.Unity;
using Dranetia.Phoenix.EventViewer.Models.Types;
using Dranetia.Phoenix.EventViewer.Services.Serenity;
using Dranetia.Phoenix.EventViewer.ViewModels;

namespace Dranetia.Phoenix.EventViewer.Controls
{
    /// <summary>
    /// Interaction logic for VidThumb.xaml
    /// </summary>
    public partial class VidThumb : UserControl
    {
        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen",
            typeof(bool),
            typeof(VidThumb),
            new PropertyMetadata(false, OnIsOpenPropertyChanged)
        );

        private static void OnIsOpenPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs e )
        {
            var thumb = source as VidThumb;
            if ((bool)e.NewValue)
            {
                thumb?.StartClips();
            }
            else
            {
                thumb?.StopClips();
            }
        }

        private readonly ISerenity _serenity;
        private DispatcherTimer _dispatcherTimer;
        private readonly TimeSpan _timeBetweenFrames = TimeSpan.FromSeconds(1);
        private int _currentFrame;
        private int _totalFrames;
        private List<BitmapSource> _frameList;

        public VidThumb()
        {
            InitializeComponent();
            _serenity = ViewModelLocator.Container.Resolve<ISerenity>();

            _dispatcherTimer = new DispatcherTimer();
            _dispatcherTimer.Tick += dispatcherTimer_Tick;
            _dispatcherTimer.Interval = _timeBetweenFrames;
        }

        /// <summary>
        /// This is async void, so setting IsOpen does not wait for the fetch. If IsOpen turns false
        /// before the awaits finish, the timer can still start afterwards; the IsOpen check in
        /// dispatcherTimer_Tick stops it on the first tick.
        /// </summary>
        private async void StartClips()
        {
            VidUnavailable.Visibility = Visibility.Hidden;

            if (DataContext is MainEvent mainEvent)
            {
                var sourceId = await mainEvent.SerEvent.GetDataSourceId();

                // The interval argument comes from _timeBetweenFrames, which is 1 second here.
                _frameList = await _serenity.GetSnapshots(mainEvent.SerEvent.UtcTime, sourceId, (int)_timeBetweenFrames.TotalSeconds, 10);

                if (_frameList.Count > 0)
                {
                    _totalFrames = _frameList.Count;
                    _currentFrame = 0;

                    // A timer still running from an earlier open is stopped before it starts again
                    // from frame 0.
                    if (_dispatcherTimer.IsEnabled)
                    {
                        StopClips();
                    }

                    VidProgress.Visibility = Visibility.Collapsed;

                    _dispatcherTimer.Start();
                }
                else
                {
                    VidProgress.Visibility = Visibility.Collapsed;
                    VidUnavailable.Visibility = Visibility.Visible;
                }
            }
            else
            {
                VidProgress.Visibility = Visibility.Collapsed;
                VidUnavailable.Visibility = Visibility.Visible;
            }
        }

        private void StopClips()
        {
            _dispatcherTimer.Stop();
        }

        /// <summary>
        /// Shows the current frame, then places VidMarker so its left margin runs from 0 at the
        /// first frame to width minus 10 at the last. For example, with 10 frames and an image 210
        /// wide, frame 3 sits at 3/9 × 200 ≈ 66.7. The frame-count and width checks avoid a
        /// division by zero and a negative margin.
        /// </summary>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (_frameList != null && _frameList.Count > _currentFrame)
            {
                VidImage.Source = _frameList[_currentFrame];

                var width = VidImage.ActualWidth;

                if (_totalFrames > 1 && width > 10)
                {
                    var posInImage = (double)_currentFrame / (_totalFrames - 1) * (width - 10);

                    var margin = VidMarker.Margin;
                    margin.Left = posInImage;
                    VidMarker.Margin = margin;
                }
            }

            // The index wraps to 0 after the last frame, so playback loops until the timer is
            // stopped.
            _currentFrame++;

            if (_currentFrame >= _totalFrames)
            {
                _currentFrame = 0;
            }

            // Catches a tick that arrives after IsOpen turned off, including a timer started by a
            // StartClips whose awaits finished late.
            if (!IsOpen)
            {
                StopClips();
            }
        }
    }
}
