/*
 * Drives a zoom-map picture-in-picture view. A timer periodically takes a video snapshot that
 * becomes the thumbnail and sets the video resolution. A normalized crop rectangle (0 to 1 on both
 * axes) is converted into a pixel box on the map by ProcessCropBounds. That conversion runs again
 * whenever the crop or the map size changes. Drag points that the view pushes into the subject are
 * sampled every 33 ms; each sample moves the box by the pointer delta and then re-centres the crop
 * on the pointer's normalized position. Crop updates throw until a valid resolution exists, which
 * normally arrives with the first snapshot.
 */
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;
using Dranetia.Phoenix.UI.Util;
using Timer = System.Timers.Timer;
using EventArgs = System.EventArgs;

namespace Dranetia.Phoenix.UI.ViewModel
{
    /// <summary>
    /// ZoomMap ViewModel
    /// </summary>
    public class ZoomMapViewModel : SeViewModelBase, IViewPort
    {
        /// <summary>
        /// Snapshot period in milliseconds; MAX_SNAPSHOT_WAIT is passed to WithTimeout and is kept
        /// just under this period.
        /// </summary>
        private const double SNAPSHOT_INTERVAL_MS = 3000;
        /// <summary>
        /// Sample forwards only the latest drag point in each 33 ms window, about 30 updates per
        /// second, and drops the points in between.
        /// </summary>
        private static readonly TimeSpan DRAG_UPDATE_FREQUENCY = TimeSpan.FromMilliseconds(33);
        private static readonly TimeSpan MAX_SNAPSHOT_WAIT = TimeSpan.FromMilliseconds(2900);
        /// <summary>
        /// The whole frame in normalized coordinates, used as the initial crop and by Reset.
        /// </summary>
        private static readonly Rect ENTIRE_SCENE = new Rect(0, 0, 1, 1);

        /// <summary>
        /// The view pushes drag points in with OnNext; the subscription made in the constructor
        /// consumes them.
        /// </summary>
        private readonly Subject<Point> _pipWindowDraggingObservable = new Subject<Point>();
        private readonly ZoomMapModel _zoomMapModel;

        private Timer _snapImageTimer = new Timer(SNAPSHOT_INTERVAL_MS);
        /// <summary>
        /// Set while a started timer exists, so a second StartSnapShotTimer call does not attach
        /// another timer.
        /// </summary>
        private bool _isTakingSnapshots;
        private double _zoomLevel = 1;
        private bool _showPictureInPicture;
        private Size _videoResolution = new Size(0, 0);
        /// <summary>
        /// The first drag delta is measured from (0,0), because this field is only assigned at the
        /// end of OnPipWindowDragging.
        /// </summary>
        private Point _lastMousePosition;
        /// <summary>
        /// Starts as Disposable.Empty so UnsubscribeFromDragging can dispose it before any
        /// subscription exists.
        /// </summary>
        private IDisposable _pipWindowDraggingSubscription = Disposable.Empty;
        private Rect _cropBounds;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ZoomMapViewModel()
        {
            _zoomMapModel = new ZoomMapModel();
            _cropBounds = ENTIRE_SCENE;

            // The box starts at the current map size; the loaded and size-changed commands later
            // recompute it through ProcessCropBounds.
            Col0 = 0;
            Row0 = 0;
            Col1 = ZoomMapWidth;
            Row1 = ZoomMapHeight;

            ViewSizeChangedCommand = new RelayCommand<SizeChangedEventArgs>(ExecuteViewSizeChanged);
            ZoomMapViewLoadedCommand = new RelayCommand<Dranetia.Phoenix.Common.Events.EventArgs<Size>>(ExecuteZoomMapViewLoaded);

            // Subscribing here makes dragging work from construction until Cleanup disposes the
            // subscription.
            SubscribeToDragging();
        }

        /// <summary>
        /// Gets the PIP window dragging observable.
        /// </summary>
        /// <value>
        /// The PIP window dragging observable.
        /// </value>
        public Subject<Point> PipWindowDraggingObservable
        {
            get { return _pipWindowDraggingObservable; }
        }

        /// <summary>
        /// Gets the view size changed command.
        /// </summary>
        public RelayCommand<SizeChangedEventArgs> ViewSizeChangedCommand { get; private set; }

