/*
 * Scroll viewer for a timeline that converts between times in Range and pixel positions across the
 * non-frozen columns, and positions a knob for the current time. Its work is split across the
 * helpers named for export, drag, live and zoom, which are built in the constructor and
 * initialized in OnApplyTemplate once template parts are found. Changes to CurrentTime, Range,
 * IsLive, the data context and the viewer's size all lead to the drag helper's SyncKnobToPosition.
 * Wheel input scrolls when over a scrollbar and otherwise zooms through the zoom helper.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Investigation;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    public class TimelineScrollViewer : ScrollViewer    
    {
        /// <summary>
        /// Distance in pixels from the right edge of the non-frozen canvas at which PlaceKnob puts
        /// the knob while IsLive is true; as a static, non-readonly field it is shared by every
        /// instance.
        /// </summary>
        public static double KNOB_LIVE_POSITION_OFFSET = 36;
        /// <summary>
        /// CurrentTime, Range and IsLive each trigger a new arrange and a knob resync through their
        /// change callbacks.
        /// </summary>
        public static readonly DependencyProperty CurrentTimeProperty =
            DependencyProperty.Register("CurrentTime", typeof(DateTime), typeof(TimelineScrollViewer),
                new FrameworkPropertyMetadata(DateTime.UtcNow,
                    FrameworkPropertyMetadataOptions.AffectsArrange,
                    CurrentTimeChanged));
        
        public static readonly DependencyProperty PlaybackManagerProperty =
            DependencyProperty.Register("PlaybackManager", typeof(ISyncPlaybackManager), typeof(TimelineScrollViewer),
                new FrameworkPropertyMetadata(null));
        /// <summary>
        /// The default range is the hour ending at the moment the property is registered, shared by
        /// every instance that never sets Range.
        /// </summary>
        public static readonly DependencyProperty RangeProperty = 
            DependencyProperty.Register("Range", typeof(DateTimeRange), typeof(TimelineScrollViewer),
                new FrameworkPropertyMetadata(
                    new DateTimeRange(DateTime.UtcNow.AddHours(-1), DateTime.UtcNow),
                    FrameworkPropertyMetadataOptions.AffectsArrange, RangeChanged));
        public static readonly DependencyProperty IsLiveProperty =
            DependencyProperty.Register("IsLive", typeof(bool), typeof(TimelineScrollViewer), new FrameworkPropertyMetadata(false,FrameworkPropertyMetadataOptions.AffectsArrange, IsLiveChanged));
        /// <summary>
        /// Horizontal center of the knob, written by PlaceKnob.
        /// </summary>
        public static readonly DependencyProperty KnobCenterProperty =
            DependencyProperty.Register("KnobCenter", typeof(double), typeof(TimelineScrollViewer), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));

        /// <summary>
        /// Pixel position where the non-frozen columns begin; the time–pixel conversions below
        /// subtract it so that only the area to its right is mapped onto Range.
        /// </summary>
        public static readonly DependencyProperty NonFrozenColumnsViewportHorizontalOffsetProperty =
            DependencyProperty.Register("NonFrozenColumnsViewportHorizontalOffset", typeof(double), typeof(TimelineScrollViewer), new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.AffectsArrange));

        private readonly TimelineExportHelper _exportHelper;
        private readonly TimelineDragHelper _dragHelper;
        private readonly TimelineLiveHelper _liveHelper;
        private readonly TimelineZoomHelper _zoomHelper;


        #region Controls
        private Canvas _nonFrozenViewportCanvas;
        private Border _knob;
        private DataGridColumnHeadersPresenter _columnHeadersPresenter;
        private TimelineRuler _timelineRuler;
        private ThumbnailTooltip _timelineThumbnailTooltip;
        #endregion
        /// <summary>
        /// Each helper gets a back-reference to this viewer but is only initialized later, in
        /// OnApplyTemplate, once the template parts exist.
        /// </summary>
        public TimelineScrollViewer()
        {
            _exportHelper = new TimelineExportHelper(this);
            _dragHelper = new TimelineDragHelper(this);
            _liveHelper = new TimelineLiveHelper(this);
            _zoomHelper = new TimelineZoomHelper(this);
            Loaded += TimelineScrollViewer_Loaded;
            Unloaded += TimelineScrollViewer_Unloaded;
            DataContextChanged += TimelineScrollViewer_DataContextChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _knob = GetTemplateChild("knob") as Border;
            _nonFrozenViewportCanvas = GetTemplateChild("nonFrozenViewportCanvas") as Canvas;
            _columnHeadersPresenter = GetTemplateChild("PART_ColumnHeadersPresenter") as DataGridColumnHeadersPresenter;
            // A part missing from the template comes back null from these casts and is passed on
            // to the helpers as null.
            var editSavedAdorner = GetTemplateChild("exportClipSavedAdorner") as ExportClipEditAdornerControl;
            var editEditAdorner = GetTemplateChild("exportClipEditAdorner") as ExportClipEditAdornerControl;
            _exportHelper.Initialize(_nonFrozenViewportCanvas, editSavedAdorner, editEditAdorner);
            _dragHelper.Initialize(_nonFrozenViewportCanvas);
            _liveHelper.Initialize();
            _zoomHelper.Initialize();            
            
        }

        /// <summary>
        /// SizeChanged is subscribed only while the viewer is loaded and is removed in Unloaded.
        /// The deferred sync at Background priority runs after pending layout work, when sizes are
        /// known.
        /// </summary>
        private void TimelineScrollViewer_Loaded(object sender, RoutedEventArgs e)
        {
            SizeChanged += TimelineScrollViewer_SizeChanged;
            _dragHelper.Loaded();
            this.Dispatcher.InvokeAsync(() => _dragHelper.SyncKnobToPosition(false), System.Windows.Threading.DispatcherPriority.Background);
        }

        private void TimelineScrollViewer_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            Log.Debug($"{e.NewValue} {CurrentTime}");
            // Before Loaded the sync is skipped; the Loaded handler performs it instead.
            if (IsLoaded)
            {
                _dragHelper.SyncKnobToPosition(false);
            }
        }

        private void TimelineScrollViewer_Unloaded(object sender, RoutedEventArgs e)
        {
            _dragHelper.Unloaded();
            SizeChanged -= TimelineScrollViewer_SizeChanged;
        }

        public DateTime CurrentTime
        {
            get { return (DateTime)GetValue(CurrentTimeProperty); }
            set { SetValue(CurrentTimeProperty, value); }
        }
        public ISyncPlaybackManager PlaybackManager
        {
            get { return (ISyncPlaybackManager)GetValue(PlaybackManagerProperty); }
            set { SetValue(PlaybackManagerProperty, value); }
        }

        public DateTimeRange Range
        {
            get { return (DateTimeRange)GetValue(RangeProperty); }
            set { SetValue(RangeProperty, value); }
        }
        
        public bool IsLive
        {
            get { return (bool)GetValue(IsLiveProperty); }
            set
            {
                SetValue(IsLiveProperty, value);
            }
        }

        public double KnobCenter
        {
            get { return (double) GetValue(KnobCenterProperty); }
            set { SetValue(KnobCenterProperty, value); }
        }

        public double NonFrozenColumnsViewportHorizontalOffset
        {
            get { return (double) GetValue(NonFrozenColumnsViewportHorizontalOffsetProperty); }
            set { SetValue(NonFrozenColumnsViewportHorizontalOffsetProperty, value); }
        }

        /// <summary>
        /// Null when DataContext is not an InvestigationTabViewModel.
        /// </summary>
        public InvestigationTabViewModel ViewModel => DataContext as InvestigationTabViewModel;
        #region Controls


        /// <summary>
        /// Searched for lazily under the column headers presenter and cached once found; until then
        /// each access searches again. OnApplyTemplate must have run first, because the presenter
        /// is dereferenced directly.
        /// </summary>
        public TimelineRuler Ruler
        {
            get
            {
                if (_timelineRuler == null)
                {
                    _timelineRuler = _columnHeadersPresenter.FindVisualChildren<TimelineRuler>().FirstOrDefault();
                }
                return _timelineRuler;
            }
        }

        public Border Knob => _knob;

        /// <summary>
        /// Found lazily among this viewer's visual descendants and cached once found.
        /// </summary>
        private ThumbnailTooltip TimelineThumbnailTooltip
        {
            get
            {
                if (_timelineThumbnailTooltip == null)
                {
                    _timelineThumbnailTooltip = this.FindVisualChildren<ThumbnailTooltip>().FirstOrDefault();
                }
                return _timelineThumbnailTooltip;
            }
        }
        #endregion

        #region Dependent Properties

        /// <summary>
        /// With pixel equal to the frozen offset, PixelToDateTime reduces to HorizontalOffset times
        /// ticks per pixel, giving the time at the left edge of the visible non-frozen area.
        /// </summary>
        public DateTime ViewportStartTime => PixelToDateTime(NonFrozenColumnsViewportHorizontalOffset);

        /// <summary>
        /// The viewport's right edge, converted the same way.
        /// </summary>
        public DateTime ViewportEndTime => PixelToDateTime(ViewportWidth);

        public double NonFrozenViewportWidth => ViewportWidth - NonFrozenColumnsViewportHorizontalOffset;

        #endregion

        private void TimelineScrollViewer_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            _dragHelper.SyncKnobToPosition(false);
        }

        /// <summary>
        /// All three change callbacks do the same thing: resync the knob through the drag helper.
        /// </summary>
        private static void CurrentTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
           (d as TimelineScrollViewer)?._dragHelper.SyncKnobToPosition(false);
        }

        private static void RangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineScrollViewer)?._dragHelper.SyncKnobToPosition(false);
        }

        private static void IsLiveChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TimelineScrollViewer)?._dragHelper.SyncKnobToPosition(false);
        }

        public double DateTimeToPixel(DateTime dateTime)
        {
            // Returns 0 before layout has produced an extent. The result is measured from the
            // start of the non-frozen columns: with ExtentWidth 1100, frozen offset 100 and a
            // one-hour Range, 1000 px span the hour, so a time 30 minutes after Range.Start maps
            // to 500.
            if (ExtentWidth == 0) return 0;
            double pixelPerTick = (ExtentWidth - NonFrozenColumnsViewportHorizontalOffset) / Range.Duration.Ticks; //assuming HorizontalOffset is always 0
            return (dateTime - Range.Start).Ticks * pixelPerTick;
        }

        public DateTime PixelToDateTime(double pixel)
        {
            // Takes a pixel measured from the viewer's left edge, frozen columns included, then
            // adds the scroll offset and removes the frozen width. With the same 1100/100/one-hour
            // numbers each pixel is 3.6 seconds, so pixel 600 at HorizontalOffset 0 becomes 500
            // px, which is Range.Start plus 30 minutes. Before layout it returns Range.Start.
            if (ExtentWidth == 0) return Range.Start;
            var ticksPerPixel = Range.Duration.Ticks / (ExtentWidth - NonFrozenColumnsViewportHorizontalOffset); //assuming HorizontalOffset is always 0
            var totalScrollOffset = HorizontalOffset + pixel - NonFrozenColumnsViewportHorizontalOffset;
            // The long cast truncates the tick count toward zero.
            return Range.Start.AddTicks((long)(totalScrollOffset * ticksPerPixel));
        }

        /// <summary>
        /// Example: a canvas 800 px wide gives a center of 400, or 764 while live. Setting
        /// KnobCenter triggers a new arrange.
        /// </summary>
        internal void PlaceKnob()
        {
            double center = _nonFrozenViewportCanvas.ActualWidth / 2;
            if (IsLive)
            {
                center = _nonFrozenViewportCanvas.ActualWidth - KNOB_LIVE_POSITION_OFFSET;
            }
            KnobCenter = center;
        }

        protected override void OnMouseWheel(MouseWheelEventArgs e)
        {
            Log.Debug($"{e.Delta}");
            try
            {
                // Wheel input over a scrollbar keeps normal scrolling; anything else zooms. If the
                // parent lookup throws, the exception is logged and the wheel still zooms.
                if ((e.OriginalSource as DependencyObject).FindVisualParent<ScrollBar>() != null)
                {
                    base.OnMouseWheel(e);
                    return;
                }
            }
            catch (Exception exception)
            {
                Log.DebugException(exception);
            }
            DoZoom(e);
        }

        /// <summary>
        /// If both arguments are given, the wheel delta is queued in the zoom helper and a fixed
        /// step is also applied immediately; with neither, nothing happens.
        /// </summary>
        public void DoZoom(MouseWheelEventArgs e = null, bool? zoomInOverride = null)
        {
            if (e != null)
            {
                _zoomHelper.OnMouseWheel(e);
            }
            if (zoomInOverride != null)
            {
                _zoomHelper.DoZoom(zoomInOverride);
            }
        }

        #region Export Clip Edit
        /// <summary>
        /// The value is held by the export helper; this property only forwards to it.
        /// </summary>
        public ExportClipEditInfo ExportClipEdit
        {
            get { return _exportHelper.ExportClipEdit; }
            set { _exportHelper.ExportClipEdit = value; }
        } 
        #endregion
    }

}
