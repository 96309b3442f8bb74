/*
 * Implements the video cell's interface-facing members. These cover bookmark editing and stepping
 * between bookmarks, hover-control and scrubber coordination for mouse PTZ and the on-camera
 * storage button, and reporting the streaming state to the workspace's on-screen data source
 * manager. Shutdown, state saving and fullscreen are delegated to the plugin view model. The
 * immersive cell layout is read and written through the PTZ controller. Several members share the
 * playback scrubber's StayExpanded and IgnoreMouse flags, so the pixel search state, the mouse PTZ
 * capture and the hover handlers all affect how the scrubber behaves.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xml.Serialization;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI;
using Dranetia.Phoenix.UI.Cell.Alarms;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Clips;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

using NodaTime;


using Action = System.Action;
using Math = System.Math;
using CellViewModelBase=Dranetia.Phoenix.UI.Cell.CellViewModelBase;


namespace Dranetia.Phoenix.UI.Cell
{
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.UI.Cell.Ptz;

    public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IHaveSize,
        ICanDoPlayback, INotifyPropertyChanged, ICanCleanup, ICleanup, IEditBookmarkView, IReceiveStreamMessages,
        IHaveElement, ICanShutdown, IActionableItem, ICanToggleFullScreen, IHaveEscapeKeyHandler, IHaveRelays
    {

        #region fields

        /// <summary>
        /// The Unix epoch as a NodaTime Instant, built once and shared by all instances.
        /// </summary>
        static readonly Instant UNIX_EPOCH = Instant.FromUnixTimeMilliseconds(0);
        static readonly TimeSpan OVERLAY_REFRESH_RATE_DELAY = TimeSpan.FromSeconds(2.0);
        static readonly TimeSpan MAX_SNAPSHOT_WAIT = TimeSpan.FromSeconds(3.0);

        /// <summary>
        /// The recorded-data source choices, held in one static list shared by every cell, in the
        /// order listed.
        /// </summary>
        private          static List<string>      _dataStorageSourceOptions = new List<string>
        {
            PhoenixStrings.AllRecordedItem,
            PhoenixStrings.DefaultRecordedFootageItem,
            PhoenixStrings.DownloadedFromCameraItem,
            PhoenixStrings.AvailableFromCameraItem
        };
        #endregion

        #region IHaveImmersiveCellLayout

        /// <summary>
        /// Stored through the base Set helper, which handles change notification for bindings.
        /// </summary>
        public CellLayout ImmersiveCellLayout
        {
            get => _immersiveCellLayout;
            set => Set(ref _immersiveCellLayout, value);
        }

        #endregion

        #region Aggregated site camera

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is the
        /// same.
        /// </summary>
        public string CameraFromAggregatedSiteTooltipText
        {
            get
            {
                return _cameraFromAggregatedSiteTooltipText;
            }

            set
            {
                _cameraFromAggregatedSiteTooltipText = value;
                NotifyPropertyChanged(nameof(CameraFromAggregatedSiteTooltipText));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Forwards investigation of this cell to the container of the parent detail, and does
        /// nothing when the detail or its container is null.
        /// </summary>
        void ExecuteInvestigateCommand()
        {
            if (ParentDetail != null && ParentDetail.ContainerViewModel != null)
            {
                ParentDetail.ContainerViewModel.ExecuteInvestigateCellElement(this);
            }
        }

        /// <summary>
        /// Opens the investigation window for on-board camera storage of the current DataSource,
        /// which is passed on as is.
        /// </summary>
        void ExecuteInvestigateDistributedStorageCellElementCommand()
        {
            _workspaceManager.LoadInvestigationWindowForOnboardCameraStorage(DataSource);
        }

        /// <summary>
        /// Leaving the on-camera storage button restarts the timer that shows hover controls, and
        /// drops the scrubber hold unless pixel search still requires it.
        /// </summary>
        private void ExecuteMouseLeaveOncamStorageBtnCommand(MouseEventArgs obj)
        {
            StartShowHoverControlsTimer();
            SetPlaybackScrubberStayExpanded(false);
        }

        /// <summary>
        /// Entering the button forces the hover controls visible and stops the leave and show
        /// timers. Stopping and then starting the quiescence timer makes it count again from zero,
        /// and the scrubber is pinned expanded.
        /// </summary>
        private void ExecuteMouseEnterOncamStorageBtnCommand(MouseEventArgs obj)
        {
            IsCellHoverControlsVisible = true;
            StopHideHoverControlsOnLeaveTimer();
            StopShowHoverControlsTimer();
            StopHideHoverControlsOnQuiescenceTimer();           
            StartHideHoverControlsOnQuiescenceTimer();
            SetPlaybackScrubberStayExpanded(true);
        }

        /// <summary>
        /// The scrubber stays expanded while the mouse is over the button or pixel search is on.
        /// For example, passing false while pixel search is enabled still sets StayExpanded to
        /// true. Returns early when there is no playback manager or no scrubber yet.
        /// </summary>
        public void SetPlaybackScrubberStayExpanded(bool isMouseOverOncamStorageButton)
        {
            //check if scrubber is loaded
            if (PlaybackManager?.ScrubberViewModel == null)
            {
                return;
            }
            PlaybackManager.ScrubberViewModel.StayExpanded =
            isMouseOverOncamStorageButton || this.PixelSearchViewModel.IsEnabled;
        }
        #endregion

        #region Cleanup

        /// <summary>
        /// Explicit interface member that exposes the base cleanup flag to ICanCleanup.
        /// </summary>
        bool ICanCleanup.IsCleanedUp => IsCleanedUp;

        /// <summary>
        /// Raised by RaiseReadyForShutdown with this cell as the shutdown object.
        /// </summary>
        public event EventHandler<ShutdownObjectEventArgs> ReadyForShutdown;

        #endregion

        #region ToggleEditBookmarkView

        public IAsyncCommand<ContextMenu> ShowAddBookmarkPopupCommand { get; set; }

        public IAsyncCommand SaveBookmarkCommand { get; set; }

        public IAsyncCommand DeleteBookmarkCommand { get; set; }

        public RelayCommand CancelBookmarkCommand { get; set; }

        public IAsyncCommand LoadThumbnailCommand { get; set; }

        /// <summary>
        /// When false, ToggleEditBookmarkView returns without opening or cancelling anything.
        /// </summary>
        public bool HasAddBookmarkPermission
        {
            get
            {
                return _hasAddBookmarkPermission;
            }

            set
            {
                Set(ref _hasAddBookmarkPermission, value);
            }
        }

        /// <summary>
        /// When stream error on a cell disable bookmark add and clip add feature for that cell
        /// When cell recovers enable bookmark add feature
        /// If user have no add bookmark permission then never enable bookmark
        /// </summary>
        public bool ShouldDisableBookmarkAndSnapshotOnStreamError
        {
            get
            {
                return _shouldDisableBookmarkAndSnapshotOnStreamError;
            }
            // Acts only on a real change. The command requery is queued on the Dispatcher so that
            // CanExecute for the bookmark and snapshot commands is re-evaluated on the UI thread.
            // SnapshotViewModel may be null and is then skipped.
            set
            {
                if (_shouldDisableBookmarkAndSnapshotOnStreamError != value)
                {
                    _shouldDisableBookmarkAndSnapshotOnStreamError = value;
                    NotifyPropertyChanged(nameof(ShouldDisableBookmarkAndSnapshotOnStreamError));
                    Dispatcher.InvokeAsync(() =>
                    {
                        ShowAddBookmarkPopupCommand.RaiseCanExecuteChanged();
                        SnapshotViewModel?.SnapshotCommand.RaiseCanExecuteChanged();
                    });
                }
            }
        }


        public bool HasDeleteBookmarkPermission
        {
            get
            {
                return _hasDeleteBookmarkPermission;
            }

            set
            {
                Set(ref _hasDeleteBookmarkPermission, value);
            }
        }

        public bool HasLockBookmarkPermission
        {
            get
            {
                return _hasLockBookmarkPermission;
            }

            set
            {
                Set(ref _hasLockBookmarkPermission, value);
            }
        }

        /// <summary>
        /// On an actual change, logs the new bookmark's display name and recomputes the delete
        /// permission for the bookmark now being edited.
        /// </summary>
        public BookmarkModel EditBookmark
        {
            get
            {
                return _editBookmark;
            }

            set
            {
                if (Set(ref _editBookmark, value))
                {
                    Log.Debug($"EditBookmark={_editBookmark?.DisplayName}");
                    UpdateDeleteBookmarkPermission();
                }
            }
        }

        /// <summary>
        /// Bound flag for whether the bookmark editor remains open; it is only stored and notified
        /// here.
        /// </summary>
        public bool EditBookmarkStaysOpen
        {
            get
            {
                return _editBookmarkStaysOpen;
            }

            set
            {
                Set(ref _editBookmarkStaysOpen, value);
            }
        }



        /// <summary>
        /// Works as a toggle. An edit in progress is cancelled, and otherwise the add-bookmark
        /// popup opens. Without add permission, neither happens.
        /// </summary>
        public void ToggleEditBookmarkView()
        {
            if (!HasAddBookmarkPermission)
            {
                return;
            }

            if (EditBookmark != null && EditBookmark.IsEditing)
            {
                CancelBookmarkCommand.Execute(null);
            }
            else
            {
                ShowAddBookmarkPopupCommand.Execute(null);
            }
        }

        /// <summary>
        /// The search window ends two seconds before the current position and is exclusive. At
        /// position 10:00:05 the cutoff is 10:00:03, so a bookmark at 10:00:04 is skipped and one
        /// at 10:00:01 is chosen. Pressing again right after landing on a bookmark therefore moves
        /// further back instead of matching the same one.
        /// </summary>
        public void JumpToPreviousBookmark()
        {
            var playbackManager = CellPlaybackHelper.GetCurrentPlaybackManager();
            if (playbackManager == null)
            {
                return;
            }

            var position = playbackManager.Position;
            var dataSources = CellPlaybackHelper.GetCurrentPlaybackGroup();

            // Sorting by descending time picks the latest bookmark before the cutoff.
            var match = GetBookmarks(dataSources, null, position.AddSeconds(-2))
                .OrderByDescending(b => b.Time)
                .FirstOrDefault();

            // No earlier bookmark, or no playback group: the position stays unchanged.
            if (match == null)
            {
                return;
            }

            playbackManager.JumpToTime(match.Time);
        }

        /// <summary>
        /// The range starts at the current position and is exclusive, so a bookmark exactly at the
        /// position is never chosen. The earliest bookmark after it wins.
        /// </summary>
        public void JumpToNextBookmark()
        {
            var playbackManager = CellPlaybackHelper.GetCurrentPlaybackManager();
            if (playbackManager == null)
            {
                return;
            }

            var position = playbackManager.Position;
            var dataSources = CellPlaybackHelper.GetCurrentPlaybackGroup();

            var match = GetBookmarks(dataSources, position, null)
                .OrderBy(b => b.Time)
                .FirstOrDefault();

            if (match == null)
            {
                return;
            }

            playbackManager.JumpToTime(match.Time);
        }

        /// <summary>
        /// Filters the bookmark manager's list to bookmarks of the given data sources. A null bound
        /// leaves that side open, and both bounds are strict. A null or empty source list gives an
        /// empty list.
        /// </summary>
        IList<BookmarkModel> GetBookmarks(List<ISerDataSource> dataSources, DateTime? rangeStart, DateTime? rangeEnd)
        {
            var bookmarks = new List<BookmarkModel>();

            if (dataSources == null || !dataSources.Any())
            {
                return bookmarks;
            }

            var dataSourceIDs = dataSources.Select(ds => ds.ID).ToList();

            bookmarks = _bookmarkManager.Bookmarks.Where(bm =>
                    dataSourceIDs.Contains(bm.DataSourceId) &&
                    (rangeStart.HasValue ? bm.Time > rangeStart.Value : true) &&
                    (rangeEnd.HasValue ? bm.Time < rangeEnd.Value : true)
                ).ToList();


            return bookmarks;
        }

        #endregion

        #region IHaveRectangle

        public bool KeepCellHoverControlsVisible { get; set; }
        public bool KeepCellHoverControlsHidden { get; set; }

        /// <summary>
        /// Returns the overlay bounds' size. Size.Empty is returned when there is no Element or the
        /// overlay throws InvalidOperationException. Size.Empty has negative-infinity width and
        /// height, not zero, so callers need to test IsEmpty.
        /// </summary>
        public Size GetSize()
        {

            if (Element != null)
            {
                try
                {
                    Rect bounds = Element.Overlay.GetBounds();
                    return bounds.Size;
                }
                catch (InvalidOperationException)
                {
                    //UI is not ready yet
                }
            }
            return Size.Empty;
        }

        #endregion
        /// <summary>
        /// Releasing mouse PTZ lifts the hold on hidden hover controls and lets the scrubber take
        /// mouse input again. It does not reshow the controls itself.
        /// </summary>
        void MousePtzManager_MouseReleased(object sender, EventArgs e)
        {
            KeepCellHoverControlsHidden = false;
            if (PlaybackManager?.ScrubberViewModel != null)
            {
                PlaybackManager.ScrubberViewModel.IgnoreMouse = false;
            }
        }

        /// <summary>
        /// While mouse PTZ has the mouse captured, the hover controls are hidden and held hidden,
        /// and the scrubber ignores the mouse so a PTZ drag does not scrub playback.
        /// </summary>
        void MousePtzManager_MouseCaptured(object sender, EventArgs e)
        {
            KeepCellHoverControlsHidden = true;
            IsCellHoverControlsVisible = false;
            if (PlaybackManager?.ScrubberViewModel != null)
            {
                PlaybackManager.ScrubberViewModel.IgnoreMouse = true;
            }
        }

        #region IHaveExceptionConverter
        /// <summary>
        /// Routes the exception to the converter that turns it into a cell notification.
        /// </summary>
        public void OnException(System.Exception exception)
        {
            this.ExceptionCellNotificationConverter(exception);
        }
        #endregion

        #region RefreshClips

        /// <summary>
        /// No-op when there is no playback manager or scrubber.
        /// </summary>
        public void RefreshClips()
        {
            if (PlaybackManager != null)
            {
                PlaybackManager.ScrubberViewModel?.RefreshClips();
            }
        }
        #endregion
        #region Source Tooltip

        /// <summary>
        /// Set true by ExecuteToggleSourceTooltip and false by ExecuteCloseSourceTooltip. Every
        /// assignment notifies, even when the value is unchanged.
        /// </summary>
        public bool ToggleSourceTooltip
        {
            get
            {
                return _toggleSourceTooltip;
            }

            private set
            {
                _toggleSourceTooltip = value;
                NotifyPropertyChanged(nameof(ToggleSourceTooltip));
            }
        }

        public void ExecuteToggleSourceTooltip()
        {
            ToggleSourceTooltip = true;
        }

        public void ExecuteCloseSourceTooltip()
        {
            ToggleSourceTooltip = false;
        }
        #endregion
        #region Stats Overlay
        /// <summary>
        /// Flips the overlay flag; calling twice restores the original state.
        /// </summary>
        public void ToggleStatsViewVisibility()
        {
            ShowVideoStatsOverlay = !ShowVideoStatsOverlay;
        }
        #endregion

        /// <summary>
        /// True only for immersive devices. A null DataSource or DeviceInfo gives false.
        /// </summary>
        public bool IsMousePtzAlwaysOn => DataSource?.DeviceInfo?.IsImmersive is true;

        public Guid Id => CellInfo.Id;

        /// <summary>
        /// Either Alt key counts. The keyboard state is read at the moment of the call.
        /// </summary>
        bool IsImmersiveCellDragModifierPressed =>
            Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);

        /// <summary>
        /// A scrubber drag in progress blocks cell dragging outright. For an immersive cell that
        /// the base allows to drag, the drag starts only while Alt is held; without Alt the result
        /// is false.
        /// </summary>
        public override bool CanStartDrag(FrameworkElement source)
        {
            var basePermission = base.CanStartDrag(source) &&
                !CellVcrControlsViewModel.JumpToTimePopupIsOpen;

            if (PlaybackManager?.ScrubberViewModel?.IsDragging == true)
            {
                return false;
            }
            // Don't allow drag for immersives, unless modifier is held; mouse drag is used for camera control instead.
            return IsMousePtzAlwaysOn ? basePermission && IsImmersiveCellDragModifierPressed : basePermission;
        }

        #region Ptz

        IPtzController ICanPtz.PtzController => CellPtzHelper.PtzController;

        public bool IsPrimaryControllerActive => CellPtzHelper.IsPrimaryControllerActive;

        /// <summary>
        /// PTZ is reported unavailable while pixel search is enabled.
        /// </summary>
        bool ICanPtz.IsPtzAvailable => !PixelSearchViewModel.IsEnabled;

        /// <summary>
        /// Turning PTZ on through the interface goes through Enter.
        /// </summary>
        void ICanPtz.TurnPtzOn() => Enter();

        #endregion
        public bool IsFullViewEnabled
        {
            get
            {
                return _isFullViewEnabled;
            }

            set
            {
                // Change notification is raised whenever full view turns on or off.
                if (_isFullViewEnabled != value)
                {
                    _isFullViewEnabled = value;
                    NotifyPropertyChanged(nameof(IsFullViewEnabled));
                }
            }
        }

        #region IHaveTucsonController

        /// <summary>
        /// Reports -1 when there is no Tucson controller.
        /// </summary>
        int IHaveElement.ID => TucsonController?.Id ?? -1;

        #endregion

        #region IViewModelDataSource

        /// <summary>
        /// Identifies whether or not this instance is currently being cleaned up
        /// </summary>
        public bool IsCleaningUp { get; private set; }

        /// <summary>
        /// Chooses the disabled tooltip text when presets are not available.
        /// </summary>
        protected override string GetTooltipForTrigerPressetButton()
        {
            if (!IsPresetAvailable)
            {
                return PhoenixStrings.CellCallUpTriggerPresetDisabledToolTip;
            }

            return PhoenixStrings.CellCallUpTriggerPresetToolTip;
        }

        #endregion

        #region IShutdownCoordinator
        /// <summary>
        /// The shutdown members all delegate to PluginViewModel. Name is empty when no plugin is
        /// loaded.
        /// </summary>
        public string Name => PluginViewModel.Plugin?.Name ?? string.Empty;

        public Func<bool, Task> PrimaryAction => PluginViewModel.ShutdownPlugin;

        public PhxShutdownStatus ShutdownStatus
        {
            get { return PluginViewModel.ShutdownStatus; }
            set { PluginViewModel.ShutdownStatus = value; }
        }
        public bool HasPlugin
        {
            get { return PluginViewModel.HasPlugin; }
        }
        public Action<bool> SecondaryAction => PluginViewModel.ForceShutdown;
        #endregion

        #region IHaveVideo
        public bool HasVideo
        {
            get { return _hasVideo; }
            set
            {
                Set(ref _hasVideo, value);
            }
        }
        #endregion

        public ICommand CloseCommand { get; }
        /// <summary>
        /// Null when there is no DataSource; GetStreamingState treats this as not streaming.
        /// </summary>
        public String DataSourceID => DataSource?.ID;

        public MousePtzManager MousePtzManager => _mousePtzManager;

        #region Interface Implementation
        /// <summary>
        /// Asks the plugin view model for its state and stores it in the cell info.
        /// </summary>
        public async Task GetPluginState()
        {
            _cellInfo.PluginState = await PluginViewModel.GetPluginState();
        }

        public void ToggleFullScreen()
        {
            TogglePluginFullscreen();
        }

        /// <summary>
        /// Only queues the maximize command on the Dispatcher, so the method returns before the
        /// cell is maximized.
        /// </summary>
        protected void TogglePluginFullscreen()
        {
            Dispatcher.InvokeAsync(() => MaximizeCellCommand.Execute(null));
        }

        public void ResetState()
        {
            PluginViewModel.ResetState();
        }

        /// <summary>
        /// Escape stops joystick or keyboard input only in optical PTZ mode. Digital PTZ and other
        /// states are unaffected.
        /// </summary>
        public void EscKeyPressed()
        {
            if (Status == CameraPtzStatus.PTZ)
            {
                WantsJoystickOrKeyboardInput = false;
            }
        }

        /// <summary>
        /// HasPlugin is re-notified first so that bindings see the plugin's current presence before
        /// shutdown subscribers are told.
        /// </summary>
        public void RaiseReadyForShutdown()
        {
            NotifyPropertyChanged(nameof(HasPlugin));
            this.ReadyForShutdown?.Invoke(this, new ShutdownObjectEventArgs(this));
        }

        /// <summary>
        /// With no plugin, the stored state becomes an empty string instead of the result of a
        /// plugin call.
        /// </summary>
        public async Task SaveState()
        {
            _cellInfo.PluginState = await (PluginViewModel.Plugin?.GetState() ?? Task.FromResult(""));
        }
        #endregion

        /// <summary>
        /// Empty by default; derived cells override it to act on close.
        /// </summary>
        protected virtual void ExecuteCloseCommand()
        { }

        /// <summary>
        /// An error is set only when video never showed and no error is set yet, so an error
        /// already set is kept. IsCancelled is set and loading is finished with false in every
        /// case, so anything awaiting the load stops waiting.
        /// </summary>
        protected override void OnCellLoadFailure()
        {
            if (!_videoShowing.Task.IsCompleted)
            {
                if (StreamErrorMessage == NoErrorStreamMessage.Instance)
                {
                    StreamErrorMessage = new AdHocStreamErrorMessage(Dranetia.Phoenix.DataTypes.Streaming.StreamError.NoCell);
                }
            }

            IsCancelled = true;
            // TrySetResult leaves an already completed load unchanged instead of throwing.
            _loadingSource.TrySetResult(false);
        }

        #region IHavePixelSearch
        /// <summary>
        /// Reacts only when pixel search is turned on. An active digital or optical PTZ mode is
        /// shut down without awaiting it. The final call passes false, but with pixel search
        /// enabled the scrubber still ends up pinned expanded.
        /// </summary>
        void PixelSearchViewModel_IsEnabledChanged(object sender, Common.Events.EventArgs<bool> e)
        {
            if (!e.Parameter)
            {
                return;
            }

            // If there's any joystick/PTZ input, disable it now that pixel search has been enabled
            if (Status == CameraPtzStatus.DigitalPTZ)
            {
                DeactivateDigitalPtz().RunAsync();
            }
            else if (Status == CameraPtzStatus.PTZ)
            {
                DeactivatePtz().RunAsync();
            }
            SetPlaybackScrubberStayExpanded(false);
        }
        #endregion

        /// <summary>
        /// Mouse-wheel commands are disabled while pixel search is on.
        /// </summary>
        private bool CanExecuteCellMouseWheelCommand(MouseWheelEventArgs arg)
        {
            return !this.PixelSearchViewModel.IsEnabled;
        }

        /// <summary>
        /// The report runs through _streamStateDelayer. When the previously reported source differs
        /// from the current id, the old one is reported as not streaming. Then a current id, if
        /// present, is reported with its streaming state and remembered. With no current id, the
        /// last remembered source stays as it was. Stream cleanup is requested at once, outside the
        /// delayer.
        /// </summary>
        void StreamingStateChanged(bool scheduleStreamCleanup = false)
        {
            _streamStateDelayer.Execute(delegate
            {
                var newDataSourceId = DataSourceID;
                if (_lastOnScreenDataSource?.DataSourceID.IsDifferent(newDataSourceId) == true) //if new query stream request contains different dataSourceId
                {
                    _workspaceManager.OnScreenDataSourceManager.StreamingStateChanged(_lastOnScreenDataSource, this,
                        false); //set isStreaming = false for old dataSourceId
                }

                if (newDataSourceId.HasValue()) //if current dataSourceId HasValue
                {
                    OnScreenDataSource newOnScreenDataSource = new OnScreenDataSource(newDataSourceId);
                    _workspaceManager.OnScreenDataSourceManager.StreamingStateChanged(newOnScreenDataSource, this,
                        GetStreamingState()); //set isStreaming for dataSourceId
                    _lastOnScreenDataSource = newOnScreenDataSource;
                }
            });
            if (scheduleStreamCleanup)
            {
                _workspaceManager.OnScreenDataSourceManager.ScheduleStreamCleanup();
            }
        }

        /// <summary>
        /// Streaming requires all four conditions: loaded, a data source id, no stream error and a
        /// Tucson controller. Any stream error message makes it false.
        /// </summary>
        public bool GetStreamingState()
        {
            return this.IsLoaded && DataSourceID.HasValue() && StreamErrorMessage == NoErrorStreamMessage.Instance && TucsonController != null;
        }

        /// <summary>
        /// Answers the query only when streaming, so idle cells stay silent and cleaned-up cells
        /// ignore it. DataSource is non-null here because a streaming state requires a data source
        /// id.
        /// </summary>
        private void QueryStreamsMessageReceived(QueryStreamsMessage msg)
        {
            if (this.IsCleanedUp)
                return;

            bool isStreaming = GetStreamingState();
            if (isStreaming)
            {
                _workspaceManager.OnScreenDataSourceManager.StreamingStateChanged(new OnScreenDataSource(DataSource.ID), this, isStreaming);
            }
        }

        /// <summary>
        /// After the base class handles the load change, the streaming state is reported again,
        /// since IsLoaded is one of its conditions.
        /// </summary>
        protected override void IsLoadedChanged()
        {
            base.IsLoadedChanged();

            StreamingStateChanged();
        }

        /// <summary>
        /// The digital PTZ button shows only when it is requested and the immersive layout allows
        /// it. Linked PTZ availability is recomputed after every change.
        /// </summary>
        private void SetIsDigitalPtzButtonVisible(bool isVisible)
        {
            IsDigitalPtzButtonVisible = isVisible && !DoesImmersiveCellLayoutPreventDigitalPtz();
            LinkedPtzHelper.SetIsLinkedPtzAvailable();
        }

        public bool IsInLinkedPtzMode => LinkedPtzHelper.IsLinkedPtzEnabled;

        public VideoAspectRatioMode VideoAspectRatio { get; private set; }


        #region Linked Training/Calibration
        public void CenterLinkedPtzCameras(Point point) => LinkedPtzHelper.CenterOnPoint(point);
        #endregion

        #region IHaveRelays
        /// <summary>
        /// Never returns null. A missing data source, device or relay output set each produce an
        /// empty list.
        /// </summary>
        public async Task<IList<ISerRelayOutput>> GetRelays()
        {
            var device = _dataSource == null ? null : await _dataSource.GetDevice();
            var relayOutputs = device == null ? null : await device.GetSerRelayOutputsAsync();
            return relayOutputs?.Relays ?? new List<ISerRelayOutput>();
        }

        #endregion

        /// <summary>
        /// Skips a layout that is already set, except FocusRegionOfInterest, which is always sent
        /// again. The local ImmersiveCellLayout is not updated here, and controller exceptions are
        /// logged as warnings and swallowed.
        /// </summary>
        private async Task ExecuteSetImmersiveCellLayoutCommand(CellLayout cellLayout)
        {
            if (_immersiveCellLayout == cellLayout && _immersiveCellLayout != CellLayout.FocusRegionOfInterest)
            {
                Log.Debug($"Cell Layout already set to {cellLayout}");
                return;
            }

            Log.Debug($"Setting Cell Layout to {cellLayout}...");
            try
            {
                await CellPtzHelper.PtzController.SetImmersiveCellLayout(cellLayout);
            }
            catch (Exception e)
            {
                Log.WarnException("Exception while setting the cell layout", e);
            }
        }

        /// <summary>
        /// Updates ImmersiveCellLayout only when the controller returns a value. A null result
        /// leaves the current layout in place, and exceptions are logged and swallowed.
        /// </summary>
        private async Task ExecuteGetImmersiveCellLayoutCommand()
        {
            Log.Debug("Getting Cell Layout...");
            try
            {
                var cellLayout = await CellPtzHelper.PtzController.GetImmersiveCellLayout();
                if (cellLayout.HasValue)
                {
                    ImmersiveCellLayout = cellLayout.Value;
                    Log.Debug($"Got Cell Layout {ImmersiveCellLayout}");
                }
            }
            catch (Exception e)
            {
                Log.WarnException("Exception while getting the cell layout", e);
            }
        }
    }
}