        /// <summary>
        /// Gets the ZoomMap view loaded command.
        /// </summary>
        public RelayCommand<Dranetia.Phoenix.Common.Events.EventArgs<Size>> ZoomMapViewLoadedCommand { get; private set; }

        /// <summary>
        /// Gets or sets the video resolution.
        /// </summary>
        /// <value>
        /// The video resolution.
        /// </value>
        public Size VideoResolution
        {
            get { return _videoResolution; }
            set
            {
                // A zero or negative dimension is logged and dropped, so the last valid resolution
                // is kept. Before any valid value arrives, the resolution stays 0x0 and every
                // UpdateCropBounds overload throws.
                if (!IsValidResolution(value))
                {
                    Log.Warn(string.Format("Got invalid resolution {0}. Ignoring...", value));
                    return;
                }

                // No change notification is raised for this property.
                if (_videoResolution != value)
                {
                    _videoResolution = value;
                }
            }
        }

        /// <summary>
        /// While this is null, snapshot updates log and return without changing the image or the
        /// resolution.
        /// </summary>
        public Dranetia.Phoenix.UI.Tucson.Core.ISnapshotter Snapshotter { get; set; }

        /// <summary>
        /// Gets or sets the crop bounds.
        /// </summary>
        /// <value>
        /// The crop bounds.
        /// </value>
        public Rect CropBounds
        {
            get { return _cropBounds; }
            set
            {
                // ProcessCropBounds runs even when Set finds the value unchanged, so every
                // assignment recomputes the pixel box.
                Set(ref _cropBounds, value);
                ProcessCropBounds();
            }
        }

        /// <summary>
        /// Gets or sets zoom level
        /// </summary>        
        public double ZoomLevel
        {
            get { return _zoomLevel; }
            // Setting the zoom does not move the box by itself; it only sizes the next crop
            // computed by UpdateCropBounds(Point).
            set { Set(ref _zoomLevel, value); }
        }

        /// <summary>
        /// Gets or sets X
        /// </summary>
        public int X
        {
            get { return _zoomMapModel.X; }
            set
            {
                // Like the other model-backed properties below, this stores the value in the model
                // and notifies only when it actually changes.
                if (_zoomMapModel.X != value)
                {
                    _zoomMapModel.X = value;
                    NotifyPropertyChanged("X");
                }
            }
        }

        /// <summary>
        /// Gets or sets Y
        /// </summary>        
        public int Y
        {
            get { return _zoomMapModel.Y; }
            set
            {
                if (_zoomMapModel.Y != value)
                {
                    _zoomMapModel.Y = value;
                    NotifyPropertyChanged("Y");
                }
            }
        }

        /// <summary>
        /// Gets or sets ZX
        /// </summary>        
        public double ZX
        {
            get { return _zoomMapModel.ZX; }
            set
            {
                if (_zoomMapModel.ZX != value)
                {
                    _zoomMapModel.ZX = value;
                    NotifyPropertyChanged("ZX");
                }
            }
        }

        /// <summary>
        /// Gets or sets ZY
        /// </summary>        
        public double ZY
        {
            get { return _zoomMapModel.ZY; }
            set
            {
                if (_zoomMapModel.ZY != value)
                {
                    _zoomMapModel.ZY = value;
                    NotifyPropertyChanged("ZY");
                }
            }
        }

        /// <summary>
        /// Gets or sets Image Width
        /// </summary>        
        public double ZoomMapWidth
        {
            get { return _zoomMapModel.ZoomMapWidth; }
            set
            {
                if (_zoomMapModel.ZoomMapWidth != value)
                {
                    _zoomMapModel.ZoomMapWidth = value;
                    NotifyPropertyChanged("ZoomMapWidth");
                }
            }
        }

        /// <summary>
        /// Gets or sets Image Height
        /// </summary>        
        public double ZoomMapHeight
        {
            get { return _zoomMapModel.ZoomMapHeight; }
            set
            {
                if (_zoomMapModel.ZoomMapHeight != value)
                {
                    _zoomMapModel.ZoomMapHeight = value;
                    NotifyPropertyChanged("ZoomMapHeight");
                }
            }
        }

        /// <summary>
        /// (Col0,Row0) ---------> (Col1,Row0)
        ///     |                         |
        ///     |                         |
        ///     |                         |
        ///     |                         |
        /// (Col0,Row1) ---------> (Col1,Row1)
        /// The above illustrates the scaling.
        /// Gets or sets COl0
        /// </summary>
        public double Col0
        {
            get { return _zoomMapModel.Col0; }
            set
            {
                if (_zoomMapModel.Col0 != value)
                {
                    _zoomMapModel.Col0 = value;
                    NotifyPropertyChanged("Col0");
                }
            }
        }

