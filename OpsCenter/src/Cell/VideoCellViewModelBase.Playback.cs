/*
 * Connects a video cell to app-wide messages, its playback managers, its PTZ and digital PTZ
 * buttons, its timeline zoom and its width-based toolbar layout. Messenger handlers first filter
 * on selection, PTZ mode or a matching data source, then update notifications, dialogs or the
 * connection. Playback manager events hand an async task back through the event args; that task
 * can deactivate PTZ, enter or leave playback input mode, reset the buttons and raise the refresh
 * rate. A date range change pushes the clip range into DataSourceViewModel, and ZoomToFit reads
 * that range when the width changes. The hover and Alt-key handlers share _isCellMouseHover,
 * _isCellMouseEnterLocked and _isPtzVisible to swap the two PTZ buttons and later restore them.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Alerts;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Cell.Alarms;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Messages;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class VideoCellViewModelBase : CellViewModelBase,
        ICanPtz, ICanMousePtz, IHaveTucsonController,
        IHaveSize, ICanDoPlayback, IEditBookmarkView,
        IReceiveStreamMessages, ICanShutdown, IActionableItem,
        ICanToggleFullScreen, IHaveEscapeKeyHandler,
        IHaveRelays
    {

        #region Messenger

        /// <summary>
        /// Each handler runs for every message of its type sent on the default messenger, not only
        /// for this cell's, which is why most handlers below check selection or data source
        /// identity first.
        /// </summary>
        private void RegisterForMessages()
        {
            Messenger.Default.Register<SelectedTabChangedMessage>(this, SelectedTabChangedMessageReceived);
            Messenger.Default.Register<TabWindowLoaded>(this, TabWindowLoadedMessageReceived);
            Messenger.Default.Register<AlarmStatusMessage>(this, AlarmStatusMessageReceived);
            Messenger.Default.Register<DisplayCellNotificationMessage>(this, DisplayCellNotificationMessageReceived);
            Messenger.Default.Register<RemoveCellNotificationMessage>(this, RemoveCellNotificationMessageReceived);
            Messenger.Default.Register<PtzErrorMessage>(this, PtzErrorMessageReceived);
            Messenger.Default.Register<PtzOkMessage>(this, PtzOkMessageReceived);
            Messenger.Default.Register<PresetFoundStatusMessage>(this, PresetFoundStatusMessageReceived);
            Messenger.Default.Register<DeviceDecomissionedRemovedMessage>(this, DeviceDecomissionedRemovedMessageReceived);
        }

        /// <summary>
        /// A loaded tab window is handled like a tab change; null is passed because that handler
        /// never reads its argument.
        /// </summary>
        private void TabWindowLoadedMessageReceived(TabWindowLoaded obj)
        {
            SelectedTabChangedMessageReceived(null);
        }

        /// <summary>
        /// Raises change notifications only, so bindings re-read TucsonController and
        /// SyncPlaybackManager after the tab changes.
        /// </summary>
        private void SelectedTabChangedMessageReceived(SelectedTabChangedMessage obj)
        {
            NotifyPropertyChanged(nameof(TucsonController));
            NotifyPropertyChanged(nameof(SyncPlaybackManager));
        }

        private void PtzErrorMessageReceived(PtzErrorMessage msg)
        {
            // Only the selected cell in PTZ mode whose data source ID matches responds, and
            // setting Handled keeps other cells that check the flag from reporting the same error.
            if (!msg.Handled && IsSelected && IsInPtzMode && DataSource.ID.Equals(msg.DataSourceId))
            {
                // Wrapping the status values in a SerenityException routes the error through
                // ExceptionCellNotificationConverter, which resets PTZ state and picks the
                // notification text from the code.
                var e = new SerenityException(msg.StatusCode, msg.Code, msg.Message);
                ExceptionCellNotificationConverter(e);
                msg.Handled = true;
            }
        }

        private void PtzOkMessageReceived(PtzOkMessage msg)
        {
            // Unlike the error handler, this does not compare data source IDs, so any selected
            // cell in PTZ mode takes the first unhandled OK message.
            if (!msg.Handled && IsSelected && IsInPtzMode)
            {
                // Clearing is queued on the dispatcher rather than done on the messenger's calling
                // thread.
                Dispatcher.InvokeAsync(() => Notifications.Clear());
                msg.Handled = true;
            }
        }

        private void PresetFoundStatusMessageReceived(PresetFoundStatusMessage msg)
        {
            // A found preset closes the call-up dialog; a miss shows a warning in it, and nothing
            // happens if no dialog is open.
            if (msg.PresetFound)
            {
                HideCellCallUpDialog();
            }
            else
            {
                CellCallUpDialog?.ShowWarningMessage(PhoenixStrings.NoMatchingPresetError);
            }
        }

        private void DeviceDecomissionedRemovedMessageReceived(DeviceDecomissionedRemovedMessage msg)
        {
            // The null-conditional lets a cell with no data source ignore the message instead of
            // throwing.
            if (msg.DeviceId == DataSource?.DeviceId)
            {
                DisconnectCommand.Execute(null);
            }
        }

        #endregion

        #region Commands
        public RelayCommand<MouseEventArgs> ToolBarOverlaysMouseEnterCommand { get; private set; }
        public RelayCommand<MouseEventArgs> ToolBarOverlaysMouseLeaveCommand { get; private set; }
        public RelayCommand<MouseEventArgs> PtzMouseLeftButtonUpCommand { get; private set; }

        private void AdjustPtzButtonsOnCellMouseEnter()
        {
            _isCellMouseHover = true;
            AdjustPtzButtonsVisibility();
        }

        /// <summary>
        /// If Alt had locked a swapped button state on entry, leaving restores the saved state: the
        /// PTZ button returns to _isPtzVisible and the digital PTZ button to its opposite, then the
        /// lock is released.
        /// </summary>
        private void AdjustPtzButtonsOnCellMouseLeave()
        {
            _isCellMouseHover = false;

            if (_isCellMouseEnterLocked)
            {
                IsPtzButtonVisible = _isPtzVisible;
                SetIsDigitalPtzButtonVisible(!_isPtzVisible);
                _isCellMouseEnterLocked = false;
            }
        }

        /// <summary>
        /// Cloud storage hides both buttons outright. For a PTZ source that is not locked: with PTZ
        /// commands allowed, hovering with Alt held swaps the two buttons and locks, saving the
        /// prior PTZ button state; without Alt, the PTZ button shows unless the status is digital
        /// PTZ. With PTZ commands not allowed, only the digital button shows. A non-PTZ source or a
        /// locked cell leaves the buttons unchanged. Example: PTZ button shown, hover with Alt,
        /// giving lock on, _isPtzVisible true, PTZ hidden and digital shown.
        /// </summary>
        private void AdjustPtzButtonsVisibility()
        {
            if (SelectedDataStorageSource == StorageSource.Cloud)
            {
                IsPtzButtonVisible = false;
                SetIsDigitalPtzButtonVisible(false);
                return;
            }

            if (DataSource != null && DataSource.IsPTZ && !_isCellMouseEnterLocked)
            {
                if (CanExecutePtzCommand())
                {
                    if (_isCellMouseHover && KeysDown.IsAltKeyHeldDown())
                    {
                        _isCellMouseEnterLocked = true;
                        _isPtzVisible = IsPtzButtonVisible;

                        if (IsPtzButtonVisible)
                        {
                            IsPtzButtonVisible = false;
                            SetIsDigitalPtzButtonVisible(true);
                        }
                        else if (IsDigitalPtzButtonVisible)
                        {
                            IsPtzButtonVisible = true;
                            SetIsDigitalPtzButtonVisible(false);
                        }
                    }
                    else if (Status != CameraPtzStatus.DigitalPTZ)
                    {
                        IsPtzButtonVisible = true;
                        SetIsDigitalPtzButtonVisible(false);
                    }
                }
                else
                {
                    _isPtzVisible = false;
                    IsPtzButtonVisible = false;
                    SetIsDigitalPtzButtonVisible(true);
                }
            }
        }

        /// <summary>
        /// Does nothing when the cell is unlocked and Alt is up. If Alt has been released while
        /// locked, the saved button state is restored. If Alt is down, the lock is cleared and
        /// visibility is recomputed, which locks again and swaps from the current buttons while the
        /// mouse is over the cell.
        /// </summary>
        public void ExecuteAltKeyPress()
        {
            if (_isCellMouseEnterLocked || KeysDown.IsAltKeyHeldDown())
            {
                if (!KeysDown.IsAltKeyHeldDown() && _isCellMouseEnterLocked)
                {
                    IsPtzButtonVisible = _isPtzVisible;
                    SetIsDigitalPtzButtonVisible(!_isPtzVisible);
                    _isCellMouseEnterLocked = false;
                }
                else
                {
                    _isCellMouseEnterLocked = false;
                    AdjustPtzButtonsVisibility();
                }
            }
        }

        /// <summary>
        /// Stopping the quiescence timer keeps the hover controls from hiding while the pointer
        /// rests on the toolbar overlays.
        /// </summary>
        private void ExecuteToolBarOverlaysMouseEnterCommand(MouseEventArgs obj)
        {
            _isToolBarOverlaysHover = true;
            _hideHoverControlsOnQuiescenceTimer.Stop();
        }

        private void ExecuteToolBarOverlaysMouseLeaveCommand(MouseEventArgs obj)
        {
            _isToolBarOverlaysHover = false;
            // Starts the hide countdown only when it is not already running.
            if (!_hideHoverControlsOnQuiescenceTimer.Enabled)
            {
                _hideHoverControlsOnQuiescenceTimer.Start();
            }
        }

        private void SetOverlayVisibility(bool isOverlayVisible)
        {
            var updateCamHeader = false;
            // Without user preferences the camera header is not updated; otherwise it is updated
            // while hover controls show, or when source names and the top overlay bar are both
            // enabled.
            if (UserPreferences != null)
            {
                updateCamHeader = IsCellHoverControlsVisible
                    || (UserPreferences.ShowSourceNames && UserPreferences.ShowTopOverlayBar);
            }

            TucsonController?.SetOverlayVisibility(isOverlayVisible, updateCamHeader);
        }

        private void SetImmersivePositionIndicator(bool show)
        {
            try
            {
                // The task is handed to RunAsync and not awaited here, so the catch covers only
                // what is thrown before that call returns.
                CellPtzHelper.PtzController.SetImmersivePositionIndicator(show)
                    .RunAsync();
            }
            catch (Exception e)
            {
                Log.WarnException("Exception while setting the immersive position indicator", e);
            }
        }
        #endregion

        #region Properties
        public IDataSourceViewModel DataSourceViewModel
        {
            get
            {
                return _dataSourceViewModel;
            }
            private set
            {
                // A same-instance assignment is a no-op. On change, the old model is cleaned up
                // first; a cleanup failure is logged and swallowed so the new model is still
                // installed.
                if(_dataSourceViewModel != value)
                {
                    try
                    {
                        _dataSourceViewModel?.Cleanup();
                    }
                    catch (Exception e)
                    {
                        Log.Error("Could not cleanup", e);
                    }

                    _dataSourceViewModel = value;
                    NotifyPropertyChanged(nameof(DataSourceViewModel));
                    // PlaybackPermission is re-announced alongside the model so bindings on it
                    // refresh when the model is swapped.
                    NotifyPropertyChanged(nameof(PlaybackPermission));

                    // Storage is refreshed without awaiting, so the setter returns before that
                    // work completes.
                    UpdateDataSourceStorage(true).RunAsync();

                }
            }
        }

        /// <summary>
        /// Builds a model for the current DataSource that reuses the cell's bookmark and clip
        /// managers and dispatcher. If a playback manager exists, its range is copied in, so the
        /// new timeline starts on the same clip range.
        /// </summary>
        private DataSourceViewModel GetDataSourceViewModel()
        {
            var dsModel = new DataSourceViewModel(DataSource, _bookmarkManager, _clipManager, Dispatcher);
            var playbackManager = GetCurrentPlaybackManager();
            if (playbackManager != null)
            {
                dsModel.SetClipRange(playbackManager.Range, true);
            }

            return dsModel;
        }

        public void RegisterForPlaybackManagerEvents()
        {
            // After cleanup no new subscriptions are made, so a torn-down cell does not get events
            // again.
            if (IsCleanedUp)
            {
                return;
            }

            if (PlaybackManager != null)
            {
                // Each handler is removed before it is added, so calling this repeatedly never
                // leaves one handler attached twice.
                PlaybackManager.DateTimeRangeChangedEvent -= PlaybackManager_DateRangeChanged;
                PlaybackManager.DateTimeRangeChangedEvent += PlaybackManager_DateRangeChanged;

                PlaybackManager.VcrModeChangedEvent -= PlaybackManager_VcrModeChanged;
                PlaybackManager.VcrModeChangedEvent += PlaybackManager_VcrModeChanged;

                PlaybackManager.PlaybackCommandFeedbackChanged -= PlaybackManager_PlaybackCommandFeedbackChanged;
                PlaybackManager.PlaybackCommandFeedbackChanged += PlaybackManager_PlaybackCommandFeedbackChanged;
            }

            if (_syncPlaybackManager != null)
            {
                SyncPlaybackManager.VcrModeChangedEvent -= SyncPlaybackManager_VcrModeChanged;
                SyncPlaybackManager.VcrModeChangedEvent += SyncPlaybackManager_VcrModeChanged;

                SyncPlaybackManager.PlaybackCommandFeedbackChanged -= SyncPlaybackManager_PlaybackCommandFeedbackChanged;
                SyncPlaybackManager.PlaybackCommandFeedbackChanged += SyncPlaybackManager_PlaybackCommandFeedbackChanged;

                SyncPlaybackManager.SyncPlaybackGroupChanged -= SyncPlaybackManager_SyncPlaybackGroupChanged;
                SyncPlaybackManager.SyncPlaybackGroupChanged += SyncPlaybackManager_SyncPlaybackGroupChanged;
            }
        }

        /// <summary>
        /// Removes both the single and the sync playback subscriptions; each half is skipped when
        /// its manager is absent.
        /// </summary>
        private void UnregisterForAllPlaybackManagerEvents()
        {
            UnregisterForPlaybackManagerEvents();
            UnregisterForSyncPlaybackManagerEvents();
        }

        private void UnregisterForPlaybackManagerEvents()
        {
            if (PlaybackManager != null)
            {
                PlaybackManager.DateTimeRangeChangedEvent -= PlaybackManager_DateRangeChanged;
                PlaybackManager.VcrModeChangedEvent -= PlaybackManager_VcrModeChanged;
                PlaybackManager.PlaybackCommandFeedbackChanged -= PlaybackManager_PlaybackCommandFeedbackChanged;
            }
        }

        private void UnregisterForSyncPlaybackManagerEvents()
        {
            if (_syncPlaybackManager != null)
            {
                SyncPlaybackManager.VcrModeChangedEvent -= SyncPlaybackManager_VcrModeChanged;
                SyncPlaybackManager.PlaybackCommandFeedbackChanged -= SyncPlaybackManager_PlaybackCommandFeedbackChanged;
                SyncPlaybackManager.SyncPlaybackGroupChanged -= SyncPlaybackManager_SyncPlaybackGroupChanged;
            }
        }

        private void SyncPlaybackManager_VcrModeChanged(VcrModeEventArgs args)
        {
            // Storing the task in the args lets the code that raises the event await the async
            // handling instead of dropping it.
            args.TaskToAwait = HandleSyncPlaybackVcrModeChangedAsync(args);
        }

        private async Task HandleSyncPlaybackVcrModeChangedAsync(VcrModeEventArgs args)
        {
            // PTZ is turned off when sync playback takes over a cell in PTZ status.
            if (CellPlaybackHelper.IsSyncPlaybackActive() && Status == CameraPtzStatus.PTZ)
            {
                await DeactivatePtz();
            }

            if (IsSelected)
            {
                // A selected cell wants joystick or keyboard input exactly while sync playback is
                // active.
                WantsJoystickOrKeyboardInput = CellPlaybackHelper.IsSyncPlaybackActive();

            }

            // Playback input mode is switched only when sync playback was triggered for this cell;
            // otherwise the mode stays as it is.
            if (CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                if(args.VcrMode != VcrMode.Live)
                {
                    EnterMode(CellInputMode.PlaybackInputMode);
                }
                else
                {
                    LeaveMode(CellInputMode.PlaybackInputMode);
                }
            }

            AdjustPtzButtonsVisibility();
            UpdateRefreshRate();

            NotifyPropertyChanged(nameof(IsLive));
            // Every sync VCR change also raises the overlay refresh rate for
            // OVERLAY_REFRESH_RATE_DELAY; the single-playback handler below does not.
            UseHigherRefreshRateForTime(OVERLAY_REFRESH_RATE_DELAY, RefreshRate.High);
        }

        private void PlaybackManager_VcrModeChanged(VcrModeEventArgs args)
        {
            args.TaskToAwait = HandleVcrModeChangedAsync(args);
        }

        private async Task HandleVcrModeChangedAsync(VcrModeEventArgs args)
        {
            // Unlike the sync handler, the mode switch here happens on every VCR change, not just
            // after a trigger.
            if (CellPlaybackHelper.IsSinglePlaybackActive() && Status == CameraPtzStatus.PTZ)
            {
                await DeactivatePtz();
            }

            if(args.VcrMode != VcrMode.Live)
            {
                EnterMode(CellInputMode.PlaybackInputMode);
                WantsJoystickOrKeyboardInput = true;
            }
            else
            {
                LeaveMode(CellInputMode.PlaybackInputMode);
                // Returning to live releases joystick input only when the cell is not still in PTZ
                // mode, which also needs that input.
                if(!IsInPtzMode)
                {
                    WantsJoystickOrKeyboardInput = false;
                }
            }

            AdjustPtzButtonsVisibility();
            UpdateRefreshRate();

            NotifyPropertyChanged(nameof(IsLive));
        }

        private void PlaybackManager_PlaybackCommandFeedbackChanged(PlaybackCommandFeedback playbackCommandFeedback)
        {
            // Single playback feedback is always shown.
            CurrentFeedback = playbackCommandFeedback;
        }

        private void SyncPlaybackManager_PlaybackCommandFeedbackChanged(PlaybackCommandFeedback playbackCommandFeedback)
        {
            // Sync feedback applies only while this cell's controller is part of the sync playback
            // group.
            if(TucsonController != null && TucsonController.IsPartOfSyncPlaybackGroup)
            {
                CurrentFeedback = playbackCommandFeedback;
            }
        }

        private void SyncPlaybackManager_SyncPlaybackGroupChanged(IReadOnlyList<ICanDoPlayback> syncPlaybackGroup)
        {
            // Group membership changes whether the VCR controls show and what IsLive reports.
            NotifyPropertyChanged(nameof(IsCellVcrControlsVisible));
            NotifyPropertyChanged(nameof(IsLive));
        }

        public override void InitializePlaybackManagerTimers()
        {
            // Timers are initialized only on the managers that exist.
            if (PlaybackManager != null)
            {
                PlaybackManager.InitializeTimers();
            }

            if (_syncPlaybackManager != null)
            {
                SyncPlaybackManager.InitializeTimers();
            }
        }
        private void PlaybackManager_DateRangeChanged(DateTimeRange range)
        {
            // Range changes that arrive before a data source model exists are dropped.
            if (DataSourceViewModel == null)
            {
                return;
            }

            DataSourceViewModel.SetClipRange(range, true);
        }

        public double Zoom
        {
            get { return _zoom; }
            set
            {
                Set(ref _zoom, value, false, "Zoom");
            }
        }
        private void ExecuteSizeChangedCommand(SizeChangedEventArgs args)
        {
            if (args.WidthChanged)
            {
                // Zoom is recomputed only when the width moves by more than 3 pixels, e.g. 800 to
                // 802 keeps the zoom; bottom layout is rechecked on every width change.
                if (Math.Abs(args.NewSize.Width - args.PreviousSize.Width) > 3d)
                {
                    AdjustTimelineZoom(args.NewSize.Width);
                }

                AdjustBottomControlsLocation(args.NewSize.Width);
            }
        }

        public void AdjustTimelineZoom(double timelineWidth)
        {
            Zoom = ZoomToFit(timelineWidth);
        }

        /// <summary>
        /// Returns pixels per hour of the clip range, clamped to 1..10000, and 50 when there is no
        /// model or the range is empty or reversed. Example: 1200 px over 24 hours gives 50; 600 px
        /// over 30 minutes gives 1200; 100 px over 168 hours gives about 0.6, raised to 1.
        /// </summary>
        internal double ZoomToFit(double timelineWidth)
        {
            var zoom = 50d;
            if(DataSourceViewModel == null)
            {
                return zoom;
            }

            var timeRangeStart = DataSourceViewModel.ClipRange.Start;
            var timeRangeEnd = DataSourceViewModel.ClipRange.End;


            if (timeRangeStart < timeRangeEnd)
            {
                var start = timeRangeStart;
                var end = timeRangeEnd;
                var timeDifference = end - start;
                // Fractional hours are kept, so a 90-minute range counts as 1.5 hours and a range
                // under one hour gives a value below 1.
                var totalHoursBetweenStartAndEndDate = timeDifference.TotalHours;

                zoom = timelineWidth / totalHoursBetweenStartAndEndDate;
                zoom = Math.Max(zoom, 1d);
                zoom = Math.Min(zoom, 10000d);
            }

            return zoom;
        }

        public bool BottomControlsWrapped
        {
            get
            {
                return _bottomControlsWrapped;
            }

            set
            {
                Set(ref _bottomControlsWrapped, value, false, "BottomControlsWrapped");
            }
        }

        public bool TopControlsWrapped
        {
            get
            {
                return _topControlsWrapped;
            }
            set
            {
                Set(ref _topControlsWrapped, value, false, "TopControlsWrapped");
            }
        }

        public VcrMode CurrentVcrMode
        {
            get
            {
                if (PlaybackManager != null)
                {
                    return PlaybackManager.CurrentVcrMode;
                }

                // Without a playback manager the mode reads as Unavailable rather than Live.
                return VcrMode.Unavailable;
            }
        }
        
        public override bool IsCellHoverControlsVisible
        {
            get
            {
                return base.IsCellHoverControlsVisible;
            }

            set
            {
                // The base setter runs first, so the notifications and the VCR visibility they
                // trigger see the new value.
                base.IsCellHoverControlsVisible = value;
                NotifyPropertyChanged(nameof(IsCellHoverControlsVisible)); 
                NotifyPropertyChanged(nameof(IsCellVcrControlsVisible));

                // PTZ zoom updates run only while the hover controls are shown, and full view is
                // enabled or disabled with them.
                CellPtzHelper.PtzController.Zoom.ZoomUpdatesEnabled = IsCellHoverControlsVisible;
                IsFullViewEnabled = value;

            }
        }

        /// <summary>
        /// The Vcr controls are visible while the cell is hovered, unless a sync playback focus event was triggered,
        /// and always while single playback is active
        /// </summary>
        public bool IsCellVcrControlsVisible
        {
            get
            {
                return (IsCellHoverControlsVisible && !CellPlaybackHelper.HasSyncPlaybackTriggered()) || CellPlaybackHelper.IsSinglePlaybackActive();
            }
        }

        /// <summary>
        /// Playback permission regardless of IsLive value
        /// </summary>
        public bool PlaybackPermission
        {
            get
            {
                // Read straight from the playback helper on every get; it has no backing field.
                return CellPlaybackHelper.HasPlaybackPermission();
            }
        }

        private void AdjustBottomControlsLocation(double parentCellViewWidth)
        {
            // The bottom controls wrap at 460 px or less, a wider limit than the top's 400 px, so
            // at 430 px only the bottom row wraps.
            if (parentCellViewWidth <= 460d)
            {
                BottomControlsWrapped = true;
            }
            else
            {
                BottomControlsWrapped = false;
            }
        }

        private void AdjustTopControlsLocation(double parentCellViewWidth)
        {
            if (parentCellViewWidth <= 400d)
            {
                TopControlsWrapped = true;
            }
            else
            {
                TopControlsWrapped = false;
            }
        }

        protected override void AdjustForCellViewSizeChanged(double parentCellViewWidth)
        {
            // Top and bottom wrap flags are set before the base class handles the new width.
            AdjustTopControlsLocation(parentCellViewWidth);
            AdjustBottomControlsLocation(parentCellViewWidth);
            base.AdjustForCellViewSizeChanged(parentCellViewWidth);
        }

        public IPlaybackManager GetCurrentPlaybackManager()
        {
            return CellPlaybackHelper.GetCurrentPlaybackManager();
        }

        public bool IsPlaybackMode()
        {
            // Requires both that the helper reports playback and that the cell's last input mode
            // was playback; IsPlaybackSet below checks only the helper.
            return CellPlaybackHelper.IsPlaybackMode() && LastInputMode == CellInputMode.PlaybackInputMode;
        }

        public bool IsPlaybackSet()
        {
            return CellPlaybackHelper.IsPlaybackMode();
        }

        #endregion

        private void AlarmStatusMessageReceived(AlarmStatusMessage msg)
        {
            // Alarm updates for other data sources, or arriving while the cell has none, are
            // ignored.
            if (DataSource == null || !string.Equals(msg.DataSourceID, DataSource.ID))
            {
                return;
            }

            // The rebuild runs through _alarmStatusMessageReceivedDelayer instead of immediately
            // inside the message handler.
            _alarmStatusMessageReceivedDelayer.Execute(() =>
            {
                // Alarms are matched to the previous list by key so each alarm keeps its expanded
                // state across updates; a null incoming list leaves Alarms null.
                var previousLookup = Alarms?.ToDictionary(a => a.Key);
                Alarms = msg.Alarms?.Select(a =>
                {
                    var model = new CellAlarmModel(a);
                    CellAlarmModel prev = null;
                    if (previousLookup?.TryGetValue(a.GetKey(), out prev) == true)
                    {
                        model.IsExpanded = prev.IsExpanded;
                    }

                    return model;
                }).ToList();

                var old = PreviousAlarms?.Count ?? 0;
                var current = Alarms?.Count ?? 0;
                // True unless both counts are zero: 0 to 0 gives no boost, while 2 to 2 still
                // raises the refresh rate.
                if (current != old || current != 0 || old != 0)
                {
                    UseHigherRefreshRateForTime(OVERLAY_REFRESH_RATE_DELAY, RefreshRate.High);
                }
            });
        }

        public bool PlaybackScrubberIsExpanded
        {
            get
            {
                return _playbackScrubberIsExpanded;
            }
            set
            {
                Set(ref _playbackScrubberIsExpanded, value, false, "PlaybackScrubberIsExpanded");
            }
        }

        public override void ExceptionCellNotificationConverter(Exception ex)
        {
            // The base conversion runs before this PTZ-specific handling.
            base.ExceptionCellNotificationConverter(ex);

            Log.DebugException(ex);
            if (ex is SerenityException)
            {
                var exception = ex as SerenityException;
                // Any Serenity error except the two override codes fully resets PTZ: the
                // controller is stopped and replaced with the null controller, the PTZ button
                // shows, input is released, status clears and navigation mode is left.
                if (exception.Code != SerenityCode.NeedOverride && exception.Code != SerenityCode.CannotOverride)
                {
                    CellPtzHelper.Stop();
                    CurrentPtzController.PtzController = NullPtzController.Instance;
                    IsPtzButtonVisible = true;
                    SetIsDigitalPtzButtonVisible(false);
                    WantsJoystickOrKeyboardInput = false;
                    Status = CameraPtzStatus.None;
                    LeaveMode(CellInputMode.NavigationInputMode);
                }

                // ServerError shows a notification only for HTTP 503; other codes not listed here
                // show no notification of their own.
                switch (exception.Code)
                {
                    case SerenityCode.ServerError:
                        if (exception.HttpCode == HttpStatusCode.ServiceUnavailable)
                        {
                            DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzCommandFailed, CellInfo.Id));
                        }
                        break;
                    case SerenityCode.CannotOverride:
                        DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraLocked, CellInfo.Id));
                        break;
                    case SerenityCode.UserOverride:
                        DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraLocked, CellInfo.Id));
                        break;
                    case SerenityCode.Busy:
                        DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraUnavailable, CellInfo.Id));
                        break;
                    case SerenityCode.NeedOverride:
                        DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzNeedOverride, CellInfo.Id));
                        break;
                    case SerenityCode.Unauthorized:
                        DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzUnauthorized, CellInfo.Id));
                        break;
                }
            }
            else
            {
                // Errors that are not Serenity exceptions are logged as warnings, show a generic
                // PTZ-unavailable notice and leave PTZ state untouched.
                Log.Warn(ex.Message);
                DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzUnavailable, CellInfo.Id));
            }
        }

        private void SetAggregatedSiteTooltipText()
        {
            // Only aggregated sources get a tooltip; a missing member gives an empty site name,
            // and non-aggregated sources keep whatever text was already set.
            if (DataSource != null && DataSource.IsAggregated)
            {
                var siteName = DataSource?.Member?.Name ?? string.Empty;
                CameraFromAggregatedSiteTooltipText = string.Format(PhoenixStrings.CameraFromAggregatedSiteTooltip, siteName);
            }
        }
    }
}
