/*
 * Drives interactive editing of export clips on an investigation timeline. When the user presses
 * on a cell, the mouse handlers create a one-second trimmed clip and capture the mouse. On each
 * move they turn the pointer position into a time within the playback range and clamp the clip
 * between its neighbours. Finished clips go to the shared export playlist, after a check that the
 * playlist does not mix site members, or to default storage, where pending downloads wait for
 * clip-added or clip-failed messages. Calls share the cached scroll viewer and export items
 * control from SetMouseControls, the grab offset recorded on mouse down, and the view model's mode
 * flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using System.Windows.Media.Animation;


namespace Dranetia.Phoenix.UI.Tab.Investigation
{
    /// <summary>
    /// Holds no timeline data of its own. Clips live in the view model's TrimmedClips and
    /// AllTimelineClips collections, which the handlers here add to and remove from.
    /// </summary>
    public class ExportClipHelper
    {
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly InvestigationTabViewModel _viewModel;
        /// <summary>
        /// When true, ExecuteDeleteExportClipCommand runs the export view model's cancel-retrim
        /// command before deleting an export clip. The constructor starts it at false.
        /// </summary>
        public Boolean IsRetrimTab { get; set; }
        private readonly ISecurityManager _securityManager;
        private readonly IClipManager _clipManager;
        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// The X offset (in terms of TimeSpan) from the beginning of the trimmed clip where the clip
        /// was grabbed in relation to where the mouse pointer entered the thumb area.
        /// 
        /// This run-time information is captured on mouse down and is used by mouse move operations.
        /// Resets to NULL on mouse up.
        /// </summary>
        private TimeSpan? _mouseDownStartOffet = null;

        /// <summary>
        /// A cached reference to the timeline scroll viewer.
        /// </summary>
        private TimelineScrollViewer _timelineScrollViewer;

        /// <summary>
        /// A cached reference to the export clips items control.
        /// </summary>
        private ItemsControl _exportClipsControl;
        /// <summary>
        /// The status dialog most recently shown by ShowAddNewClipDialog. Each new status closes
        /// and cleans up this one before replacing it, so at most one is held at a time.
        /// </summary>
        private AddNewClipDialogViewModel _currentAddNewClipDialog;
        /// <summary>
        /// Timeline time under the pointer at the last right-button press on the timeline, kept for
        /// the clip commands in the context menu.
        /// </summary>
        public DateTime? MouseTime { get; set; }

        /// <summary>
        /// Clips sent to default storage whose result has not arrived yet. Incoming messages are
        /// matched to them by data source ID only, so with two pending clips on one source the
        /// first in the list is the one taken.
        /// </summary>
        private readonly List<TrimmedClipModel> _pendingClipDownloads = new List<TrimmedClipModel>();

        /// <summary>
        /// Returns the backing list itself, so additions made through this property are seen by the
        /// message handlers below.
        /// </summary>
        public IList<TrimmedClipModel> PendingClipDownloads { get { return _pendingClipDownloads; } }

        public ExportClipHelper(InvestigationTabViewModel viewModel,
        IGlobalWindowManager globalWindowManager, ISecurityManager securityManager, IClipManager clipManager, IDispatcher dispatcher)
        {
            _globalWindowManager = globalWindowManager;
            _viewModel = viewModel;
            _securityManager = securityManager;
            _clipManager = clipManager;
            _dispatcher = dispatcher;
            IsRetrimTab = false;

        }
        /// <summary>
        /// Selects the clip under the pointer and caches the controls used for time conversion,
        /// unless a preview is playing. A source whose DataContext is not a TrimmedClipModel sets
        /// the selection to null.
        /// </summary>
        internal void ExecuteExportClipPreviewMouseDownCommand(MouseEventArgs e)
        {
            if (_viewModel.UserIsPreviewingExportClip)
            {
                return;
            }

            // Update the selected clip on MouseDown because the click of the context menu does not always
            // fire the item's MouseDown event. (e.g. This can occur after a clip is modified then when 
            // Export Clips is trying to be cancelled.)
            FrameworkElement source = e.Source as FrameworkElement;
            if (source != null)
            {
                TrimmedClipModel clip = source.DataContext as TrimmedClipModel;
                _viewModel.SelectedTimelineClip = clip;
                SetMouseControls(source);
            }
        }

        /// <summary>
        /// Caches the nearest TimelineScrollViewer ancestor and the items control named
        /// PART_ExportClipsItemsControl. That control is the element itself, its nearest
        /// ItemsControl ancestor, or a child of that ancestor's parent found by name. The scroll
        /// viewer is replaced only when a new one is found, but the export control is reassigned on
        /// every call that reaches that step. Exceptions are logged at debug level and not
        /// rethrown.
        /// </summary>
        private void SetMouseControls(FrameworkElement child)
        {
            try
            {
                TimelineScrollViewer tsv = child.FindVisualParent<TimelineScrollViewer>();
                if (tsv != null)
                {
                    _timelineScrollViewer = tsv;
                }

                ItemsControl itemsControl = child as ItemsControl;
                if (itemsControl == null)
                {
                    itemsControl = child.FindVisualParent<ItemsControl>();
                }

                if (itemsControl != null && itemsControl.Name.Equals("PART_ExportClipsItemsControl"))
                {
                    _exportClipsControl = itemsControl;
                }
                else
                {
                    // When the nearest ItemsControl is a different one, such as a cell's own clips
                    // list, the export control is looked up by name among the children of that
                    // control's parent.
                    _exportClipsControl = itemsControl.Parent.FindChild<ItemsControl>("PART_ExportClipsItemsControl");
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Starts a drag of the selected clip only when exporting is allowed, no add, modify or
        /// preview is active, the timeline is not a drop target and the left button is down.
        /// Capturing the mouse on the source keeps move and up events arriving while the pointer
        /// leaves the clip.
        /// </summary>
        internal void ExecuteExportClipMouseDownCommand(MouseEventArgs e)
        {
            // Cleared first, so a refused press never leaves an offset from an earlier drag for
            // the move branch of PlaceTrimmedClip to reuse.
            _mouseDownStartOffet = null;

            if (_viewModel.UserCanExport &&
                !_viewModel.UserIsAddingExportClip &&
                !_viewModel.UserIsModifyingExportClip &&
                !_viewModel.UserIsPreviewingExportClip &&
                !_viewModel.IsTimelineDropTarget &&
                e.LeftButton == MouseButtonState.Pressed &&
                _viewModel.SelectedTimelineClip != null)
            {
                // The source can be a thumb or the clip body; either one takes mouse capture and
                // starts the modify state.
                UIElement thumb = e.Source as UIElement;
                if (thumb != null)
                {
                    _viewModel.UserIsModifyingExportClip = true;
                    thumb.CaptureMouse();

                    // If the mousedown was on the clip body instead of a thumb, then set the trim mode
                    // to restrict the movement of the clip as the users drags it under the cursor.
                    if (thumb.FindVisualParent<Thumb>() == null)
                    {
                        _viewModel.CurrentClipTrimMode = ClipTrimMode.Move;
                        _viewModel.UpdateClipTrimCursor(e);
                    }

                    // The grab offset is the distance from the clip's start to the pointer. For a
                    // clip starting at 10:00:00 and a press at 10:00:04 it is four seconds, so
                    // later moves keep the pointer four seconds into the clip.
                    DateTime? mouseTime = GetMouseTime(e);
                    if (mouseTime != null)
                    {
                        _mouseDownStartOffet = (DateTime)mouseTime - _viewModel.SelectedTimelineClip.Start;
                        ShowTrimEditAdorner(_viewModel.SelectedTimelineClip, IsLeftThumb(e));
                    }

                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Applies each pointer move to the selected clip while an add or a modify is in progress.
        /// If the left button was released without a mouse up reaching this class, both flags are
        /// cleared and the clip keeps its last placement.
        /// </summary>
        internal void ExecuteExportClipMouseMoveCommand(MouseEventArgs e)
        {
            if (!_viewModel.UserIsModifyingExportClip && !_viewModel.UserIsAddingExportClip)
            {
                return;
            }

            if (_viewModel.SelectedTimelineClip == null)
            {
                return;
            }

            if (e.LeftButton != MouseButtonState.Pressed)
            {
                Log.Debug("Left mouse is no longer pressed, cancelling clip trim.");
                _viewModel.UserIsModifyingExportClip = false;
                _viewModel.UserIsAddingExportClip = false;
                return;
            }

            DateTime? mouseTime = GetMouseTime(e);
            if (mouseTime != null)
            {
                // The result is true inside the thumb named LeftThumb, false inside any other
                // thumb, and null when the pointer is off every thumb.
                bool? isLeftThumb = IsLeftThumb(e);
                // A null thumb result means the clip body was grabbed; PlaceTrimmedClip treats
                // null as a move.
                _viewModel.CurrentClipTrimMode = ClipTrimMode.Resize;

                // Passed as an existing clip being dragged, so PlaceTrimmedClip redraws the trim
                // adorner after each placement.
                PlaceTrimmedClip(_viewModel.SelectedTimelineClip, (DateTime)mouseTime, isLeftThumb, false, true);
                e.Handled = true;
            }
        }

        private bool? IsLeftThumb(MouseEventArgs e)
        {
            // The draggable thumb areas of the trimmed clip are comprised of a border around the whole
            // clip with a left and right thumb. You can do a hit test for a thumb inside the shared border
            // to determine if the clip is being trimmed from the left or the right side.
            Thumb thumb = (e.Source as FrameworkElement).FindVisualParent<Thumb>();
            bool? isLeftThumb = null;
            if (thumb != null)
            {
                isLeftThumb = String.Equals("LeftThumb", thumb.Name);
            }
            return isLeftThumb;
        }

        /// <summary>
        /// Maps the pointer's X position across the export clips control linearly onto the playback
        /// range. The fraction is clamped to 0..1, so points left or right of the control give the
        /// range start or end. For example, a 1000-pixel control with the pointer at x=250 over a
        /// 60-minute range gives the start plus 15 minutes. Returns null while no export control is
        /// cached.
        /// </summary>
        private DateTime? GetMouseTime(MouseEventArgs e)
        {
            FrameworkElement source = e.Source as FrameworkElement;
            if (_exportClipsControl != null)
            {
                Point p = e.GetPosition(_exportClipsControl);

                double x = p.X / _exportClipsControl.ActualWidth;
                x = Math.Max(x, 0);
                x = Math.Min(x, 1);

                double duration = _viewModel.CurrentSyncPlaybackManager.Range.Duration.Ticks;

                return _viewModel.CurrentSyncPlaybackManager.Range.Start.AddTicks((long)Math.Floor(x * duration));
            }
            return null;
        }

        /// <summary>
        /// Ends an add or a modify only once the left button is up. A right-button release goes to
        /// the view model and returns before capture is released or the adorner is cleared. Both
        /// branches release capture and restore the user's toggled trim mode. The adorner is
        /// cleared whenever a scroll viewer is cached, even if no edit was in progress.
        /// </summary>
        internal void ExecuteExportClipMouseUpCommand(MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                return;
            }

            UIElement source = e.Source as UIElement;

            if (e.ChangedButton == MouseButton.Right)
            {
                _viewModel.MouseRightButtonUp(e);
                return;
            }

            if (_viewModel.UserIsAddingExportClip)
            {
                _viewModel.UserIsAddingExportClip = false;
                if (source != null)
                {
                    source.ReleaseMouseCapture();
                }

                _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
                _viewModel.UpdateClipTrimCursor(e);
            }
            else if (_viewModel.UserIsModifyingExportClip)
            {
                _viewModel.UserIsModifyingExportClip = false;
                if (source != null)
                {
                    source.ReleaseMouseCapture();
                }

                _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
                _viewModel.UpdateClipTrimCursor(e);
            }

            if (_timelineScrollViewer != null)
            {
                _timelineScrollViewer.ExportClipEdit = null;
            }
        }

        /// <summary>
        /// Reports whether the event came from inside the thumb named RightThumb. Null args or a
        /// source that is not a FrameworkElement give false.
        /// </summary>
        private bool ShouldFollowRightEdge(MouseEventArgs args)
        {
            if (args == null)
            {
                return false;
            }

            FrameworkElement source = args.Source as FrameworkElement;
            if (source == null)
            {
                return false;
            }

            Thumb thumb = source.FindVisualParent<Thumb>();
            return thumb != null && thumb.Name == "RightThumb";
        }

        
        /// <summary>
        /// Sets a clip's start and end from a pointer time. The result stays inside the playback
        /// range, between neighbouring trimmed clips on the same data source and storage, and clear
        /// of other dirty export clips' saved bounds. isLeftThumb chooses a move (null), a start
        /// resize (true) or an end resize (false). Because the adorner update sits in the finally
        /// block, it runs on the early returns too.
        /// </summary>
        private void PlaceTrimmedClip(TrimmedClipModel clip, DateTime mouseTime, bool? isLeftThumb, bool isNewClip, bool isDragging)
        {
            DateTime minStart = _viewModel.CurrentSyncPlaybackManager.Range.Start;
            DateTime maxEnd = _viewModel.CurrentSyncPlaybackManager.Range.End;
            // One second is the shortest clip allowed, and new clips are created at this length.
            TimeSpan minDuration = new TimeSpan(0, 0, 1);

            // To insure that our trimmed clips do not overlap each other, we will
            // determine the start of the next clip (in the same data source) and
            // the end of the previous clip (in the same data source) in determining
            // our min and max clip values.
            List<TrimmedClipModel> trimmedClips = _viewModel.AllTimelineClips.Where(c => 
                    string.Equals(c.DataSourceID, clip.DataSourceID) && 
                    c.DataStorageSource == clip.DataStorageSource)
                .OrderBy(c => c.Start).ToList();
            // Neighbours are found by start order. For example, with clips at 10:00–10:05,
            // 10:10–10:12 and 10:20–10:30 on one source, the middle clip is limited to
            // 10:05–10:20. A clip missing from the list (index -1) is bounded only by the playback
            // range at this step.
            int index = trimmedClips.IndexOf(clip);
            if (index != -1)
            {
                if (index > 0)
                {
                    minStart = trimmedClips[index - 1].End;
                }
                
                if (index < trimmedClips.Count - 1)
                {
                    maxEnd = trimmedClips[index + 1].Start;
                }
            }

            // Additionally, we want to make sure that no other exports overlap this export either.
            // Let's get all relevant export clips that already exist on the timeline in relation
            // to this new clip and constrain its min and max clip values.
            var exportClips = _viewModel.AllTimelineClips
                .OfType<ExportClipModel>()
                .Where(c => c != clip && c.IsDirty &&
                            string.Equals(c.DataSourceID, clip.DataSourceID) &&
                            c.DataStorageSource == clip.DataStorageSource)
                .ToList();
            // Only dirty export clips other than this one count, and only by their saved bounds.
            // The nearest one ending at or before the clip's current start raises minStart, and
            // the nearest one starting at or after its current end lowers maxEnd. An export clip
            // overlapping the current position bounds neither side.
            if (exportClips.Count > 0)
            {
                ExportClipModel closestBeforeExportClip = exportClips
                    .Where(c => c.SavedEnd <= clip.Start)
                    .OrderByDescending(c => c.SavedEnd)
                    .FirstOrDefault();
                if (closestBeforeExportClip != null)
                {
                    minStart = DateTimeHelper.Max(minStart, closestBeforeExportClip.SavedEnd);
                }

                ExportClipModel closestAfterExportClip = exportClips
                    .Where(c => c.SavedStart >= clip.End)
                    .OrderBy(c => c.SavedStart)
                    .FirstOrDefault();
                if (closestAfterExportClip != null)
                {
                    maxEnd = DateTimeHelper.Min(maxEnd, closestAfterExportClip.SavedStart);
                }
            }

            // Resize limits: a start may go no later than rightStartThreshold and an end no earlier
            // than leftEndThreshold, which keeps one second inside the allowed window.
            DateTime rightStartThreshold = maxEnd.Subtract(minDuration);
            DateTime leftEndThreshold = minStart.Add(minDuration);

            DateTime newStart = clip.Start;
            DateTime newEnd = clip.End;

            // Set when a resize would leave less than a second. The adjusted values are then
            // dropped by the early return in the try block, so the clip keeps its previous bounds
            // for that move.
            bool shouldReturn = false;
            if (isLeftThumb == null) // Clip body, reposition trimmed clip
            {
                // A move keeps the duration and shifts the clip so the grab offset stays under the
                // pointer. Without a recorded offset the start lands on the pointer. A clip
                // passing maxEnd is pinned to it; otherwise one starting before minStart is pinned
                // there. For example, a 2-minute clip with a 30-second offset and the pointer at
                // 10:05:30 becomes 10:05:00–10:07:00.
                TimeSpan offset = _mouseDownStartOffet != null ? (TimeSpan)_mouseDownStartOffet : new TimeSpan(0);
                TimeSpan duration = newEnd - newStart;
                newStart = mouseTime - offset;
                newEnd = newStart + duration;
                if (newEnd > maxEnd)
                {
                    newEnd = maxEnd;
                    newStart = maxEnd - duration;
                }
                else if (newStart < minStart)
                {
                    newStart = minStart;
                    newEnd = newStart + duration;
                }
            } 
            else if (isLeftThumb == true) // Resize left thumb
            {
                // A start resize leaves the end in place. A pointer later than one second before
                // the end ends the move without changes.
                newStart = mouseTime;
                if (mouseTime > newEnd.Subtract(minDuration))
                {
                    newEnd = newStart + minDuration;
                    shouldReturn = true;
                }
            }
            else // Resize right thumb
            {
                // An end resize leaves the start in place. A pointer earlier than one second after
                // the start ends the move without changes.
                newEnd = mouseTime;
                if (mouseTime < newStart.Add(minDuration))
                {
                    newStart = newEnd - minDuration;
                    shouldReturn = true;
                }
            }

            try
            {
                if (shouldReturn)
                {
                    return;
                }
                // The start is clamped into minStart..rightStartThreshold and the end into
                // leftEndThreshold..maxEnd. For example, dragging the start to 09:58 when the
                // previous clip ends at 10:00 gives a start of 10:00.
                newStart = newStart.Max(minStart);
                clip.Start = newStart.Min(rightStartThreshold);
                newEnd = newEnd.Max(leftEndThreshold);
                // While the start is being dragged, an end that the clamp would change is not
                // written. DoZoom is called on the scroll viewer instead, and the end keeps its
                // current value.
                if (clip.End != newEnd.Min(maxEnd) && (isLeftThumb != null) && isLeftThumb == true && isDragging)
                {
                    _timelineScrollViewer?.DoZoom(null, false);
                    return;
                }
                clip.End = newEnd.Min(maxEnd);
            }
            finally
            {                
                // Does nothing until both cached controls exist. During a drag the adorner is
                // redrawn from the clip's current values; otherwise it is cleared.
                if (_timelineScrollViewer != null && _exportClipsControl != null)
                {
                    if (isDragging)
                    {
                        ShowTrimEditAdorner(clip, isLeftThumb);
                    }
                    else
                    {
                        _timelineScrollViewer.ExportClipEdit = null;
                    }
                }
            }
        }

        /// <summary>
        /// Pauses playback if it is running, then publishes the clip's current bounds and edit type
        /// to the scroll viewer as an ExportClipEditInfo. The type follows isLeftThumb: null is
        /// MOVE, true is START, false is END. Saved bounds are filled in only for ExportClipModel
        /// instances. Nothing is published while the clip has no generated container in the export
        /// items control.
        /// </summary>
        private void ShowTrimEditAdorner(TrimmedClipModel clip, bool? isLeftThumb)
        {
            if (_timelineScrollViewer == null)
            {
                return;
            }

            if (_viewModel.CurrentSyncPlaybackManager.Speed != 0)
            {
                _viewModel.CurrentSyncPlaybackManager.Pause(true);
            }

            var clipContainer = _exportClipsControl.ItemContainerGenerator.ContainerFromItem(clip) as FrameworkElement;
            if (clipContainer != null)
            {
                ExportClipEditType type = isLeftThumb == null ? ExportClipEditType.MOVE : (isLeftThumb == true ? ExportClipEditType.START : ExportClipEditType.END);
                DateTime? savedStart = null;
                DateTime? savedEnd = null;
                ExportClipModel export = clip as ExportClipModel;
                if (export != null)
                {
                    savedStart = export.SavedStart;
                    savedEnd = export.SavedEnd;
                }

                _timelineScrollViewer.ExportClipEdit = new ExportClipEditInfo
                {
                    Start = clip.Start,
                    End = clip.End,
                    EditType = type,
                    ExportClipControl = clipContainer,
                    SavedStart = savedStart,
                    SavedEnd = savedEnd
                };
            }
        }

        /// <summary>
        /// A right press records the time under the pointer for the context menu. A left press in a
        /// cell creates a one-second trimmed clip at the pointer and starts resizing its end, but
        /// only if the trim mode is not Normal and the user may export and change the range.
        /// </summary>
        internal void ExecuteTimelineMouseDownCommand(MouseEventArgs e)
        {
            // Save the current mouse time on right click for clip commands in the timeline context menu.
            if (e.RightButton == MouseButtonState.Pressed)
            {
                if(e.Source is FrameworkElement)
                    SetMouseControls(e.Source as FrameworkElement);
                MouseTime = GetMouseTime(e);
                // With no export control cached the time cannot be computed, so it falls back to
                // thirty minutes before the current UTC time.
                if (!MouseTime.HasValue)
                {
                    MouseTime = DateTime.UtcNow.AddMinutes(-30);
                }
            }

            // A right press that is not also a qualifying left press stops here, once the time has
            // been recorded.
            if (_viewModel.CurrentClipTrimMode == ClipTrimMode.Normal ||
                !_viewModel.UserCanExport ||
                !_viewModel.UserCanChangeRange ||
                e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }

            ItemsControl clipsControl = e.Source as ItemsControl;
            if (clipsControl == null)
            {
                // When a media stream is loading, the clip progress bar will usually be the source instead of the
                // items control so we will have to look in the parent Grid for the items control that contains
                // all the clips for the data source cell.
                clipsControl = (e.Source as Grid).FindParent<Grid>().FindVisualChildren<ItemsControl>().ToList()
                    .FirstOrDefault(t => t.Name == "ClipsItemsControl");
            }

            if (clipsControl != null)
            {
                // The clips control's DataContext supplies the data source, storage and encoding
                // ID for the new clip.
                VideoCellViewModelBase cell = clipsControl.DataContext as VideoCellViewModelBase;
                try
                {
                    // Unlike GetMouseTime, this fraction is measured against the cell's clips
                    // control, not the export control, and it is not clamped.
                    Point p = e.GetPosition(clipsControl);

                    double x = p.X / clipsControl.ActualWidth;

                    double duration = _viewModel.CurrentSyncPlaybackManager.Range.Duration.Ticks;

                    // The value is the fraction times the range duration in ticks. For example, x
                    // = 0.5 over a one-hour range gives 18,000,000,000 ticks, which is thirty
                    // minutes.
                    double offsetMs = x * duration;
                    SetMouseControls(e.Source as FrameworkElement);

                    // When the user holds down the LMB inside a clips viewer, create a new trimmed clip.
                    TrimmedClipModel trimmedClip = new TrimmedClipModel(cell.DataSource, cell.SelectedDataStorageSource,  cell.DataSourceViewModel.DataEncodingID);

                    trimmedClip.Start = _viewModel.CurrentSyncPlaybackManager.Range.Start.AddTicks((long)Math.Floor(offsetMs));
                    trimmedClip.End = trimmedClip.Start.Add(new TimeSpan(0,0,1));
                    // Adding selects the clip and sets the adding flag, so later moves resize it.
                    // The grab offset is cleared before the first placement.
                    ExecuteAddExportClipCommand(trimmedClip);
                    _mouseDownStartOffet = null;

                    // Placing the clip at its own start as an end drag would leave less than a
                    // second. The bounds set above therefore stay, and only the trim adorner is
                    // shown.
                    PlaceTrimmedClip(trimmedClip, trimmedClip.Start, false, true, true);
                    e.Handled = true;
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        /// <summary>
        /// The clip argument is not read, which lets CanExecuteQuickExportCommand pass null.
        /// </summary>
        internal bool CanExecuteAddExportClipCommand(TrimmedClipModel clip)
        {
            return _viewModel.UserCanChangeRange;
        }

        /// <summary>
        /// Adds the clip to both view-model collections, selects it and sets the adding flag.
        /// ExecuteExportClipLoadedCommand later uses that flag to take over the drag once the
        /// clip's visual is created.
        /// </summary>
        internal void ExecuteAddExportClipCommand(TrimmedClipModel clip)
        {
            Log.Debug(clip.ToString());
            _viewModel.TrimmedClips.Add(clip);
            _viewModel.AllTimelineClips.Add(clip);

            _viewModel.SelectedTimelineClip = clip;

            _viewModel.UserIsAddingExportClip = true;
        }

        internal bool CanExecuteModifyExportClipCommand(TrimmedClipModel clip)
        {
            return _viewModel.UserCanExport && !_viewModel.UserIsPreviewingExportClip;
        }

        /// <summary>
        /// Only logs the clip; clip bounds change through the mouse handlers above.
        /// </summary>
        internal void ExecuteModifyExportClipCommand(TrimmedClipModel clip)
        {
            Log.Debug(clip.ToString());
        }

        internal bool CanExecuteDeleteExportClipCommand(TrimmedClipModel clip)
        {
            return _viewModel.UserCanExport && !_viewModel.UserIsPreviewingExportClip;
        }

        /// <summary>
        /// Removes the clip from both timeline collections when present. If it is an export clip
        /// still in the shared export playlist, a retrim tab first cancels the retrim window, then
        /// the playlist's delete command runs with a one-item list.
        /// </summary>
        internal virtual void ExecuteDeleteExportClipCommand(TrimmedClipModel clip)
        {
            Log.Debug(clip.ToString());

            if (_viewModel.TrimmedClips.Contains(clip))
            {
                _viewModel.TrimmedClips.Remove(clip);
            }

            if (_viewModel.AllTimelineClips.Contains(clip))
            {
                _viewModel.AllTimelineClips.Remove(clip);
            }


            // Environments will other screens that share the ExportViewModel instance should delete
            // the exported clip that matches the trimmed clip that required deleting as well.
            ExportClipModel exportClip = clip as ExportClipModel;
            if (exportClip != null && _viewModel.ExportViewModel.ExportPlaylist.Clips.Contains(exportClip))
            {
                IList<ExportClipModel> exportClips = new List<ExportClipModel>();
                exportClips.Add(exportClip);
                if (IsRetrimTab) _viewModel.ExportViewModel.CancelRetrimWindowCommand.Execute(null);
                _viewModel.ExportViewModel.DeleteClipCommand.Execute(exportClips);
            }
        }

        internal bool CanExecuteAddExportClipToPlaylistCommand(TrimmedClipModel clip)
        {
            return _viewModel.UserCanChangeRange && _viewModel.ExportViewModel != null;
        }

        /// <summary>
        /// Turns a trimmed clip into a playlist entry once the site-member check passes. The clip's
        /// data source is loaded from the repository if only its ID is known. The export view model
        /// then creates the export clip, it is added to the timeline, and the original trimmed clip
        /// is deleted.
        /// </summary>
        internal void ExecuteAddExportClipToPlaylistCommand(TrimmedClipModel clip)
        {
            Log.Debug(clip.ToString());
           
            if (!CanAddExportClipToPlaylist(clip))
            {                
                return;
            }
            if (clip.DataSource == null && !string.IsNullOrEmpty(clip.DataSourceID))
            {
                // The repository call runs on a thread-pool task and this method blocks on Result
                // until it finishes, so the command stays synchronous.
                var dataSource = Task.Run(() =>
                {
                    return _securityManager.Repository.GetDataSourceAsync(clip.DataSourceID, false);
                });

                clip.DataSource = dataSource.Result;
            }

            var exportClip = _viewModel.ExportViewModel.AddTrimmedClip(clip);

            // The bogus trimmed clip being added to the playlist ahead of the ClipExported event is
            // needed so the user can edit and preview the clip before it is exported. When the ClipExported
            // event is raised it will delete this bogus trimmed clip and add a true ExportClipModel instance.
            _viewModel.AllTimelineClips.Add(exportClip);

            // Delete the preview trimmed clip after it is added to the export queue.
            ExecuteDeleteExportClipCommand(clip);
        }

        internal bool CanExecuteAddClipToDefaultStorageCommand(TrimmedClipModel clip)
        {
            return true;
        }

        /// <summary>
        /// The method is async void, so callers do not await it. Only Continuous clips are handled.
        /// If the source has both an event storage and a non-event storage, the clip becomes
        /// pending, the pending dialog is shown, and the continuous storage is asked to add the
        /// clip into the event storage. Otherwise the not-recording failure dialog is shown.
        /// </summary>
        internal async void ExecuteAddClipToDefaultStorageCommand(TrimmedClipModel clip)
        {
            if (clip?.DataSource == null && clip?.DataSourceID != null)
            {
                var dataSource = await _securityManager.Repository.GetDataSourceAsync(clip.DataSourceID, false);

                clip.DataSource = dataSource;
            }


            // A null clip, or a clip on any other storage, falls through without action.
            if (clip?.DataStorageSource == StorageSource.Continuous)
            {
                try
                {
                    IList<ISerDataStorage> storages = await clip.DataSource?.GetAllDataStoragesAsync(false);

                    // The first non-event storage in the list is used as the continuous one, so
                    // with several such storages list order decides.
                    ISerDataStorage eventStorage = storages?.FirstOrDefault(ds => ds.DataStorageType == DataStorageType.Event);
                    ISerDataStorage continuousStorage = storages?.FirstOrDefault(ds => ds.DataStorageType != DataStorageType.Event);

                    // Query to see if an event storage exists. If it does, add the clip
                    // to the default storage (Add to All Clips).

                    if (continuousStorage != null && eventStorage != null)
                    {
                        // Recorded before the add request is awaited, so ClipAddedMessageReceived
                        // or ClipFailedMessageReceived can match it by data source ID.
                        PendingClipDownloads.Add(clip);
                        ShowAddNewClipDialog(ClipDownloadStatus.Pending).RunAsync();

                        await continuousStorage.AddClipAsync(clip.DataSourceID, eventStorage.ID, clip.Start,
                            clip.End);
                    }
                    else
                    {
                        ShowAddNewClipDialog(ClipDownloadStatus.FailureNotRecording).RunAsync();
                    }
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }
        }

        /// <summary>
        /// Handled on the dispatcher. The first pending clip with the message's data source ID gets
        /// the success dialog, is removed from the timeline and the pending list, and the source's
        /// clips are reloaded. Messages for sources with no pending clip are ignored.
        /// </summary>
        public void ClipAddedMessageReceived(ClipAddedMessage msg)
        {
            Log.Debug(msg.DataSourceID);
            _dispatcher.Dispatch<Task>(async () =>
            {
                var pendingClip = PendingClipDownloads.FirstOrDefault(clip => string.Equals(msg.DataSourceID, clip.DataSourceID));
                if (pendingClip != null)
                {
                    try
                    {
                        ShowAddNewClipDialog(ClipDownloadStatus.Success).RunAsync();
                        ExecuteDeleteExportClipCommand(pendingClip);
                        PendingClipDownloads.Remove(pendingClip);
                        await ReloadClipsAsync(msg.DataSourceID);
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                    }
                }
            });
        }

        /// <summary>
        /// Runs on the dispatcher at Normal priority. Any dialog still open is closed and cleaned
        /// up first, so only one status dialog exists. A status outside the four handled cases
        /// leaves the header and description null.
        /// </summary>
        private async Task ShowAddNewClipDialog(ClipDownloadStatus downloadStatus)
        {
            await _dispatcher.InvokeAsync(() =>
            {
                if (_currentAddNewClipDialog != null)
                {
                    _currentAddNewClipDialog.CloseDialogCommand.Execute(null);
                    _currentAddNewClipDialog.Cleanup();
                    _currentAddNewClipDialog = null;
                }

                string header = null;
                string description = null;

                switch (downloadStatus)
                {
                    case ClipDownloadStatus.Pending:
                        header = PhoenixStrings.AddNewClipDialogHeader;
                        description = PhoenixStrings.AddNewClipDialogDescription;
                        break;
                    case ClipDownloadStatus.Success:
                        header = PhoenixStrings.AddNewClipDialogSuccessHeader;
                        description = PhoenixStrings.AddNewClipDialogSuccessDescription;
                        break;
                    case ClipDownloadStatus.Failure:
                        header = PhoenixStrings.AddNewClipDialogFailedHeader;
                        description = PhoenixStrings.AddNewClipDialogFailedDescription;
                        break;
                    case ClipDownloadStatus.FailureNotRecording:
                        header = PhoenixStrings.AddNewClipDialogFailedHeader;
                        description = PhoenixStrings.AddNewClipDialogFailedNotRecordingDescription;
                        break;
                }

                _currentAddNewClipDialog = new AddNewClipDialogViewModel(_globalWindowManager, header, description);
                Log.Debug(string.Format("Showing \"{0}\"", header));
                _globalWindowManager.ShowAddNewClipDialog(_currentAddNewClipDialog);
                Log.Debug(string.Format("Finished showing \"{0}\"", header));
            }, System.Windows.Threading.DispatcherPriority.Normal);
        }

        /// <summary>
        /// Clears the clip cache for the source, then re-requests clips in every video cell showing
        /// that source, or in every video cell when the ID is null or empty. If a cell was on
        /// default data interfaces and its first clip now carries data interfaces, the whole tab is
        /// reloaded once after the loop.
        /// </summary>
        private async Task ReloadClipsAsync(string dataSourceID)
        {
            await _clipManager.ClearClipCache(dataSourceID);
            bool updateInterfaces = false;
            // Iterates a snapshot of the cells, so the awaits inside the loop do not run against
            // the live collection.
            foreach (VideoCellViewModelBase videoCell in _viewModel.CellViewModels.OfType<VideoCellViewModelBase>().ToList())
            {
                if (!string.IsNullOrEmpty(dataSourceID))
                {
                    if (!string.Equals(dataSourceID, videoCell.DataSource?.ID))
                    {
                        continue;
                    }
                }
                // Captured before RequestClipsAsync, so the check below compares against the
                // cell's state before the new clips arrived.
                bool wasUsingDefaultInterfaces = videoCell.IsUsingDefaultDataInterfaces;
                await videoCell.DataSourceViewModel.RequestClipsAsync();

                // Only cells on AllClips, Event or Default storage can trigger the tab reload.
                if (videoCell.SelectedDataStorageSource == StorageSource.AllClips || 
                    videoCell.SelectedDataStorageSource == StorageSource.Event ||
                    videoCell.SelectedDataStorageSource == StorageSource.Default)
                {
                    if (wasUsingDefaultInterfaces && videoCell.DataSourceViewModel.Clips.FirstOrDefault()?.SerClip?.DataInterfaces?.Count > 0)
                    {
                        Log.Debug($"Received first {videoCell.DataSourceViewModel.Clips.Count} clips for {dataSourceID}, resetting data interfaces");
                        updateInterfaces = true;
                    }
                }
            }

            if (updateInterfaces)
            {
                await _viewModel.ReloadTabAsync();
            }
        }

        /// <summary>
        /// Shows the failure dialog for a matching pending clip but leaves that clip in
        /// PendingClipDownloads and on the timeline.
        /// </summary>
        public void ClipFailedMessageReceived(ClipFailedMessage msg)
        {
            Log.Debug(msg.DataSourceID);
            _dispatcher.Dispatch(() =>
            {
                var clip = PendingClipDownloads.FirstOrDefault(c => string.Equals(msg.DataSourceID, c.DataSourceID));
                if (clip != null)
                {
                    ShowAddNewClipDialog(ClipDownloadStatus.Failure).RunAsync();
                }
            });
        }

        /// <summary>
        /// Returns true when the clip may join the export playlist. With aggregated exports
        /// disabled, it loads missing data sources and resolves members of aggregated sources. The
        /// clip is then allowed only if every playlist source with a member shares the clip's
        /// member ID, and the clip and playlist either both have members or both lack them. For
        /// example, playlist on member A with the clip on A gives true; playlist on A with the clip
        /// on B gives false.
        /// </summary>
        private async Task<bool> CheckClipMember(TrimmedClipModel clip)
        {
            // An empty or missing export playlist cannot conflict with the new clip
            if (!(_viewModel?.ExportViewModel?.ExportPlaylist?.Clips?.Any() ?? false))
            {
                return true;
            }

            // We cannot export clips from multiple sites without creating an aggregated export
            // Get all of the clips and datasources and do a straight comparison to see if they match
            if (!Settings.Default.CanCreateAggregatedExports)
            {
                // A lookup that throws is logged and leaves that playlist clip without a data
                // source, which leaves it out of the comparison below.
                foreach (var export in _viewModel.ExportViewModel.ExportPlaylist.Clips.Where(c => c.DataSource == null))
                {
                    try
                    {
                        export.DataSource = await _securityManager.Repository.GetDataSourceAsync(export.DataSourceID, false);
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }

                if (clip.DataSource == null)
                {
                    try
                    {
                        clip.DataSource = await _securityManager.Repository.GetDataSourceAsync(clip.DataSourceID, false);
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }

                // A clip whose data source could not be loaded is refused.
                if (clip.DataSource == null)
                {
                    return false;
                }

                var exportClips = _viewModel.ExportViewModel.ExportPlaylist.Clips.Where(c => c.DataSource != null);
                var dataSources = exportClips.Select(c => c.DataSource).ToList();

                // Aggregated sources without a member are asked to resolve it so their member ID
                // can be compared. Failures are logged and not rethrown.
                foreach (var ds in dataSources)
                {
                    // Resolve member to get it's id (if there is one)
                    if (ds.IsAggregated && ds.Member == null)
                    {
                        try
                        {
                            await ds.GetMember();
                        }
                        catch (Exception e)
                        {
                            Log.DebugException(e);
                        }
                    }
                }

                // Resolve if the datasource is from an aggregate and set it to resolve the member
                if (clip.DataSource.IsAggregated && clip.DataSource.Member == null)
                {
                    try
                    {
                        await clip.DataSource.GetMember();
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }
                
                // Get datasources that came from a Merlin Branch/NVR directly (non-aggregated)
                dataSources.Where(d => d.Member == null).ToList();

                // Get the unique memberIds of datasources that came from aggregates (branches, NVRs live directly under the local site)
                var memberGroup = dataSources.Where(d => d.Member != null).GroupBy(d => d.Member.ID).ToList();

                string memberId = clip.DataSource.Member == null ? null : clip.DataSource.Member.ID;

                // in the case of someone trying to export a trimmed clip from a native NVR but
                // there are clips in the export queue that came from a merlin branch
                if (dataSources.Where(d => d.Member != null && d.Member.ID != memberId).ToList().Any())
                {
                    return false;
                }

                // we are trying to export a trimmed clips from a merlin branch and there are
                // clips in the export queue from native NVRs that are on the same member as the clip
                if (clip.DataSource.Member == null && !memberGroup.Any())
                {
                    return true;
                }

                if (clip.DataSource.Member != null && memberGroup.Any())
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Runs CheckClipMember on a thread-pool task and blocks on its result. On refusal, a
        /// confirmation dialog with the multiple-sites error strings and a single OK button is
        /// shown, and false is returned.
        /// </summary>
        private bool CanAddExportClipToPlaylist(TrimmedClipModel clip)
        {
            if (clip == null || _viewModel == null || _viewModel.ExportViewModel == null)
            {
                return false;
            }
            if (Task.Run(async () => { return await CheckClipMember(clip); }).Result == false)
            {               
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    PhoenixStrings.NoExportAllowedFromMultipleSitesErrorTitle,
                            PhoenixStrings.NoExportAllowedFromMultipleSitesErrorMessage,
                            new DialogButtonCancel(PhoenixStrings.OkButton, null)));
                return false;
            }
            return true;
        }

        /// <summary>
        /// Outside Mouseover, each move resets the current mode to the toggled mode, including a
        /// Resize or Move left by an edit.
        /// </summary>
        internal void ExecuteTimelineMouseMoveCommand(MouseEventArgs e)
        {
            if (_viewModel.CurrentClipTrimMode != ClipTrimMode.Mouseover)
            {
                _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
            }
        }

        /// <summary>
        /// Leaving counts only when DragHelper reports the pointer outside the source's bounds;
        /// trimming then switches to Normal.
        /// </summary>
        internal void ExecuteTimelineMouseLeaveCommand(MouseEventArgs e)
        {
            if (!DragHelper.IsMouseInBounds(e.Source as FrameworkElement))
            {
                _viewModel.CurrentClipTrimMode = ClipTrimMode.Normal;
            }
        }

        internal bool CanExecuteClipTrimAreaMouseMoveCommand(MouseEventArgs e)
        {
            return _viewModel.UserCanChangeRange;
        }

        internal void ExecuteClipTrimAreaMouseMoveCommand(MouseEventArgs e)
        {
            _viewModel.CurrentClipTrimMode = ClipTrimMode.Mouseover;
        }

        internal void ExecuteClipTrimAreaMouseLeaveCommand(MouseEventArgs e)
        {
            _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
        }

        /// <summary>
        /// With trimming toggled to Normal and range changes allowed, hovering over the lower half
        /// of a clips cell grid gives Mouseover mode. For example, in a 40-pixel-high grid, Y from
        /// 20 up to but not including 40 gives Mouseover, and any other Y reverts to the toggled
        /// mode.
        /// </summary>
        internal void ExecuteTimelineClipsCellMouseMoveCommand(MouseEventArgs e)
        {
            if (_viewModel.ToggledClipTrimMode == ClipTrimMode.Normal && _viewModel.UserCanChangeRange)
            {
                Grid source = e.Source as Grid;
                if (source != null)
                {
                    double height = source.ActualHeight;
                    double halfHeight = height / 2;
                    Point p = e.GetPosition(source);
                    if (p.Y >= halfHeight && p.Y < height)
                    {
                        _viewModel.CurrentClipTrimMode = ClipTrimMode.Mouseover;
                    }
                    else
                    {
                        _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
                    }
                }
            }
        }

        internal void ExecuteTimelineClipsCellMouseLeaveCommand(MouseEventArgs e)
        {
            _viewModel.CurrentClipTrimMode = _viewModel.ToggledClipTrimMode;
        }

        /// <summary>
        /// Thumb drags set the modifying flag when they start and clear it when they complete. The
        /// delta handler only logs and moves nothing.
        /// </summary>
        internal void ExecuteExportClipDragStartCommand(DragStartedEventArgs e)
        {
            Log.Debug(string.Format("HorizontalOffset={0}, VerticalOffset={1}", e.HorizontalOffset, e.VerticalOffset));
            _viewModel.UserIsModifyingExportClip = true;
        }

        internal void ExecuteExportClipDragDeltaCommand(DragDeltaEventArgs e)
        {
            Log.Debug(string.Format("HorizontalChange={0}, VerticalChange={1}", e.HorizontalChange, e.VerticalChange));
        }

        internal void ExecuteExportClipDragStopCommand(DragCompletedEventArgs e)
        {
            Log.Debug(string.Format("HorizontalChange={0}, VerticalChange={1}", e.HorizontalChange, e.VerticalChange));
            _viewModel.UserIsModifyingExportClip = false;
        }

        /// <summary>
        /// When a newly added clip's panel loads, the in-progress add becomes a resize. It acts
        /// only when the panel's templated ContentPresenter holds the selected clip, so loads of
        /// other clips are ignored. The adding flag is swapped for the modifying flag, the Border
        /// inside the RightThumb child captures the mouse, and the trim adorner is shown.
        /// </summary>
        internal void ExecuteExportClipLoadedCommand(object sender)
        {
            if (_viewModel.UserIsAddingExportClip)
            {
                bool isCorrectInstance = false;
                var panel = sender as Panel;
                var contentPresenter = panel.TemplatedParent as ContentPresenter;
                if (contentPresenter != null)
                {
                    if (contentPresenter.Content == _viewModel.SelectedTimelineClip)
                    {
                        isCorrectInstance = true;
                    }
                }

                if (!isCorrectInstance)
                {
                    return;
                }

                // Under rare circumstances, DragLeave might not fire or be the cause of 
                // unexpected results when initiating a drag-drop to a datasource cell.
                _viewModel.UserIsAddingExportClip = false;

                Border source = null;
                if (panel != null)
                {
                    foreach (var t in panel.Children)
                    {
                        FrameworkElement c = t as FrameworkElement;
                        if(c != null && String.Equals(c.Name, "RightThumb"))
                        { 
                            source = c.FindVisualChildren<Border>().FirstOrDefault();
                            break;
                        }
                    }
                }

                // Without a RightThumb border nothing captures the mouse. The adding flag is
                // already cleared at this point, so the clip stays at its created bounds.
                if (source == null)
                {
                    Log.Debug("null source");
                    return;
                }

                // Inserting clip
                _viewModel.UserIsModifyingExportClip = true;
                source.CaptureMouse();

                SetMouseControls(panel);
                _viewModel.CurrentClipTrimMode = ClipTrimMode.Resize;
                CursorHelper.OverrideCursor(CursorHelper.HorizontalScaleCursor);
                ShowTrimEditAdorner(_viewModel.SelectedTimelineClip, true);
            }
        }

        /// <summary>
        /// Both checks receive null because neither reads its clip argument.
        /// </summary>
        internal bool CanExecuteQuickExportCommand(object parameter)
        {
            return CanExecuteAddExportClipCommand(null) && CanExecuteAddExportClipToPlaylistCommand(null);
        }

        /// <summary>
        /// Expects a two-item object array holding the context menu and the chosen button's text.
        /// It builds a trimmed clip around the time recorded when the menu opened and adds it to
        /// the timeline. If the member check passes, the clip is sent to the playlist and the
        /// start-export dialog opens, named after the tab or the untitled default.
        /// </summary>
        internal void ExecuteQuickExportCommand(object parameter)
        {
            object[] array = (object[])parameter;
            if (array == null)
            {
                Log.Debug("CommandParameter is null.");
                return;
            }

            ContextMenu contextMenu = (ContextMenu)array[0];
            string buttonContent = (string)array[1];
            if (contextMenu == null || string.IsNullOrEmpty(buttonContent))
            {
                Log.Debug("CommandParameter is unvalid.");
                return;
            }

            IClipModel selectedClip = null;
            ISerDataSource selectedSource = null;
            if (contextMenu.PlacementTarget is Grid)
            {
                selectedClip = (contextMenu.PlacementTarget as Grid).DataContext as IClipModel;
                if (selectedClip != null)
                {
                    selectedSource = selectedClip.SerDataSource;
                }
            }

            if (selectedClip == null)
            {
                Log.Debug("No clip selected.");
                return;
            }

            // Get the mouse time from time when context menu was opened.
            DateTime mouseTime = _viewModel.GetLatestMouseTime();
            // Storage defaults to Current. A clip with an encoding ID switches to AllClips when
            // its source storage ID is set and differs from its storage ID, and to Default
            // otherwise.
            TrimmedClipModel trimmedClip = new TrimmedClipModel(selectedSource, StorageSource.Current, null);
            if (selectedClip.DataEncodingID != null)
            {
                trimmedClip.DataEncodingID = selectedClip.DataEncodingID;
                if (!string.IsNullOrEmpty(selectedClip.SerClip.SourceDataStorageID)
                    && !string.Equals(selectedClip.SerClip.SourceDataStorageID, selectedClip.SerClip.DataStorageID))
                {
                    trimmedClip.DataStorageSource = StorageSource.AllClips;
                }
                else
                {
                    trimmedClip.DataStorageSource = StorageSource.Default;
                }
            }

            // The button text is compared with the localized strings. For example, the
            // previous-five-minutes button at 10:12 gives 10:07–10:12. Text matching none of them
            // leaves the start and end unset here.
            if (buttonContent == PhoenixStrings.QuickExport_Previous5Mins_ContextMenuButton)
            {
                trimmedClip.Start = mouseTime.AddMinutes(-5);
                trimmedClip.End = mouseTime;
            }
            else if (buttonContent == PhoenixStrings.QuickExport_PreviousMin_ContextMenuButton)
            {
                trimmedClip.Start = mouseTime.AddMinutes(-1);
                trimmedClip.End = mouseTime;
            }
            else if (buttonContent == PhoenixStrings.QuickExport_NextMin_ContextMenuButton)
            {
                trimmedClip.Start = mouseTime;
                trimmedClip.End = mouseTime.AddMinutes(1);
            }
            else if (buttonContent == PhoenixStrings.QuickExport_Next5Mins_ContextMenuButton)
            {
                trimmedClip.Start = mouseTime;
                trimmedClip.End = mouseTime.AddMinutes(5);
            }

            ExecuteAddExportClipCommand(trimmedClip);

            // When the check fails, the clip stays on the timeline as a trimmed clip.
            // ExecuteAddExportClipToPlaylistCommand runs the same check again before converting
            // the clip.
            if (!CanAddExportClipToPlaylist(trimmedClip))
            {
                return;
            }

            ExecuteAddExportClipToPlaylistCommand(trimmedClip);

            string name = PhoenixStrings.UntitledExportPlaylistName;
            if (_viewModel.TabDefinition != null && _viewModel.TabDefinition.Name.HasValue())
            {
                name = _viewModel.TabDefinition.Name;
            }
            _globalWindowManager.ShowStartExportDialog(new StartExportDialogViewModel(
                _globalWindowManager, _securityManager, _viewModel.ExportViewModel, name));
        }

    }
}
