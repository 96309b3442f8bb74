/*
 * Keeps a list of overlay shapes (lines, ellipses, rectangles, polygons) whose coordinates are
 * normalized, and paints them into a WriteableBitmap that fits the window while keeping the
 * video's aspect ratio. Callers add, update or remove shapes under _overlayLock and set a dirty
 * flag. The first DrawOverlay or UpdateOverlay call starts two Rx subscriptions on the UI
 * dispatcher: a sampled frame tick that repaints the bitmap when it is dirty, and a sampled size
 * stream that rebuilds the bitmap. Video size changes from OnChange, window size setters and
 * SetRotation all feed that size stream. Timestamp updates are a separate subscription, and
 * Dispose ends all three.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Controls.Overlays;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Transport;

namespace Dranetia.Phoenix.UI.Tucson.Controls
{
    /// <summary>
    /// Maintains the designer state of an <see cref="OverlayWindow"/> as well as the overloading 
    /// necessary to update its contents
    /// </summary>
    public class OverlayWindowViewModel : NotifyPropertyChangedBase, IVideoCellChangeReceiver, IDisposable
    {
        #region Private Fields

        //Frequency at which to update the overlays
        private static readonly TimeSpan OVERLAY_RENDER_INTERVAL = TimeSpan.FromSeconds(1 / 15.0);
        
        //Frequency at which to update the timestamp
        private static readonly TimeSpan TIMESTAMP_UPDATE_FREQUENCY = TimeSpan.FromMilliseconds(200);

        //Frequency at which to update the base image and overlay bitmaps
        private static readonly TimeSpan SIZE_CHANGE_FREQUENCY = TimeSpan.FromMilliseconds(200);
        
        /// <summary>
        /// Guards _overlays and _hasOverlays. DrawOverlays takes this lock inside _bitmapLock, so
        /// any new code that needs both must take them in that same order.
        /// </summary>
        private readonly object _overlayLock = new object();

        /// <summary>
        /// Guards replacing OverlayBitmap in OnSizeChanged against painting it in DrawOverlays, so
        /// a draw pass never switches bitmaps halfway through.
        /// </summary>
        private readonly object _bitmapLock = new object();
        // Dispatcher for the UI Thread
        private readonly IDispatcher _dispatcher;

        //Translates coordinates from base in the range [-1,1) to pixels
        private readonly DrawingCanvasPointTranslator _pointTranslator;

        private readonly ITimestampProvider _timestampProvider;

        /// <summary>
        /// Draw order is list order. DrawOverlay and UpdateOverlay find entries with IndexOf, which
        /// uses the drawing's Equals, while RemoveOverlay compares the ID string.
        /// </summary>
        private readonly List<OverlayDrawing> _overlays;

        /// <summary>
        /// Each OnNext asks for a bitmap resize. Sample passes on at most one request per 200 ms
        /// interval, so a burst of window or video size changes leads to a single OnSizeChanged. A
        /// Subject does not replay values, so signals sent before the subscription exists are lost.
        /// </summary>
        private readonly Subject<Unit> _sizeChanges;
        
        //Whether or not the overlays bitmap or any of its child elements need updating
        private volatile bool _isOverlaysDirty;

        //Used to destroy the timestamp subscription
        private IDisposable _timestampSubscription = Disposable.Empty;

        //Used to destroy the size change subscription
        private IDisposable _sizeChangeSubscription = Disposable.Empty;

        //Used to destroy the overlay render tick subscription
        private IDisposable _renderTickSubscription = Disposable.Empty;

        /// <summary>
        /// Set once by CreateOverlaySubscriptionsIfNeeded. Nothing shown here clears it, so the
        /// subscriptions are built only once per instance.
        /// </summary>
        private bool _hasOverlays;

        //Maintains the height of the video
        private int _videoHeight;

        //Maintains the width of the video
        private int _videoWidth;

        //Holds the overlays to be displayed on top of the video frames
        private WriteableBitmap _overlayBitmap;

        /// <summary>
        /// Together with _windowHeight, this caps the canvas size in OnSizeChanged, where the
        /// decimal values are truncated to whole pixels.
        /// </summary>
        private decimal _windowWidth;

        private decimal _windowHeight;

        private Instant _timestamp = SystemClock.Instance.GetCurrentInstant();

        private Visibility _overlayVisibility = Visibility.Hidden;

        private double _overlayHeight = 30.0;

        private double _timestampFontSize = 15.0;

        private VideoScreen _videoScreen;

        private Guid _overlayWindowId = Guid.NewGuid();

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Starts no subscriptions. The render and size pipelines begin on the first DrawOverlay or
        /// UpdateOverlay call, and timestamps begin with SubscribeToTimestampUpdates.
        /// </summary>
        public OverlayWindowViewModel(ITimestampProvider timestampProvider, IDispatcher dispatcher)
        {
            _isOverlaysDirty = false;
            _timestampProvider = timestampProvider;
            _dispatcher = dispatcher;            
            // Rotation starts at Rotation_0. The translator has no canvas size until OnSizeChanged
            // calls Update.
            _pointTranslator = new DrawingCanvasPointTranslator(VideoRotation.Rotation_0);
            _overlays = new List<OverlayDrawing>();
            _sizeChanges = new Subject<Unit>();
        }

        #endregion

        #region Interface Implementations

        /// <summary>
        /// A drawing that IndexOf already finds is logged and not added again, so it is never
        /// listed twice.
        /// </summary>
        public void DrawOverlay(OverlayDrawing drawing)
        {
            lock (_overlayLock)
            {
                if (_overlays.IndexOf(drawing) >= 0)
                {
                    Log.Error($"Overlay with ID={drawing.ID} already exists cannot re-add");
                }
                else
                {
                    _overlays.Add(drawing);
                    _isOverlaysDirty = true;
                }

                // This runs even when the add was rejected. Monitor locks are re-entrant, so the
                // nested lock on _overlayLock inside the call does not block.
                CreateOverlaySubscriptionsIfNeeded();
            }            
        }

        /// <summary>
        /// Swaps in the new instance at the matching position, so the next dirty pass draws its new
        /// values in the same stacking order.
        /// </summary>
        public void UpdateOverlay(OverlayDrawing drawing)
        {
            lock (_overlayLock)
            {
                int index = _overlays.IndexOf(drawing);
                if (index >= 0)
                {
                    _overlays[index] = drawing;
                    _isOverlaysDirty = true;
                }
                else
                {
                    Log.Error($"Unable to update non-existent overlay (ID={drawing.ID}, Type={drawing.GetType().Name})");
                }
                CreateOverlaySubscriptionsIfNeeded();
            }            
        }

        private void CreateOverlaySubscriptionsIfNeeded()
        {
            lock (_overlayLock)
            {
                if (!_hasOverlays)
                {
                    _hasOverlays = true;
                    // Both pipelines are scheduled on the UI dispatcher, so DrawOverlays and
                    // OnSizeChanged run on the thread that owns the WriteableBitmap.
                    DispatcherScheduler schedulee = new DispatcherScheduler(_dispatcher.UnderlyingDispatcher);

                    UnsubscribeFromRenderTickUpdates();
                    // FrameUpdating fires once per rendered frame. Sample at 1/15 s (about 66.7
                    // ms) lets at most one tick through per interval, so at 60 fps roughly every
                    // fourth frame calls DrawOverlays, which returns at once if nothing is dirty.
                    _renderTickSubscription =
                        Observable.FromEventPattern<RenderingEventArgs>(e => CompositionTargetEx.FrameUpdating += e,
                                e => CompositionTargetEx.FrameUpdating -= e)
                            .Sample(OVERLAY_RENDER_INTERVAL)
                            .SubscribeOn(schedulee)
                            .ObserveOn(schedulee)
                            .Subscribe(_ => DrawOverlays());
                    // Requests a draw without waiting for the first tick. It is a no-op until
                    // OnSizeChanged has created a bitmap.
                    _dispatcher.Dispatch(DrawOverlays);

                    UnsubscribeFromSizeUpdates();
                    _sizeChangeSubscription =
                        _sizeChanges.Sample(SIZE_CHANGE_FREQUENCY)
                            .ObserveOn(schedulee)
                            .Subscribe(_ => OnSizeChanged());

                    // Size signals sent before this subscription existed were dropped, so one is
                    // pushed now. That lets the first sampled pass build a bitmap from the current
                    // video and window sizes.
                    _sizeChanges.OnNext(Unit.Default);
                }
            }
        }

        /// <summary>
        /// Removes only the first entry whose ID matches. An unknown ID changes nothing and logs
        /// nothing, and this call does not start the subscriptions.
        /// </summary>
        public void RemoveOverlay(string overlayId)
        {
            lock (_overlayLock)
            {
                for (int i = 0; i < _overlays.Count; ++i)
                {
                    if (_overlays[i].ID == overlayId)
                    {
                        _overlays.RemoveAt(i);
                        _isOverlaysDirty = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the list dirty so the next tick clears the bitmap to empty.
        /// </summary>
        public void RemoveAllOverlays()
        {
            lock (_overlayLock)
            {
                _overlays.Clear();
                _isOverlaysDirty = true;
            }
        }

        /// <summary>
        /// At Rotation_90 or Rotation_270 the stored width and height are swapped. For example, a
        /// 1920x1080 cell is stored as VideoWidth 1080 and VideoHeight 1920. sizeChanged is worked
        /// out from the stored values before they are overwritten.
        /// </summary>
        public void OnChange(elnoVex.utils.VideoCellChange change)
        {
            bool sizeChanged = VideoHeight != change.Size.Height || VideoWidth != change.Size.Width;
            bool rotated = _pointTranslator.Rotation == VideoRotation.Rotation_270
                           || _pointTranslator.Rotation == VideoRotation.Rotation_90;
            VideoHeight = rotated ? change.Size.Width : change.Size.Height;
            VideoWidth = rotated ? change.Size.Height : change.Size.Width;

            if (sizeChanged)
            {
                _sizeChanges.OnNext(Unit.Default);
            }
        }

        /// <summary>
        /// Fits the video's aspect ratio inside the window. For a 1920x1080 video (ratio about
        /// 1.778) in an 800x600 window, the width is 800 and the height is 450, which fits. In an
        /// 800x400 window, 450 is too tall, so the height becomes 400 and the width becomes 711. A
        /// zero video dimension returns early, which avoids dividing by zero.
        /// </summary>
        private void OnSizeChanged()
        {
            if (VideoHeight == 0 || VideoWidth == 0)
            {
                return;
            }

            System.Drawing.Size canvasSize = new System.Drawing.Size();
            decimal videoAspectRatio = (decimal)VideoWidth / VideoHeight;
            canvasSize.Width = (int) WindowWidth;
            canvasSize.Height = (int)(WindowWidth / videoAspectRatio);

            //Fit to height a viewport scaled exactly like the video
            if (canvasSize.Height > WindowHeight)
            {
                canvasSize.Height = (int) WindowHeight;
                canvasSize.Width = (int)(WindowHeight * videoAspectRatio);
            }

            // The new bitmap is blank, so it is marked dirty. That way the next tick repaints
            // every overlay onto it.
            lock (_bitmapLock)
            {
                OverlayBitmap = CreateBitmap(canvasSize.Width, canvasSize.Height);
                _isOverlaysDirty = true;
            }

            // From here on, the translator maps normalized points onto the new canvas pixel size.
            _pointTranslator.Update(canvasSize);
        }        

        /// <summary>
        /// Only the translator changes here. VideoWidth and VideoHeight are swapped on the next
        /// OnChange, which reads the rotation at that time.
        /// </summary>
        public void SetRotation(VideoRotation rotation)
        {
            _pointTranslator.ApplyRotation(rotation);
            _sizeChanges.OnNext(Unit.Default);
        }

        #endregion

        #region Public Properties

        public int VideoHeight
        {
            get { return _videoHeight; }
            set { SetField(ref _videoHeight, value); }
        }

        public int VideoWidth
        {
            get { return _videoWidth; }
            set { SetField(ref _videoWidth, value); }
        }

        public WriteableBitmap OverlayBitmap
        {
            get { return _overlayBitmap; }
            set { SetField(ref _overlayBitmap, value); }
        }

        public decimal WindowWidth
        {
            private get { return _windowWidth; }
            // Only a value that SetField reports as changed triggers a resize request, so setting
            // the same width again does nothing.
            set
            {
                if (SetField(ref _windowWidth, value))
                {
                    _sizeChanges.OnNext(Unit.Default);
                }
            }
        }

        public decimal WindowHeight
        {
            private get { return _windowHeight; }
            set
            {
                if (SetField(ref _windowHeight, value))
                {
                    _sizeChanges.OnNext(Unit.Default);
                }
            }
        }        

        /// <summary>
        /// Set from the timestamp provider callback started by SubscribeToTimestampUpdates.
        /// </summary>
        public Instant Timestamp
        {
            get { return _timestamp; }
            set { SetField(ref _timestamp, value); }
        }

        public Visibility OverlayVisibility
        {
            get
            {
                return _overlayVisibility;
            }

            set
            {
                SetField(ref _overlayVisibility, value);
            }
        }

        public double OverlayHeight
        {
            get
            {
                return _overlayHeight;
            }

            set
            {
                SetField(ref _overlayHeight, value);
            }
        }

        public double TimestampFontSize
        {
            get
            {
                return _timestampFontSize;
            }

            set
            {
                SetField(ref _timestampFontSize, value);
            }
        }

        public VideoScreen VideoScreen
        {
            get
            {
                return _videoScreen;
            }

            set
            {
                SetField(ref _videoScreen, value);
            }
        }

        public Guid OverlayWindowId
        {
            get
            {
                return _overlayWindowId;
            }

            set
            {
                SetField(ref _overlayWindowId, value);
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Drops any earlier subscription first, so only one key is followed at a time. The
        /// provider receives the 200 ms frequency.
        /// </summary>
        public void SubscribeToTimestampUpdates(int timestampKey)
        {
            UnsubscribeFromTimestampUpdates();
            _timestampSubscription = _timestampProvider.Subscribe(timestampKey, TIMESTAMP_UPDATE_FREQUENCY,
                time => { Timestamp = time.Time; });
        }

        /// <summary>
        /// The field starts as Disposable.Empty, so calling this before any subscription does
        /// nothing.
        /// </summary>
        public void UnsubscribeFromTimestampUpdates()
        {
            _timestampSubscription.Dispose();
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", MessageId = "System.Exception", Justification = "Subject is state deterministic and does not throw")]
        public void UnsubscribeFromSizeUpdates()
        {
            _sizeChangeSubscription.Dispose();            
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", MessageId = "System.Exception", Justification = "Subject is state deterministic and does not throw")]
        private void UnsubscribeFromRenderTickUpdates()
        {            
            _renderTickSubscription.Dispose();
        }

        /// <summary>
        /// Ends the three subscriptions but leaves _hasOverlays set, so a later DrawOverlay or
        /// UpdateOverlay does not restart the render or size pipelines.
        /// </summary>
        public void Dispose()
        {
            UnsubscribeFromTimestampUpdates();
            UnsubscribeFromSizeUpdates();
            UnsubscribeFromRenderTickUpdates();
        }

        #endregion

        #region Methods

        [SuppressMessage("Microsoft.Design","CA1031:DoNotCatchGeneralExceptionTypes", 
            MessageId = "System.Exception", 
            Justification = "Log is state deterministic and does not throw")]
        private void DrawOverlays()
        {
            // The bitmap lock is taken first, then the overlay lock, so the bitmap cannot be
            // swapped while overlays are painted onto it.
            lock (_bitmapLock)
            {
                //Cannot render overlays if we don't have a bitmap yet to draw on
                if (OverlayBitmap == null || !_isOverlaysDirty)
                {
                    // The dirty flag is left set, so a pass skipped for lack of a bitmap is
                    // retried on a later tick.
                    return;
                }

                // Keeps one bitmap context open for the Clear call and all the shape calls in this
                // pass.
                using (OverlayBitmap.GetBitmapContext())
                {
                    // Every pass repaints from scratch, so removed or moved overlays leave no
                    // trace behind.
                    OverlayBitmap.Clear();

                    lock (_overlayLock)
                    {
                        foreach (OverlayDrawing drawing in _overlays)
                        {
                            // Drawing types not listed here are skipped without any message.
                            if (drawing is LineOverlay)
                            {
                                DrawLine(drawing as LineOverlay);
                            }
                            else if (drawing is EllipseOverlay)
                            {
                                DrawEllipse(drawing as EllipseOverlay);
                            }
                            else if (drawing is RectangleOverlay)
                            {
                                DrawRectangle(drawing as RectangleOverlay);
                            }
                            else if (drawing is PolygonOverlay)
                            {
                                DrawPolygon(drawing as PolygonOverlay);
                            }
                        }

                        // The flag is cleared only after a full pass while both locks are held. A
                        // change made afterwards sets it again and triggers another pass.
                        _isOverlaysDirty = false;
                    }
                }
            }
        }

        private void DrawLine(LineOverlay line)
        {
            // Maps a normalized point, with coordinates in [-1,1), to canvas pixels using the
            // current rotation and canvas size.
            System.Drawing.Point beginPoint = _pointTranslator.Translate(line.StartPoint);
            System.Drawing.Point endPoint = _pointTranslator.Translate(line.EndPoint);
            OverlayBitmap.DrawLine(beginPoint.X, beginPoint.Y, endPoint.X, endPoint.Y, line.LineColor);
        }

        private void DrawRectangle(RectangleOverlay rect)
        {
            System.Drawing.Point upperLeft = _pointTranslator.TranslateUpperLeft(rect.UpperLeft, rect.BottomRight);
            System.Drawing.Point bottomRight = _pointTranslator.TranslateBottomRight(rect.UpperLeft, rect.BottomRight);

            // The fill is drawn before the border, so the border stays visible on top of it.
            if (rect.FillColor != null)
            {
                // Only the fill color goes through ToColorInt. The border color is passed as a
                // Color.
                OverlayBitmap.FillRectangle(upperLeft.X, upperLeft.Y, bottomRight.X, bottomRight.Y, ToColorInt(rect.FillColor.Value));
            }

            if (rect.BorderColor != null)
            {
                OverlayBitmap.DrawRectangle(upperLeft.X, upperLeft.Y, bottomRight.X, bottomRight.Y, rect.BorderColor.Value);
            }
        }

        private void DrawEllipse(EllipseOverlay ellipse)
        {
            System.Drawing.Point upperLeft = _pointTranslator.TranslateUpperLeft(ellipse.UpperLeft, ellipse.BottomRight);
            System.Drawing.Point bottomRight = _pointTranslator.TranslateBottomRight(ellipse.UpperLeft, ellipse.BottomRight);

            if (ellipse.FillColor != null)
            {
                OverlayBitmap.FillEllipse(upperLeft.X, upperLeft.Y, bottomRight.X, bottomRight.Y, ToColorInt(ellipse.FillColor.Value));
            }

            if (ellipse.BorderColor != null)
            {
                OverlayBitmap.DrawEllipse(upperLeft.X, upperLeft.Y, bottomRight.X, bottomRight.Y, ellipse.BorderColor.Value);
            }
        }

        private void DrawPolygon(PolygonOverlay polygon)
        {
            // Gives a flat array of alternating x and y pixel values, as the polygon calls expect.
            int[] points = ToCoordinateArray(polygon.NormalizedPoints);
            if (polygon.FillColor != null)
            {
                OverlayBitmap.FillPolygon(points, polygon.FillColor.Value);
            }

            if (polygon.BorderColor != null)
            {
                OverlayBitmap.DrawPolyline(points, polygon.BorderColor.Value);
            }
        }

        /// <summary>
        /// Premultiplies each channel by alpha and packs the bytes as B, G, R, A. On a
        /// little-endian machine, A=128, R=255, G=0, B=0 becomes the bytes {0, 0, 128, 128}, which
        /// is 0x80800000.
        /// </summary>
        private static int ToColorInt(Color color)
        {
            return BitConverter.ToInt32(new[] { (byte)(color.B * color.A / 255), (byte)(color.G * color.A / 255), (byte)(color.R * color.A / 255), color.A }, 0);
        }

        /// <summary>
        /// Three points give six ints: x0, y0, x1, y1, x2, y2.
        /// </summary>
        private int[] ToCoordinateArray(Point[] points)
        {
            List<int> translatedPoints = new List<int>();
            foreach (Point point in points)
            {
                System.Drawing.Point translated = _pointTranslator.Translate(point);
                translatedPoints.Add(translated.X);
                translatedPoints.Add(translated.Y);
            }

            return translatedPoints.ToArray();
        }

        /// <summary>
        /// Uses the Pbgra32 format, whose premultiplied pixels match the values made by ToColorInt.
        /// </summary>
        private static WriteableBitmap CreateBitmap(int width, int height)
        {
            return BitmapFactory.ConvertToPbgra32Format(BitmapFactory.New(width, height));
        }

        #endregion
    }
}