        /// <summary>
        /// Gets or sets col1
        /// </summary>
        public double Col1
        {
            get { return _zoomMapModel.Col1; }
            set
            {
                if (_zoomMapModel.Col1 != value)
                {
                    _zoomMapModel.Col1 = value;
                    NotifyPropertyChanged("Col1");
                }
            }
        }

        /// <summary>
        /// Gets or sets col2
        /// </summary>
        public double Col2
        {
            get { return _zoomMapModel.Col2; }
            set
            {
                if (_zoomMapModel.Col2 != value)
                {
                    _zoomMapModel.Col2 = value;
                    NotifyPropertyChanged("Col2");
                }
            }
        }

        /// <summary>
        /// Gets or sets row0
        /// </summary>        
        public double Row0
        {
            get { return _zoomMapModel.Row0; }
            set
            {
                if (_zoomMapModel.Row0 != value)
                {
                    _zoomMapModel.Row0 = value;
                    NotifyPropertyChanged("Row0");
                }
            }
        }

        /// <summary>
        /// Gets or sets row1
        /// </summary>        
        public double Row1
        {
            get { return _zoomMapModel.Row1; }
            set
            {
                if (_zoomMapModel.Row1 != value)
                {
                    _zoomMapModel.Row1 = value;
                    NotifyPropertyChanged("Row1");
                }
            }
        }

        /// <summary>
        /// Gets or sets row2
        /// </summary>        
        public double Row2
        {
            get { return _zoomMapModel.Row2; }
            set
            {
                if (_zoomMapModel.Row2 != value)
                {
                    _zoomMapModel.Row2 = value;
                    NotifyPropertyChanged("Row2");
                }
            }
        }

