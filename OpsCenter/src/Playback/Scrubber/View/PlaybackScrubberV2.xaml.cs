/*
 * The second version of the playback scrubber control. It builds the clip and bookmark draw
 * helpers plus the zoom and ruler-drag helpers when the base class initializes, then redraws
 * through them when the view model reports Clips or Bookmarks changes or when the base asks for
 * additional objects. Dependency properties bring in the data source view model, the pixel-search
 * clips, and commands and permissions for bookmarks and quick export; the first two are pushed
 * into the view model. Mouse clicks, the context menu and scrolling move the knob and the scroll
 * offset. The knob position is turned back into a UTC seek time from StartRange and TicksPerPixel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Unity;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel;
using Dranetia.Phoenix.UI.ViewModel;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The template is expected to supply the named parts used here, such as the canvases,
    /// scroller, knob, startCap, liveArea and scrubWrapper.
    /// </summary>
    public class PlaybackScrubberV2 : PlaybackScrubberBase
    {
        /// <summary>
        /// These helpers are created in Initialize and are null until then. Code that can run
        /// earlier, such as OnPixelSearchClipsChanged, has to null-check them.
        /// </summary>
        protected ClipDrawHelper _clipDrawHelper;
        protected BookmarkDrawHelper _bookmarkDrawHelper;
        protected RulerDragHelper _rulerDragHelper;

        /// <summary>
        /// Changes are forwarded to the view model only if one is already set. ViewModelChanged
        /// covers the other order by copying the current value when a view model arrives.
        /// </summary>
        public static readonly DependencyProperty DataSourceViewModelProperty =
            DependencyProperty.Register("DataSourceViewModel",
                typeof(DataSourceViewModelBase),
                typeof(PlaybackScrubberV2),
                new FrameworkPropertyMetadata(null, DataSourceViewModelChanged));

        static PlaybackScrubberV2()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(PlaybackScrubberV2), new FrameworkPropertyMetadata(typeof(PlaybackScrubberV2)));
        }

        public PlaybackScrubberV2()
        {

        }

        #region inherited

        /// <summary>
        /// Runs after base initialization so the template parts the helpers read already exist. The
        /// ruler drag helper also becomes the base drag helper used by clicks and the context menu.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _clipDrawHelper = new ClipDrawHelper(this);
            _bookmarkDrawHelper = new BookmarkDrawHelper(this, ViewModelLocator.Container.Resolve<IBookmarkManager>());
            _zoomHelper = new ZoomHelper(this, scrubWrapper);
            _rulerDragHelper = new RulerDragHelper(this, scrubWrapper);
            _dragHelper = _rulerDragHelper;
            _clickableElement = scrubWrapper;
        }

        protected override void scroller_MouseLeave(object sender, MouseEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.HideThumbnailToolTip();
            }
        }

        /// <summary>
        /// Returns null when the base view model is not a PlaybackScrubberV2ViewModel, so callers
        /// here null-check before use.
        /// </summary>
        public new PlaybackScrubberV2ViewModel ViewModel
        {
            get { return base.ViewModel as PlaybackScrubberV2ViewModel; }
            set { base.ViewModel = value; }
        }

        /// <summary>
        /// Static callback for the DataSourceViewModel property. The new value is passed on as a
        /// DataSourceViewModelBase, and any other type becomes null.
        /// </summary>
        private static void DataSourceViewModelChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrubber = d as PlaybackScrubberV2;
            if (scrubber != null && scrubber.ViewModel != null)
            {
                scrubber.ViewModel.DataSourceViewModel = e.NewValue as DataSourceViewModelBase;
            }
        }

        public DataSourceViewModelBase DataSourceViewModel
        {
            get { return (DataSourceViewModelBase)GetValue(DataSourceViewModelProperty); }
            set { SetValue(DataSourceViewModelProperty, value); }
        }

        public static DependencyProperty AddBookmarkCommandProperty =
            DependencyProperty.Register("AddBookmarkCommand", typeof(ICommand), typeof(PlaybackScrubberV2));

        public ICommand AddBookmarkCommand
        {
            get { return (ICommand)GetValue(AddBookmarkCommandProperty); }
            set { SetValue(AddBookmarkCommandProperty, value); }
        }

        public static DependencyProperty HasAddBookmarkPermissionProperty =
            DependencyProperty.Register("HasAddBookmarkPermission", typeof(bool), typeof(PlaybackScrubberV2),
                new PropertyMetadata(false));

        public bool HasAddBookmarkPermission
        {
            get { return (bool) GetValue(HasAddBookmarkPermissionProperty);}
            set { SetValue(HasAddBookmarkPermissionProperty, value); }
        }

        /// <summary>
        /// When the bookmark context menu opens, the knob is centred on the mouse X within
        /// scrubWrapper. Nothing moves when the pointer is above the wrapper, that is with a
        /// negative Y.
        /// </summary>
        protected override void BookmarkContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            ContextMenu menu = sender as ContextMenu;
            Grid parent = menu.PlacementTarget as Grid;
            if (parent == null)
            {
                Log.Debug("Null parent grid");
                return;
            }

            var point = Mouse.GetPosition(scrubWrapper);

            if (point.Y >= 0)
            {
                double knobCenter = GetKnobRadius();

                // Move the knob to match the mouse.
                _dragHelper.UpdateKnobLeft(point.X - knobCenter, 0);
            }
        }

        public static DependencyProperty QuickExportCommandProperty =
            DependencyProperty.Register("QuickExportCommand", typeof(ICommand), typeof(PlaybackScrubberV2));

        public ICommand QuickExportCommand
        {
            get { return (ICommand)GetValue(QuickExportCommandProperty); }
            set { SetValue(QuickExportCommandProperty, value); }
        }

        public static DependencyProperty HasQuickExportPermissionProperty =
            DependencyProperty.Register("HasQuickExportPermission", typeof(bool), typeof(PlaybackScrubberV2),
                new PropertyMetadata(false));

        public bool HasQuickExportPermission
        {
            get { return (bool)GetValue(HasQuickExportPermissionProperty); }
            set { SetValue(HasQuickExportPermissionProperty, value); }
        }

        public static readonly DependencyProperty PixelSearchClipsProperty =
            DependencyProperty.Register("PixelSearchClips", typeof(IReadOnlyCollection<PixelSearchClipModel>), typeof(PlaybackScrubberV2), new FrameworkPropertyMetadata(OnPixelSearchClipsChanged));

        /// <summary>
        /// Setting this redraws the clips and copies the collection into the view model.
        /// </summary>
        public IReadOnlyCollection<PixelSearchClipModel> PixelSearchClips
        {
            get { return (IReadOnlyCollection<PixelSearchClipModel>)GetValue(PixelSearchClipsProperty); }
            set { SetValue(PixelSearchClipsProperty, value); }
        }

        /// <summary>
        /// The redraw runs before the view model is updated because DrawClips reads the scrubber's
        /// own PixelSearchClips, not the view model's.
        /// </summary>
        private static void OnPixelSearchClipsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var scrubber = (PlaybackScrubberV2)d;
            // DrawClips redraws from scratch, so old search rectangles go.
            scrubber._clipDrawHelper?.DrawClips();
            if (scrubber.ViewModel != null)
            {
                scrubber.ViewModel.PixelSearchClips = scrubber.PixelSearchClips;
            }
        }

        /// <summary>
        /// Copies the current DataSourceViewModel into a newly assigned view model. The property
        /// callback above only forwards later changes.
        /// </summary>
        protected override void ViewModelChanged()
        {
            ViewModel.DataSourceViewModel = DataSourceViewModel;
        }
        /// <summary>
        /// Clips are rebuilt from scratch. Bookmarks pass true so existing icons are moved, not
        /// recreated.
        /// </summary>
        protected override void DrawAdditionalObjects()
        {
            _clipDrawHelper.DrawClips();
            _bookmarkDrawHelper.DrawBookmarks(true);
        }

        /// <summary>
        /// A Bookmarks change redraws without reuse, which clears both bookmark canvases unless a
        /// temporary bookmark forces reuse. Other property names are ignored here.
        /// </summary>
        protected override void ViewModelPropertyChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Bookmarks":
                    _bookmarkDrawHelper.DrawBookmarks();
                    break;
                case "Clips":
                    _clipDrawHelper.DrawClips();
                    break;
            }
        }

        /// <summary>
        /// Jumps the knob to the clicked position, unless a drag is in progress or the click is
        /// above the wrapper.
        /// </summary>
        protected override void PlaybackScrubberV2_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if(ViewModel != null)
            {
                ViewModel.IsVisible = true;
            }

            var pos = e.GetPosition(scrubWrapper);
            if (ViewModel != null && pos.Y >= 0 && ViewModel.IsDragging == false)
            {
                double mouseLeft = pos.X;

                var time = PixelToDateTime(mouseLeft);
                double knobCenter = KnobPlaybackOffset;

                // clicking in live area
                mouseLeft -= knobCenter;
                // A click past LiveTime snaps to the live time's pixel, offset by the live knob
                // offset rather than the playback one.
                if (time > ViewModel.LiveTime)
                {
                    knobCenter = KnobLiveOffset;
                    mouseLeft = DateTimeToPixel(ViewModel.LiveTime) - knobCenter;
                }

                // The offset is clamped to the scrollable range, then shifted by the start cap
                // width. Example: mouseLeft of -4 becomes 0, then 0 plus cap width.
                double newOffset = Math.Max(mouseLeft, 0);
                newOffset = Math.Min(newOffset, scroller.ScrollableWidth);

                newOffset += startCap.Width;

                _dragHelper.Scroll(newOffset);

                // The knob move is queued on the dispatcher at Input priority, so it runs after
                // this handler and the Scroll call have returned.
                Dispatcher.InvokeAsync(() =>
                {
                    _dragHelper.UpdateKnobLeft(newOffset + knobCenter - GetKnobRadius(), 0);
                }, System.Windows.Threading.DispatcherPriority.Input);
            }
        }

        /// <summary>
        /// Width is the range in pixels plus the live area's minimum width when EndRange lies past
        /// LiveTime.
        /// </summary>
        protected override double CalculateKnobCanvasWidth()
        {
            double liveAreaWidth = 0;
            if (ViewModel.EndRange > ViewModel.LiveTime)
            {
                liveAreaWidth = liveArea.MinWidth;
            }

            var ticks = ViewModel.EndRange - ViewModel.StartRange;
            // Example: a one-hour range is 36,000,000,000 ticks. At 10,000,000 ticks per pixel
            // that gives 3,600 pixels before the live area is added.
            double width = (ticks.Ticks / TicksPerPixel) + liveAreaWidth;

            // Side effect: the view model's edge buffer is set to one third of the range, 20
            // minutes for the one-hour example.
            ViewModel.RangeEdgeBuffer = TimeSpan.FromTicks(ticks.Ticks / 3);

            return width;
        }

        public override void PushSeekPosition()
        {
            if (ViewModel == null)
            {
                return;
            }

            // The knob's centre in content coordinates, measured from the end of the start cap.
            // Example: knob left 95, radius 5, scroll offset 400 and cap 10 give 490 pixels.
            double left = Canvas.GetLeft(knob) + GetKnobRadius() + scroller.HorizontalOffset -
                          startCap.Width;

            var ticks = Convert.ToInt64(left * TicksPerPixel);
            // The pixel offset times TicksPerPixel is added to StartRange as UTC. At one second
            // per pixel, 490 pixels is StartRange plus 490 seconds.
            var time = new DateTime(ViewModel.StartRange.Ticks + ticks, DateTimeKind.Utc);
            // Update the view model, but do not update the play head (Setting false will prevent it)
            ViewModel.SetPosition(time, false);
            ViewModel.SeekToPosition = time;
        }

        protected override void scroller_ScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            // Only horizontal scrolling is handled here. Vertical changes are ignored.
            if (e.HorizontalChange != 0)
            {
                //if not in the live area always update the VisibleEndRange
                if (!ViewModel.IsLiveAreaWithinViewPort)
                {
                    //only update the canvas width if it really needs to be updated
                    if (ViewModel.LiveTime > _lastUpdateCanvasWidthEndRange)
                    {
                        UpdateCanvasWidth();
                    }

                    // Update visible range
                    if (ViewModel != null)
                    {
                        // Records the time at the right edge of the viewport as the visible end.
                        // This is done only while the live area is out of view.
                        ViewModel.VisibleEndRange = PixelToDateTime(scroller.HorizontalOffset + ViewPortWidth);
                    }
                }

                // Move the view just slightly back from the edge so the container doesn't think it's
                // hit the bottom and unload/load cells. When the user stops scrolling hitting live we will
                // then move to live end correctly.
                if (scroller.HorizontalOffset == scroller.ScrollableWidth)
                {
                    scroller.ScrollToHorizontalOffset(scroller.ScrollableWidth - 1);
                }
            }
        }

        #endregion
    }
}
