using System;
using Dranetia.Phoenix.Common.Windows;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.Interfaces;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell.Audio;
using Dranetia.Phoenix.UI.Cell.Audio.Messages;
using Dranetia.Phoenix.UI.Cell.Controls;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom.Messages;
using static System.Environment;
using System.Reactive.Disposables;
using GongSolutions.Wpf.DragDrop;
using NHotkey;
using Humanizer;
using System.Net.Http;
using Newtonsoft.Json;
using System.Reactive.Linq;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Tucson.Controls;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IHaveSize,
        ICanDoPlayback, ICanCleanup, IEditBookmarkView, IReceiveStreamMessages, IHaveElement, ICanShutdown, IActionableItem,
        ICanToggleFullScreen, IHaveEscapeKeyHandler, IHaveRelays
    {
        public bool IsBlockedForRebuffering => (CellInfo.IsInSyncGroup ? _syncPlaybackManager : (IPlaybackManager)_playbackManager)?.IsBlockedForRebuffering ?? false;
        public bool IsDisplayedLocally => TucsonController?.IsDisplayedLocally ?? true;


        public IDisposable StartStickyLoading()
        {
            IsLoading = true;
            _isStickyLoading = true;
            // The returned handle disposes its own ref-count token and then the RefCountDisposable
            // itself, so StopStickyLoading runs only once every handle handed out has been
            // disposed.
            return new CompositeDisposable(_stickyLoadingDisposable.GetDisposable(), _stickyLoadingDisposable);
        }

        private void StopStickyLoading()
        {
            _isStickyLoading = false;
            IsLoading = false;
            // Re-create the ref-counted disposable so a later StartStickyLoading call gets a live
            // instance instead of the one that just fired.
            InitializeStickyLoadingDisposable();

        }

        private void InitializeStickyLoadingDisposable()
        {
            // A fresh RefCountDisposable is needed after each stop because a disposed one cannot
            // hand out further tokens; StopStickyLoading re-arms the next sticky-loading cycle
            // here.
            _stickyLoadingDisposable = new RefCountDisposable(Disposable.Create(StopStickyLoading));
        }

        public CellPtzHelper CellPtzHelper { get; }

        /// <summary>
        /// Handle mouse entering this cell
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteCellMouseEnterCommand(MouseEventArgs obj)
        {
            _mousePtzManager?.OnMouseEnterView(obj).RunAsync();
            // Entering cancels any pending hide from a previous leave, and the idle timer is
            // stopped before it is started so the countdown begins afresh from this entry.
            StopHideHoverControlsOnLeaveTimer();
            StopHideHoverControlsOnQuiescenceTimer();
            StartHideHoverControlsOnQuiescenceTimer();
            StartShowHoverControlsTimer();
            SetMouseCursor();
            AdjustPtzButtonsOnCellMouseEnter();
        }

        internal void StartShowHoverControlsTimer()
        {
            // Do not show hover controls while loading, while they are already visible, or while a
            // show countdown is already running; restarting a running timer would push the show
            // out further.
            if (_showHoverControlsOnEnterTimer == null || IsLoading ||
                IsCellHoverControlsVisible || _showHoverControlsOnEnterTimer.Enabled)
            {
                return;
            }
            _showHoverControlsOnEnterTimer.Start();
        }

        internal void StopShowHoverControlsTimer()
        {
            if (_showHoverControlsOnEnterTimer == null || !_showHoverControlsOnEnterTimer.Enabled)
            {
                return;
            }
            _showHoverControlsOnEnterTimer.Stop();
        }

        internal void StartHideHoverControlsOnLeaveTimer()
        {
            if (_hideHoverControlsOnLeaveTimer == null) return;
            // The timer may already be disposed during cell teardown; starting it then throws
            // ObjectDisposedException, which is swallowed because there is nothing left to hide.
            try
            {
                _hideHoverControlsOnLeaveTimer.Start();
            }
            catch (ObjectDisposedException)
            {
            }
        }

        internal void StopHideHoverControlsOnLeaveTimer()
        {
            if (_hideHoverControlsOnLeaveTimer != null && _hideHoverControlsOnLeaveTimer.Enabled)
            {
                _hideHoverControlsOnLeaveTimer.Stop();
            }
        }

        internal void StartHideHoverControlsOnQuiescenceTimer()
        {
            // While the pointer is over the toolbar overlays the controls must stay up, so the
            // idle countdown is not started.
            if (_hideHoverControlsOnQuiescenceTimer == null || _isToolBarOverlaysHover) return;
            _hideHoverControlsOnQuiescenceTimer.Start();
        }

        internal void StopHideHoverControlsOnQuiescenceTimer()
        {
            if (_hideHoverControlsOnQuiescenceTimer != null && _hideHoverControlsOnQuiescenceTimer.Enabled)
            {
                _hideHoverControlsOnQuiescenceTimer.Stop();
            }
        }

        public void OnCellMouseMove(MouseEventArgs eventArgs)
        {
            _mousePtzManager?.OnMouseMove(eventArgs);
            SetMouseCursor();
            // Stop-then-start restarts the quiescence countdown on every move, so the controls
            // hide only after the mouse has been still for the full interval.
            StartShowHoverControlsTimer();
            StopHideHoverControlsOnQuiescenceTimer();
            StartHideHoverControlsOnQuiescenceTimer();
        }

        #region Mouse

        /// <summary>
        /// Handle mouse leaving this cell
        /// </summary>
        /// <param name="obj"></param>
        private void ExecuteCellMouseLeaveCommand(MouseEventArgs obj)
        {
            _mousePtzManager?.OnMouseLeaveView(obj).RunAsync();
            _mousePtzManager?.TurnOffMousePtz().RunAsync();
            // Stop before start so a leave re-enters from the beginning of the hide interval
            // rather than continuing an earlier countdown.
            StopHideHoverControlsOnLeaveTimer();
            StartHideHoverControlsOnLeaveTimer();
            // Once the mouse is outside, only the leave timer governs hiding; the idle timer and
            // the pending show are cancelled so they cannot reshow or double-hide the controls.
            StopHideHoverControlsOnQuiescenceTimer();
            StopShowHoverControlsTimer();
            AdjustPtzButtonsOnCellMouseLeave();
            CursorHelper.OverrideCursor(Cursors.Arrow);
        }

        /// <summary>
        /// Set the cells mouse cursor 
        /// </summary>
        public void SetMouseCursor()
        {
            // Over the toolbar the PTZ cursor would be misleading, so a plain arrow is forced;
            // elsewhere the PTZ manager picks the cursor.
            if (_isToolBarOverlaysHover)
            {
                CursorHelper.OverrideCursor(Cursors.Arrow);
            }
            else
            {
                _mousePtzManager?.RefreshCursor();
            }
        }

        #endregion Mouse

        #region Stream Messages

        /// <summary>
        /// Method for the cell view to communicate to its corresponding
        /// view model when messages were sent.
        /// 
        /// Do not insert any logic sensitive to duplicate messages in this
        /// function. The causes are too numerous to protect against so play
        /// plausible ignorance.
        /// </summary>
        public void OnOut()
        {
            // The counter is bumped before the cleanup check, so it counts every call, including
            // ones arriving after cleanup.
            _videoOutCounter++;

            if (IsCleanedUp) return;

            VideoStatsViewModel.OnStreamChanged();
            // TrySetResult is used because this can be called repeatedly; only the first result
            // settles the task and later calls are no-ops.
            _videoShowing.TrySetResult(true);
            IsLoading = false;
            // Any earlier error is cleared, then the permission check below may set a permission
            // or media error again for the current VCR mode.
            StreamErrorMessage = NoErrorStreamMessage.Instance;

            var playback = CellPlaybackHelper.GetCurrentPlaybackManager();
            if (playback != null)
            {
                SetVideoPermissionNotification(playback.CurrentVcrMode);
            }

            // Digital PTZ bounds depend on the frame now showing, so they are refreshed once video
            // arrives.
            if (Status == CameraPtzStatus.DigitalPTZ && CellPtzHelper.PtzController is DigitalPtzController digiPtz)
            {
                digiPtz.RefreshBounds();
            }

            CellPtzHelper?.PtzController?.GetPtzStateAsync();

        }

        /// <summary>
        /// Method for the cell view to communicate to its corresponding
        /// view model when messages arrived damaged.
        /// </summary>
        /// <param name="message"></param>
        public void OnDegraded(VideoDegradedMessage message)
        {
            VideoStatsViewModel.OnStreamChanged();
            IsLoading = false;
            NotifyPropertyChanged(nameof(IsSelfDowngraded));
            // Degradation levels other than Undecodable and Recovered leave the current error
            // message unchanged.
            switch (message.CurrentVideoQuality)
            {
                case VideoDegradedMessage.VideoQuality.Undecodable:
                    // An undecodable stream settles the showing task as false, unless video
                    // already settled it as true.
                    _videoShowing.TrySetResult(false);
                    StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.StreamUndecodable);
                    break;
                case VideoDegradedMessage.VideoQuality.Recovered:
                    StreamErrorMessage = NoErrorStreamMessage.Instance;
                    break;
            }
        }

        /// <summary>
        /// The stream plays on with a fault (e.g. corrupt frames): the cell shows the warning until
        /// it is cleared.
        /// </summary>
        public void OnWarning(Dranetia.Phoenix.DataTypes.Streaming.StreamError warning)
        {
            _currentWarning = warning;
            StreamErrorMessage = new AdHocStreamErrorMessage(warning, TucsonController?.IsLive() ?? false);
        }

        public void OnWarningCleared()
        {
            if (_currentWarning.HasValue && StreamErrorMessage.StreamError == _currentWarning.Value)
            {
                StreamErrorMessage = NoErrorStreamMessage.Instance;
            }

            _currentWarning = null;
        }

        private Dranetia.Phoenix.DataTypes.Streaming.StreamError? _currentWarning;

        /// <summary>
        /// This cell shows no line counters, so their changes are only logged.
        /// </summary>
        public void OnLineCountersChanged(IList<string> changedCounterIds)
        {
            Log.DebugFormat("Line counters changed: {0}", string.Join(", ", changedCounterIds));
        }

        /// <summary>
        /// Method for the cell view to communicate to its corresponding
        /// view model when messages arrived with error.
        /// </summary>
        /// <param name="message"></param>
        public async Task OnError(BasicStreamErrorMessage message)
        {
            if (IsCleanedUp) return;

            // Permission and unsupported-output errors are set by this cell itself and take
            // precedence; a lower-level stream error must not overwrite them.
            if (StreamErrorMessage.StreamError == StreamError.NoAccessPermission ||
                StreamErrorMessage.StreamError == StreamError.OutNotSupported)
            {
                Log.Warn($"Ignoring underlying cell error because {StreamErrorMessage}");
                return;
            }
            // Either we're loading still or we got a video.
            var wasLoading = IsLoading;

            _videoShowing.TrySetResult(false);
            IsLoading = false;

            // A message with no live flag is treated as live. Playback errors are only interpreted
            // when the user has playback permission; otherwise a permission error is shown
            // instead.
            if (message.IsLive.ValueOr(true)) StreamErrorMessage = InterpretLiveError(message, wasLoading);
            else if (PlaybackPermission) StreamErrorMessage = await InterpretPlaybackError(message);
            else
            {
                PermissionError = true;
                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.NoAccessPermission);
            }

            Log.Warn($"Cell in error state {StreamErrorMessage}.");
            // Recovery is only attempted when a controller exists and the final, interpreted
            // message is recoverable, so a remapped message can change whether a retry happens.
            if (TucsonController != null && StreamErrorMessage.IsRecoverable)
            {
                new Dranetia.Phoenix.UI.Tucson.Core.Recovery.StreamErrorHandler(this, message.Info, _schedulerFactory.GetThreadPoolScheduler())
                    .AttemptRecovery();
            }

        }

        /// <summary>
        /// Handles a rebuffering message from implementing member
        /// <see cref="VideoPlayerView"/>
        /// </summary>
        public void OnRebufferingStarted(Instant time)
        {
            (CellInfo.IsInSyncGroup ? _syncPlaybackManager : (IPlaybackManager)_playbackManager)?.StartBuffering(time);
            // The spinner shows when either initial loading or rebuffering blocks playback.
            TucsonController?.ShowHideSpinner(IsLoading || IsBlockedForRebuffering);
        }

        /// <summary>
        /// Handles a percent change in buffer from implementing member 
        /// <see cref="VideoPlayerView"/>
        /// </summary>
        public void OnBufferingPercentChange(int percentBuffered)
        {
            NotifyPropertyChanged(nameof(BufferingPercent));
            (CellInfo.IsInSyncGroup ? _syncPlaybackManager : (IPlaybackManager)_playbackManager)?.BufferingUpdate(this, percentBuffered);
            TucsonController?.ShowHideSpinner(IsLoading || IsBlockedForRebuffering);
        }

        /// <summary>
        /// Handle end of rebuffering event.
        /// </summary>
        public void OnBlockedForRebufferingChanged()
        {
            NotifyPropertyChanged(nameof(IsBlockedForRebuffering));
        }

        /// <summary>
        /// Given a basic error message, deduce a more specific cell message when applicable for live media.
        /// </summary>
        /// <param name="msg">The basic stream error message.</param>
        /// <param name="wasLoading">True if the cell was in a loading state when the error arrived.</param>
        private IStreamErrorMessage InterpretLiveError(BasicStreamErrorMessage msg, bool wasLoading)
        {
            // Multicast streams do not necessarily represent all the physical layers.
            // The blacksheep case is with a HR3+ NVR that is configured for a single
            // Mplayer stream and a single Rtsp substream w/o Multicast. The corresponding
            // multicast stream is unable to play, but the non multicast streams work fine.
            var looksLikeMulticastFoulUp = wasLoading && msg.StreamError == StreamError.Unreachable
                && msg is RtspErrorMessage rtsp && rtsp.Reason == RtspErrorMessage.Reasons.Rtsp404;


            var dataInterface = _cellDataSourceHelper.PrimaryDataInterface;
            // With no primary data interface there is nothing to play, so the error is reported as
            // an unsupported codec, flagged as live.
            if (dataInterface == null) return new AdHocStreamErrorMessage(StreamError.UnsupportedCodec, true);

            var usingMulticast = dataInterface.IsMulticast;
            var hasNonMulticast = DataSource.DataInterfaces.Any(p => p.Protocol == StreamProtocol.Mplayer && !p.IsMulticast);
            // Switching the message needs all three: the 404 pattern, the active interface being
            // multicast, and a non-multicast Mplayer interface existing to fall back to.
            if (looksLikeMulticastFoulUp && usingMulticast && hasNonMulticast)
            {
                // Ideally there would be a definitive means to decide that multicast is to blame.
                // Nonetheless, the likelihood that the camera is saying 404 for non-multicast is low.
                var msg_ = new BasicStreamErrorMessage(msg.Info, StreamError.MulticastUnicastMisconfiguration);
                Log.Warn($"Live error connecting to multicast stream for {msg.StreamId}. Prompt user to configure for unicast.");
                return msg_;
            }
            // These errors are really not what we want
            else if (msg.StreamError == StreamError.MissingClip || msg.StreamError == StreamError.Archiver)
            {
                var msg2 = new BasicStreamErrorMessage(msg.Info, StreamError.UnsupportedCodec);
                Log.Warn($"Received a {msg} for live. This shouldn't happen.");
                return msg2;
            }
            // When the source is offline that state is reported in place of whatever stream error
            // arrived.
            return DataSource.IsOnline ? msg : new BasicStreamErrorMessage(msg.Info, StreamError.Offline);
        }

        /// <summary>
        /// Given a basic error message, deduce a more specific cell message when applicable for playback media.
        /// </summary>
        /// <param name="msg">The basic stream error message.</param>
        private async Task<IStreamErrorMessage> InterpretPlaybackError(BasicStreamErrorMessage msg)
        {
            if (msg.StreamError == StreamError.Archiver)
            {
                // An archiver error near the live edge is treated as running off the end of
                // recorded video rather than a gap.
                if (TucsonController?.PlaybackController.LastRequestedPlayParameter.IsCloseToLive(_clock) == true)
                {
                    return await HandleTailOfStream();
                }

                IPlaybackManager playbackManager = CellInfo.IsInSyncGroup ? _syncPlaybackManager : (IPlaybackManager)_playbackManager;
                if (playbackManager != null)
                {
                    // The actual position reported when getting these errors is about an hour in the future
                    var currTime = playbackManager.Position;

                    // Seeks to a non-recorded time may return a relatively wide range, so find overlap within a quick slice of time for now
                    var fiveSecAfter = currTime.AddSeconds(5);
                    var clips = await _clipManager.GetClipsAsync(DataSource, currTime, fiveSecAfter, MediaType.Video, DataSourceViewModel.UseEdgeDataStorage);

                    foreach (IClipModel c in clips)
                    {
                        // Only a video clip that covers the current time, with the start inclusive
                        // and the end exclusive, counts; e.g. a clip from 10:00:00 to 10:00:05
                        // covers 10:00:04.9 but not 10:00:05.
                        if (c.SerClip.MediaType.Contains("video") && c.StartTime <= currTime && c.EndTime > currTime)
                        {
                            Log.Debug($"Found overlapping video clip {c.StartTime.ToLocalTime()}-{c.EndTime.ToLocalTime()}, with time {currTime.ToLocalTime()}");
                            // Recorded video exists at this point, so the archiver error is
                            // dropped and no error is shown.
                            return NoErrorStreamMessage.Instance;
                        }
                    }
                }
                return new AdHocStreamErrorMessage(StreamError.MissingClip);
            }
            else if (msg is DetailedStreamErrorMessage detailed)
            {
                // A request timestamp equal to the Unix epoch means no time was recorded, so the
                // clip check is skipped.
                if (detailed.RequestTimestamp != UNIX_EPOCH)
                {
                    var currTime = detailed.RequestTimestamp.ToDateTimeUtc();
                    // A one-millisecond window asks only for clips that contain the exact
                    // requested instant, of any media type.
                    var clips = await _clipManager.GetClipsAsync(DataSource, currTime, currTime.AddMilliseconds(1), null, DataSourceViewModel.UseEdgeDataStorage);
                    // When only downloaded clips are wanted, only clips with a source storage that
                    // is set and differs from their storage count.
                    var hasClipsMatchingRequestTimeStamp = clips != null && clips.Any(c =>
                    !DataSourceViewModel.DownloadedClipsOnly ||
                    (!string.IsNullOrEmpty(c.SerClip.SourceDataStorageID) && !string.Equals(c.SerClip.DataStorageID, c.SerClip.SourceDataStorageID)));

                    // Missing clips are only concluded while connected; when disconnected the clip
                    // query cannot be relied on and the original message is kept.
                    if (_connectionManager.IsConnected && !hasClipsMatchingRequestTimeStamp)
                    {
                        Log.Warn($"No recorded video available for {msg.StreamId} at {currTime}.");
                        return new AdHocStreamErrorMessage(StreamError.MissingClip);
                    }
                }
            }

            return msg;
        }


        /// <summary>
        /// Determines if a particular message is intended for this media being represented by this cell.
        /// </summary>
        /// <param name="videoId">Media id the sender of the message wants to distribute the content to.</param>
        /// <returns>True if the media referenced in the message is the one this cell is representing, and allowed to play it.</returns>
        public bool IsValidMessageRecipient(int videoId) => TucsonController.IsValidForVideoId(videoId);

        public void SetVideoPermissionNotification(Dranetia.Phoenix.Common.Constants.VcrMode vcrMode)
        {
            // Determine if there is an unsupported media
            if (!DataSource.IsStreamable())
            {
                IsLoading = false;
                PermissionError = true;
                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.UnsupportedMedia);
            }
            // Determine if there is a VCR mode permissions error
            else if (DataSource != null && !DataSource.Recorded && vcrMode != VcrMode.Live)
            {
                IsLoading = false;
                PermissionError = true;
                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.NoAccessPermission, false);
            }
            // Determine if there is a Live permissions error
            else if (DataSource != null && !DataSource.Live && vcrMode == VcrMode.Live)
            {
                IsLoading = false;
                PermissionError = true;
                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.NoAccessPermission, true);
            }
            // Determine if edge storage cannot serve this request
            else if (DataSource != null && SelectedDataStorageSource == StorageSource.EDGE
                && (vcrMode == VcrMode.Live || DataInterface == null))
            {
                IsLoading = false;
                PermissionError = true;
                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.OutNotSupported);
            }
            else if (PermissionError)
            {
                PermissionError = false;
                StreamErrorMessage = NoErrorStreamMessage.Instance;
            }
        }

        /// <summary>
        /// Detects a end of stream condition and chooses a cell error message.
        /// </summary>
        /// <returns>The cell stream error message appropriate to show given end of stream.</returns>
        private async Task<IStreamErrorMessage> HandleTailOfStream()
        {
            var playManager = GetCurrentPlaybackManager();
            // A sync group cannot be moved to live on behalf of one cell; outside live it reports
            // a missing clip. A single playback manager is sent live instead.
            if (playManager is ISyncPlaybackManager)
            {
                if (playManager.CurrentVcrMode != VcrMode.Live)
                {
                    return new AdHocStreamErrorMessage(StreamError.MissingClip);
                }
            }
            else await playManager.GoLive();

            return NoErrorStreamMessage.Instance;
        }

        public ISerPlaybackState CollaborativePlaybackState
        {
            get => CellInfo.CollaborativePlaybackState;
            set
            {
                CellInfo.CollaborativePlaybackState = value;
                NotifyPropertyChanged(nameof(CollaborativePlaybackState));
            }
        }

        public bool IsInSyncGroup
        {
            get => CellInfo.IsInSyncGroup;
            set
            {
                CellInfo.IsInSyncGroup = value;
                NotifyPropertyChanged(nameof(IsInSyncGroup));
            }
        }

        public void BackupSinglePlaybackState()
        {
            if (CellInfo == null)
            {
                Log.Warn("Could not back up playback state. CellInfo is null.");
                return;
            }

            // Only the first backup is kept; an existing saved state is not overwritten, and
            // nothing is saved once sync playback has taken over.
            if (CellInfo.SinglePlaybackState == null
                && !CellPlaybackHelper.HasSyncPlaybackTriggered()
                && PlaybackManager != null)
            {
                CellInfo.SinglePlaybackState = PlaybackManager.GetPlaybackState();
            }
        }

        public async Task RestoreSinglePlaybackState()
        {
            if (CellInfo == null)
            {
                Log.Warn("Could not restore plaback state. CellInfo is null.");
                return;
            }

            if (_disconnecting || CellInfo.SinglePlaybackState == null ||
                CellPlaybackHelper.HasSyncPlaybackTriggered() || PlaybackManager == null)
                return;


            // The saved state is discarded only after a successful restore, so a failed restore
            // can be retried.
            if (await PlaybackManager.RestorePlaybackState(CellInfo.SinglePlaybackState))
            {
                CellInfo.SinglePlaybackState = null;
                // After a restore back into live, the cell stops claiming joystick and keyboard
                // input and leaves playback input mode.
                if (IsPlaybackMode() == false)
                {
                    WantsJoystickOrKeyboardInput = false;
                    if (LastInputMode == CellInputMode.PlaybackInputMode)
                    {
                        LeaveMode(CellInputMode.PlaybackInputMode);
                    }
                }
            }
            else
            {
                Log.Debug("Restoring single playback state has failed !");
            }
        }

        public override async Task RestoreSyncPlaybackState()
        {
            if (SyncPlaybackManager == null)
            {
                return;
            }

            // The group is copied because joining and leaving below change the live collection
            // while it is being walked.
            List<ICanDoPlayback> copySyncPlaybackGroup = SyncPlaybackManager.SyncPlaybackGroup.ToList();

            foreach (ICanDoPlayback syncPlaybackItem in copySyncPlaybackGroup)
            {
                VideoCellViewModelBase synCellItem = syncPlaybackItem as VideoCellViewModelBase;
                if (synCellItem != null && synCellItem.CellInfo == CellInfo)
                {
                    try
                    {
                        if (CellPlaybackHelper.HasSyncPlaybackTriggered() == false)
                        {
                            // At the stream limit the old entry must leave before this cell can
                            // join; below it, joining first keeps the group from dropping to an
                            // empty or smaller set in between.
                            if (SyncPlaybackManager.SyncPlaybackGroup.Count == Dranetia.Phoenix.UI.Playback.Managers.SyncPlaybackManager.MAX_STREAMS)
                            {
                                SyncPlaybackManager.LeaveSyncPlaybackGroup(syncPlaybackItem, false, false);
                                await SyncPlaybackManager.JoinSyncPlaybackGroup(this);
                            }
                            else
                            {
                                await SyncPlaybackManager.JoinSyncPlaybackGroup(this);
                                SyncPlaybackManager.LeaveSyncPlaybackGroup(syncPlaybackItem, false, false);
                            }
                        }

                        // Only the first entry with the same CellInfo is swapped for this
                        // instance.
                        break;
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                        break;
                    }
                }
            }

            if (SyncPlaybackManager.IsAutoSyncModeEnabled)
            {
                if (SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(this) == false)
                {
                    // for startup logic, since restore gets both cells here. 
                    // We need to check if the subscription was previously saved off in the session
                    // we are resotring in. Once we check and join if necessary, then we can
                    // set the speed of the joined cell. The previous memory was being overwritten by joining 
                    // after setting the speed.
                    double? tempSpeed = CellInfo.SyncPlaybackState?.Speed;
                    VcrMode? tempVcrMode = CellInfo.SyncPlaybackState?.VcrMode;

                    // Joining resets speed and VCR mode, so the saved values are read first and
                    // applied after the join.
                    await SyncPlaybackManager.JoinSyncPlaybackGroup(this);

                    if (tempSpeed != null && tempVcrMode != null)
                    {
                        SyncPlaybackManager.Speed = (double)tempSpeed;
                        await SyncPlaybackManager.SetCurrentVcrModeAsync((VcrMode)tempVcrMode);
                    }
                }
            }


            if (CellInfo.RejoinSync &&
                SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(this) == false)
            {
                await SyncPlaybackManager.JoinSyncPlaybackGroup(this);
            }

            // Once sync playback is active, the saved sync state is applied, or a backup is taken
            // when none was saved, and the one-off restore flags are cleared.
            if (CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                if (CellInfo.SyncPlaybackState == null)
                {
                    SyncPlaybackManager.BackupSyncPlaybackState();
                }
                else
                {
                    SyncPlaybackManager.SyncPlaybackState = CellInfo.SyncPlaybackState;
                }

                CellInfo.SyncPlaybackState = null;
                CellInfo.RejoinSync = false;
                Messenger.Default.Send(new UpdateSyncPlaybackDataSourceModelMessage(), GetTabMessageToken());
            }
        }
        #endregion Stream Messages

        #region Event Handlers

        protected override void UserPreferencesChangedHandler(UserPreferenceChangedMessage msg)
        {
            if (msg.UserPreferenceName.Equals(UserPreferenceName.ShowSourceNames.ToString()))
            {
                var showSourceNames = (bool)msg.UserPreferenceValue;

                // Overlay and refresh changes run only when the value actually differs from the
                // current one.
                if (ShowCameraNameAndDateStamp != showSourceNames)
                {
                    ShowCameraNameAndDateStamp = (bool)msg.UserPreferenceValue;
                    SetOverlayVisibility(ShowCameraNameAndDateStamp);
                    UseHigherRefreshRateForTime(OVERLAY_REFRESH_RATE_DELAY, RefreshRate.OneSec);
                }
            }
            else if (msg.UserPreferenceName.Equals(UserPreferenceName.ShowTopOverlayBar.ToString()))
            {
                SetOverlayVisibility(ShowCameraNameAndDateStamp);
            }
            else if (msg.UserPreferenceName.Equals(UserPreferenceName.UseLiveLabelForTimestamp.ToString()))
            {
                //in the event we can't find an element because we aren't loaded, show default label.
                TucsonController?.EnableDisableLiveTimestamp(!UserPreferences.UseLiveLabelForTimestamp);

                Element?.Overlay.OnUpdateRequested(this);
            }
            else if (msg.UserPreferenceName.Equals(UserPreferenceName.VideoAspectRatioOption.ToString()))
            {
                // The aspect-ratio change is debounced and the reload is dispatched, because rapid
                // preference changes would otherwise reload the cell repeatedly.
                _aspectRatioDelayer.Execute(() => Dispatcher.Dispatch(() => ReloadCellContentAsync()));
            }
            else if (msg.UserPreferenceName.Equals(UserPreferenceName.ShowImmersivePositionIndicator.ToString()))
            {
                var showImmersivePosIndicator = (bool)msg.UserPreferenceValue;
                SetImmersivePositionIndicator(showImmersivePosIndicator);
            }

            base.UserPreferencesChangedHandler(msg);
        }

        protected override void HandleAutoPlayAudioPreferenceChange(AutoPlayAudioOptions autoPlayAudioOption)
        {
            // Only the NoneMuted option acts here; other options send no message.
            if (autoPlayAudioOption == AutoPlayAudioOptions.NoneMuted)
            {
                Messenger.Default.Send(new MuteAllMessage(CellInfo.Id));
            }
        }
        #endregion
    }
}