        /// <summary>
        /// Gets or sets PIP Image
        /// </summary>        
        public BitmapSource PipImage
        {
            get { return _zoomMapModel.PIPImage; }
            set
            {
                // Unlike the other setters, this one notifies even when the same image is assigned
                // again.
                _zoomMapModel.PIPImage = value;
                NotifyPropertyChanged("PipImage");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [show picture in picture].
        /// </summary>
        public bool ShowPictureInPicture
        {
            get { return _showPictureInPicture; }
            set { Set(ref _showPictureInPicture, value); }
        }

        /// <summary>
        /// Executes the view size changed.
        /// </summary>
        /// <param name="sizeChangedArgs">The size changed arguments.</param>
        public void ExecuteViewSizeChanged(SizeChangedEventArgs sizeChangedArgs)
        {
            // A null argument is ignored, leaving the map size and the box unchanged.
            if (sizeChangedArgs == null)
            {
                return;
            }

            SizeChanged(sizeChangedArgs.NewSize);
        }

        /// <summary>
        /// Executes the zoom map view loaded.
        /// </summary>
        /// <param name="viewSizeArgs">The view size arguments.</param>
        public void ExecuteZoomMapViewLoaded(Dranetia.Phoenix.Common.Events.EventArgs<Size> viewSizeArgs)
        {
            if (viewSizeArgs == null)
            {
                return;
            }

            SizeChanged(viewSizeArgs.Parameter);
        }

        private void SizeChanged(Size newSize)
        {
            // Example: map 200x100 with crop (0.25, 0.5, 0.5, 0.5) gives Col0 50, Col1 100, Row0
            // 50 and Row1 50.
            ZoomMapWidth = newSize.Width;
            ZoomMapHeight = newSize.Height;
            ProcessCropBounds();
        }

        public void StartSnapShotTimer()
        {
            // This snapshot is taken on every call, even when the timer is already running.
            UpdateSnapshot(this, EventArgs.Empty); //Fetch a snapshot immediately instead of waiting for the first timer interval
            if (_isTakingSnapshots)
            {
                return;
            }

            _isTakingSnapshots = true;
            // A new timer is built on each start because StopSnapShotTimer disposes and nulls the
            // old one. With no SynchronizingObject set, Elapsed is raised on a thread-pool thread.
            _snapImageTimer = new Timer(SNAPSHOT_INTERVAL_MS);
            _snapImageTimer.Elapsed += UpdateSnapshot;
            _snapImageTimer.Start();
        }

        public void StopSnapShotTimer()
        {
            if (!_isTakingSnapshots)
            {
                return;
            }

            _isTakingSnapshots = false;

            // The timer may already be null after an earlier stop.
            if (_snapImageTimer != null)
            {
                _snapImageTimer.Stop();
                _snapImageTimer.Dispose();
                _snapImageTimer = null;
            }
        }

        public void UpdateCropBounds(double xOffset, double yOffset)
        {
            // Throws InvalidOperationException when there is no valid resolution;
            // OnPipWindowDragging catches that exception.
            ThrowIfInvalidResolution();

            var center = CropBounds.GetCenter();
            // If the current crop's center lies exactly on the left or top edge, for example a
            // zero-size rect at the origin, the method returns without applying the offsets.
            if (center.X == 0 || center.Y == 0)
            {
                return;
            }

            Log.Debug(string.Format("XOffset: {0} YOffset: {1}", xOffset, yOffset));

            // The offsets are normalized pointer positions, not deltas, so they replace the center
            // entirely.
            center.X = xOffset;
            center.Y = yOffset;

            // NaN arises from 0/0, for instance when the map has zero width and the pointer is at
            // 0.
            if (!double.IsNaN(center.X) && !double.IsNaN(center.Y))
            {
                UpdateCropBounds(center);
            }
        }

        public void UpdateCropBounds(Point center)
        {
            ThrowIfInvalidResolution();

            // The crop is square in normalized units; zoom 4 gives 0.25 on each side.
            var cropH = 1/ZoomLevel;
            var cropW = cropH;

            // Example: center (0.9, 0.5) at zoom 4 gives left 0.775 and top 0.375. Because 0.775 +
            // 0.25 exceeds 1, left is clamped to 0.75, giving the rect (0.75, 0.375, 0.25, 0.25).
            var left = center.X - (cropW/2);
            var top = center.Y - (cropH/2);

            // Bounds the center point to the valid region of the image
            // Don't bound the output bounds to maintain zoom level since display will
            // account for this.
            if (left < 0)
            {
                left = 0;
            }

            if (left + cropW > 1)
            {
                // The crop can exceed 1 only when the zoom is below 1. For zoom 0.5 and center
                // 0.5, left becomes -0.5 and is clamped to 0; the width of 2 is then clamped to 1
                // and left stays 0.
                if (cropW > 1)
                {
                    cropW = 1; //if a center point of the crop bounds results in the bounds falling off the image of a zoom level - bound the zoom level
                }
                left = 1 - cropW;
            }

            if (top < 0)
            {
                top = 0;
            }

            if (top + cropH > 1)
            {
                if (cropH > 1)
                {
                    cropH = 1; //if a center point of the crop bounds results in the bounds falling off the image of a zoom level - bound the zoom level
                }
                top = 1 - cropH;
            }

            var location = new Point(left, top);
            var bounds = new Rect(location, new Size(cropW, cropH));

            UpdateCropBounds(bounds);
        }

        public void UpdateCropBounds(Rect newBounds)
        {
            // This overload is public, so it repeats the resolution check even when called through
            // the other overloads.
            ThrowIfInvalidResolution();

            CropBounds = newBounds;
        }

        private void ThrowIfInvalidResolution()
        {
            if (!IsValidResolution(VideoResolution))
            {
                Log.Warn(string.Format("Invalid resolution {0}.", VideoResolution));
                throw new InvalidOperationException("No valid VideoResolution detected.");
            }
        }

        private bool IsValidResolution(Size resolution)
        {
            return resolution.Width > 0 && resolution.Height > 0;
        }

        /// <summary>
        /// Handles the Elapsed event of the Timer control.
        /// </summary>
        private async void UpdateSnapshot(object sender, EventArgs e)
        {
            // A fresh token source is made for each tick. It is cancelled only when the awaited
            // call throws TaskCanceledException, which tells a still-running snapshot to stop at
            // its token check.
            var cancelTokSrc = new CancellationTokenSource();

            try
            {
                await UpdateSnapshot(cancelTokSrc.Token).WithTimeout(MAX_SNAPSHOT_WAIT);
            }
            catch (TaskCanceledException)
            {
                cancelTokSrc.Cancel();
            }
        }

        public async Task UpdateSnapshot(CancellationToken cancelTok)
        {
            if (Snapshotter == null)
            {
                Log.Debug("Could not update snapshot, Snapshotter is null.");
                return;
            }

            try
            {
                // The image is assigned before the cancellation check. A late cancellation
                // therefore still shows the new image and only skips the resolution update; the
                // resulting exception is logged below.
                PipImage = await Snapshotter.TakeSnapshotAsync(cancelTok);
                cancelTok.ThrowIfCancellationRequested();
                // A BitmapSource's Width and Height are device-independent units, which equal
                // pixel counts only at 96 DPI.
                VideoResolution = new Size(PipImage.Width, PipImage.Height);
            }
            catch (Exception ex)
            {
                Log.DebugException("Failed to update Snapshot.", ex);
            }
        }

        private void ProcessCropBounds()
        {
            // Col1 and Row1 receive the box's pixel width and height, not its far corner. The drag
            // handler depends on this when it tests Col0 + Col1 against ZoomMapWidth.
            var left = CropBounds.X;
            var w = CropBounds.Width;
            var top = CropBounds.Y;
            var h = CropBounds.Height;

            Col0 = Math.Round(ZoomMapWidth*left);
            Col1 = Math.Round(ZoomMapWidth*w);
            Row0 = Math.Round(ZoomMapHeight*top);
            Row1 = Math.Round(ZoomMapHeight*h);
        }

        private void SubscribeToDragging()
        {
            // Disposing first keeps repeated calls from stacking subscriptions.
            UnsubscribeFromDragging();

            _pipWindowDraggingSubscription =
                _pipWindowDraggingObservable
                    .Sample(DRAG_UPDATE_FREQUENCY)
                    .Subscribe(OnPipWindowDragging);
        }

        private void UnsubscribeFromDragging()
        {
            _pipWindowDraggingSubscription.Dispose();
        }

        private void OnPipWindowDragging(Point mouseCoord)
        {
            // The pointer position is converted to the normalized 0..1 range for UpdateCropBounds.
            var xOffset = mouseCoord.X/ZoomMapWidth;
            var yOffset = mouseCoord.Y/ZoomMapHeight;

            // The box is moved by the pointer delta since the last sample and clamped to the map.
            // Example: map width 200, Col1 50, Col0 140 and a move of +20 give 210, which exceeds
            // 200, so Col0 becomes 150. When the crop update below succeeds, ProcessCropBounds
            // overwrites Col0 and Row0 from the new crop.
            if (Col0 + mouseCoord.X - _lastMousePosition.X < 0)
            {
                Col0 = 0;
            }
            else if (Col0 + (mouseCoord.X - _lastMousePosition.X) + Col1 > ZoomMapWidth)
            {
                Col0 = ZoomMapWidth - Col1;
            }
            else
            {
                Col0 = Col0 + (mouseCoord.X - _lastMousePosition.X);
            }

            if (Row0 + mouseCoord.Y - _lastMousePosition.Y < 0)
            {
                Row0 = 0;
            }
            else if (Row0 + (mouseCoord.Y - _lastMousePosition.Y) + Row1 > ZoomMapHeight)
            {
                Row0 = ZoomMapHeight - Row1;
            }
            else
            {
                Row0 = Row0 + (mouseCoord.Y - _lastMousePosition.Y);
            }

            try
            {
                // Before the first valid resolution this throws. The exception is logged, and the
                // pixel move above stays as the only visible change.
                UpdateCropBounds(xOffset, yOffset);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // Updated even when the crop update fails, so the next delta is measured from this
            // sample.
            _lastMousePosition = mouseCoord;
        }

        /// <summary>
        /// Resets the zoom map to its' default state
        /// </summary>
        public async Task Reset()
        {
            // The crop is set to the full frame first, which resets the box to the full map. It is
            // reassigned after the delay, and awaiting Reset waits for both assignments.
            ZoomLevel = 1;
            CropBounds = ENTIRE_SCENE;
            await Task.Delay(Constants.ZoomMapResetDelayMs);
            CropBounds = DigitalPtzController.EmptyRect;
        }

        /// <summary>
        /// Cleanup method
        /// </summary>
        public override void Cleanup()
        {
            // Stopping the timer first keeps ticks from starting new snapshots during teardown.
            // The base Cleanup then clears the cursor override.
            StopSnapShotTimer();
            UnsubscribeFromDragging();
            Snapshotter = null;
            base.Cleanup();
        }
    }
}
