/*
 * Keeps a group of playback items (at most MAX_STREAMS, 9) playing in step under one manager that
 * stays in control. Joining an item takes control away from that item's own manager, attaches a
 * gap monitor, stores the sync state in its cell info, raises SyncPlaybackGroupChanged, and
 * restarts the whole group in the current mode. Leaving reverses these steps, and when the last
 * member leaves, StopSyncPlayback ends sync mode. Speed changes are refused when the group is
 * larger than the limit for the target speed. Per-speed limits for 16x to 128x come from
 * properties or fall back to application settings. A snapshot of the sync state can be backed up
 * to the cells and restored later.
 */
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tab.SyncPlayback.Notification;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class SyncPlaybackManager : PlaybackManagerBase, ISyncPlaybackManager
    {

        private readonly ISchedulerFactory _schedulerFactory;

        /// <summary>
        /// The hard cap on group size. It is also the stream limit for any speed that has no entry
        /// of its own in GetMaxStreamsForSpeed.
        /// </summary>
        public static readonly int MAX_STREAMS = 9;

        /// <summary>
        /// One gap monitor per member. TryAdd ignores a key that is already present, so adding the
        /// same item twice keeps its first monitor.
        /// </summary>
        private readonly ConcurrentDictionary<ICanDoPlayback, GapMonitor> _gapMonitors;
        protected readonly IClipManager _clipManager;
        /// <summary>
        /// Created lazily from PlaybackGroup. ReadOnlyCollection wraps the list it is given rather
        /// than copying it, so the cached wrapper reflects later adds and removes on that list.
        /// </summary>
        protected IReadOnlyList<ICanDoPlayback> _syncPlaybackGroup;

        private bool _isSyncModeEnabled;
        private bool _isAutoSyncModeEnabled;
        private bool _isInFullScreen;
        private SyncPlaybackNotificationModel _syncPlaybackNotification;
        private bool _isSyncPlaybackBarHidden;
        private bool _isMultiTabSyncModeEnabled;

        protected readonly MultiTabSyncHelper _multiTabSyncHelper;
        private bool _hasMultiTabSyncPermission = true;

        /// <summary>
        /// The scrubber is configured for group use: the knob tooltip is always shown, the scrubber
        /// stays expanded, and thumbnail tooltips are turned off.
        /// </summary>
        public SyncPlaybackManager(IPlaybackScrubberViewModel scrubberViewModel, IClipManager clipManager, ISchedulerFactory schedulerFactory) : base(scrubberViewModel, schedulerFactory)
        {
            _schedulerFactory = schedulerFactory;
            _gapMonitors = new ConcurrentDictionary<ICanDoPlayback, GapMonitor>();

            ScrubberViewModel.AlwaysShowKnobTooltip = true;
            ScrubberViewModel.StayExpanded = true;
            ScrubberViewModel.IsThumbnailTooltipEnabled = false;
            _clipManager = clipManager;
            _multiTabSyncHelper = new MultiTabSyncHelper(this);
        }

        /// <summary>
        /// The sync manager always reports itself in control. Each member's own manager is set to
        /// not in control when it joins.
        /// </summary>
        public override bool IsInControl => true;

        public override string Key { get; set; }

        public IReadOnlyList<ICanDoPlayback> SyncPlaybackGroup
        {
            get
            {
                if (_syncPlaybackGroup == null)
                {
                    _syncPlaybackGroup = new ReadOnlyCollection<ICanDoPlayback>(PlaybackGroup);
                }

                return _syncPlaybackGroup;
            }
        }

        /// <summary>
        /// The setter is private. Join sets it to true and StopSyncPlayback sets it to false.
        /// IsSyncPlaybackBarEnabled is also raised because it is derived from this value.
        /// </summary>
        public bool IsSyncModeEnabled
        {
            get => _isSyncModeEnabled;

            private set
            {
                if (_isSyncModeEnabled != value)
                {
                    _isSyncModeEnabled = value;
                    RaisePropertyChanged(() => IsSyncModeEnabled);
                    RaisePropertyChanged(() => IsSyncPlaybackBarEnabled);
                }
            }
        }

        public bool IsAutoSyncModeEnabled
        {
            get => _isAutoSyncModeEnabled;
            set
            {
                if (_isAutoSyncModeEnabled != value)
                {

                    _isAutoSyncModeEnabled = value;
                    RaisePropertyChanged(() => IsAutoSyncModeEnabled);
                    RaisePropertyChanged(() => IsSyncPlaybackBarEnabled);
                }
            }
        }

        /// <summary>
        /// Hidden takes precedence. Otherwise, full screen shows the bar even when auto sync is on.
        /// Example: sync on, auto sync on and not hidden gives false when windowed and true in full
        /// screen.
        /// </summary>
        public bool IsSyncPlaybackBarEnabled
        {
            get
            {
                if (IsSyncPlaybackBarHidden)
                {
                    return false;
                }

                if (IsSyncModeEnabled && IsInFullScreen)
                {
                    return true;
                }

                return IsSyncModeEnabled && !IsAutoSyncModeEnabled;
            }

        }

        public bool IsSyncPlaybackBarHidden
        {
            get => _isSyncPlaybackBarHidden;
            set
            {
                if (_isSyncPlaybackBarHidden != value)
                {

                    _isSyncPlaybackBarHidden = value;
                    RaisePropertyChanged(() => IsSyncPlaybackBarEnabled);
                }
            }
        }

        /// <summary>
        /// Unlike the other setters, this one raises its notifications even when the value has not
        /// changed.
        /// </summary>
        public bool IsInFullScreen
        {
            get => _isInFullScreen;
            set
            {
                _isInFullScreen = value;
                RaisePropertyChanged(() => IsInFullScreen);
                RaisePropertyChanged(() => IsSyncPlaybackBarEnabled);
            }
        }

        public bool IsMultiTabSyncModeEnabled
        {
            get => _isMultiTabSyncModeEnabled;
            set
            {
                if (_isMultiTabSyncModeEnabled != value)
                {
                    _isMultiTabSyncModeEnabled = value;
                    NotifyPropertyChanged("IsMultiTabSyncModeEnabled");
                }
            }
        }

        public bool HasMultiTabSyncPermission
        {
            get => _hasMultiTabSyncPermission;
            set
            {
                if (_hasMultiTabSyncPermission != value)
                {
                    _hasMultiTabSyncPermission = value;
                    RaisePropertyChanged(() => HasMultiTabSyncPermission);
                }
            }
        }

        public event SyncPlaybackGroupChangedHandler SyncPlaybackGroupChanged;
        public event EventHandler<Dranetia.Phoenix.Common.Events.EventArgs<ISerPlaybackState>> SyncPlaybackCommandExecuted;

        public async Task JoinSyncPlaybackGroup(ICanDoPlayback syncPlaybackItem)
        {
            if (syncPlaybackItem == null)
            {
                return;
            }

            // This runs before the membership and cap checks, so the item's manager gives up
            // control even if the item is already a member or the group is full.
            syncPlaybackItem.PlaybackManager.IsInControl = false;
            var isMemberAlready = IsMemberOfSyncPlaybackGroup(syncPlaybackItem);
            if (!isMemberAlready)
            {
                // Example: 4 members at speed 32 with MaxStreamsAt32x = 4 gives 5 > 4. If the mode
                // is not Live and the group is under MAX_STREAMS, one speed step is taken:
                // DecrementSpeed for speeds above 1, IncrementSpeed for negative speeds. Speeds
                // from 0 to 1 are left unchanged.
                var proposedSyncItemCount = PlaybackGroup.Count + 1;
                int maxAllowedStreams = GetMaxStreamsForSpeed(Speed);

                if (proposedSyncItemCount > maxAllowedStreams && CurrentVcrMode != VcrMode.Live && SyncPlaybackGroup.Count < MAX_STREAMS)
                {
                    if (Speed < 0)
                    {
                        await IncrementSpeed(false, false, true);
                    }
                    else if (Speed > 1)
                    {
                        await DecrementSpeed(false, false, true);
                    }
                }

                // Captured before the add. With auto sync on it is always false, so an auto-sync
                // first join goes live only if the mode is already Live.
                bool wasEmpty = SyncPlaybackGroup.Count == 0 && !IsAutoSyncModeEnabled;

                // Checked after the speed step. A full group returns without raising events,
                // although IsInControl was already cleared above.
                if (SyncPlaybackGroup.Count >= MAX_STREAMS)
                {
                    return;
                }

                if (syncPlaybackItem.TucsonController != null)
                {
                    syncPlaybackItem.TucsonController.JoinSyncPlaybackGroup();
                }

                // The item's cell info receives the current SyncPlaybackState and the sync flags
                // before the item is added to the group.
                UpdateCellInfoBackup(syncPlaybackItem, true);

                AddGapMonitor(syncPlaybackItem);

                PlaybackGroup.Add(syncPlaybackItem);
                IsSyncModeEnabled = true;

                FireSyncPlaybackGroupChangedEvent();

                // Video cells take the manager's clip Range. SinglePlaybackState is saved only
                // when it is empty, so the cell keeps the state its own manager had before it
                // first joined.
                if (syncPlaybackItem is VideoCellViewModelBase dataSourceItem && dataSourceItem.DataSourceViewModel != null)
                {
                    dataSourceItem.DataSourceViewModel.SetClipRange(Range, false);

                    if (dataSourceItem.CellInfo.SinglePlaybackState == null)
                    {
                        dataSourceItem.CellInfo.SinglePlaybackState = dataSourceItem.PlaybackManager.GetPlaybackState();
                    }
                }

                // The whole group is restarted in the current mode. GetSyncPlayParameter runs
                // after the add, so for a first join it can read the new item's last requested
                // parameter. A cancelled command is logged and not rethrown.
                try
                {
                    if ((wasEmpty && GetSyncPlayParameter().IsLive()) || CurrentVcrMode == VcrMode.Live)
                    {
                        await GoLive(true);
                    }
                    else
                    {
                        if (CurrentVcrMode == VcrMode.Pause)
                        {
                            await Pause(true);
                        }
                        else
                        {
                            await Play(Speed, true);
                        }
                    }
                }
                catch (TaskCanceledException)
                {
                    Log.Debug("JoinSyncPlaybackGroup - Playback command was cancelled.");
                }
            }
        }

        /// <summary>
        /// Batch join: the group changed event and the restart happen once after all adds; the
        /// first add past MAX_STREAMS ends the adds, and the views added so far are announced and
        /// restarted.
        /// </summary>
        public async Task JoinSyncPlaybackGroup(IList<ICanDoPlayback> syncPlaybackItems)
        {
            if (syncPlaybackItems == null)
            {
                return;
            }

            // Unlike the single join, this ignores auto sync mode, and it does not adjust the
            // speed to the stream limits.
            bool wasEmpty = SyncPlaybackGroup.Count == 0;
            foreach (ICanDoPlayback syncPlaybackItem in syncPlaybackItems)
            {
                if (syncPlaybackItem != null)
                {
                    syncPlaybackItem.PlaybackManager.IsInControl = false;
                    var isMemberAlready = IsMemberOfSyncPlaybackGroup(syncPlaybackItem);
                    if (!isMemberAlready)
                    {
                        if (SyncPlaybackGroup.Count >= MAX_STREAMS)
                        {
                            break;
                        }

                        if (syncPlaybackItem.TucsonController != null)
                        {
                            syncPlaybackItem.TucsonController.JoinSyncPlaybackGroup();
                        }

                        UpdateCellInfoBackup(syncPlaybackItem, true);

                        AddGapMonitor(syncPlaybackItem);

                        PlaybackGroup.Add(syncPlaybackItem);
                        IsSyncModeEnabled = true;
                    }
                }
            }

            // The event and the restart run even when no item was added, for example when all
            // items were null or already members.
            FireSyncPlaybackGroupChangedEvent();

            // A group that was not empty and is not Live resumes through Play at the current
            // Speed.
            if (wasEmpty || CurrentVcrMode == VcrMode.Live)
            {
                await GoLive(true);
            }
            else
            {
                await Play(Speed, true);
            }
        }

        public void LeaveSyncPlaybackGroup(ICanDoPlayback syncPlaybackItem, bool clearCellInfoBackup = true, bool backupSyncPlaybackState = true)
        {
            if (syncPlaybackItem == null)
            {
                return;
            }

            // Control is handed back to the item's own manager before anything else.
            if (syncPlaybackItem.PlaybackManager != null)
            {
                syncPlaybackItem.PlaybackManager.IsInControl = true;
            }

            // The snapshot is taken while the leaving item is still a member, so it also receives
            // the state. Clearing its cell info in the next step then removes that state again.
            if (backupSyncPlaybackState)
            {
                BackupSyncPlaybackState(true);
            }

            if (clearCellInfoBackup)
            {
                UpdateCellInfoBackup(syncPlaybackItem, false);
            }

            var isMemberAlready = IsMemberOfSyncPlaybackGroup(syncPlaybackItem);
            if (isMemberAlready)
            {
                if (syncPlaybackItem.TucsonController != null)
                {
                    syncPlaybackItem.TucsonController.LeaveSyncPlaybackGroup();
                }

                RemoveGapMonitor(syncPlaybackItem);

                PlaybackGroup.Remove(syncPlaybackItem);

                // Feedback is reset to None before the group-changed event is raised.
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.None);

                FireSyncPlaybackGroupChangedEvent();

                syncPlaybackItem.RefreshClips();
            }

            // This is also reached when the item was not a member. An already empty group is then
            // stopped again.
            if (PlaybackGroup.Count == 0)
            {
                StopSyncPlayback();
            }
        }

        public bool IsMemberOfSyncPlaybackGroup(ICanDoPlayback syncPlaybackItem)
        {
            if (syncPlaybackItem == null)
            {
                return false;
            }

            return PlaybackGroup.Contains(syncPlaybackItem);
        }

        /// <summary>
        /// Undoes each member's join (gap monitor, controller, cell info, clips, frame stepping),
        /// then clears the group. The event is raised after the clear, so handlers see an empty
        /// group. Finally the sync flags are reset and Speed is set to 0.
        /// </summary>
        public void StopSyncPlayback()
        {
            foreach (ICanDoPlayback syncPlaybackItem in PlaybackGroup)
            {
                RemoveGapMonitor(syncPlaybackItem);

                if (syncPlaybackItem.TucsonController != null)
                {
                    syncPlaybackItem.TucsonController.LeaveSyncPlaybackGroup();
                }

                UpdateCellInfoBackup(syncPlaybackItem, false);
                syncPlaybackItem.RefreshClips();

                syncPlaybackItem.PlaybackManager?.UpdateAllowFrameStepping();
            }

            PlaybackGroup.Clear();
            FireSyncPlaybackGroupChangedEvent();

            IsMultiTabSyncModeEnabled = false;
            IsSyncModeEnabled = false;
            Speed = 0;
        }

        /// <summary>
        /// The scrubber clips are refreshed only when the event has a subscriber.
        /// </summary>
        public void FireSyncPlaybackGroupChangedEvent()
        {
            if (SyncPlaybackGroupChanged != null)
            {
                SyncPlaybackGroupChanged(SyncPlaybackGroup);
                ScrubberViewModel.RefreshClips();
            }
        }

        /// <summary>
        /// The snapshot includes the multi-tab flag through the GetPlaybackState override below.
        /// </summary>
        public override void OnPlaybackCommandExecuting()
        {
            var playbackState = GetPlaybackState();

            SyncPlaybackCommandExecuted?.Invoke(this, new Phoenix.Common.Events.EventArgs<ISerPlaybackState>(playbackState));
        }

        /// <summary>
        /// Example: with 6 members and MaxStreamsAt64x = 4, a next speed of 64 fails the check (6
        /// &gt; 4), and the speed stays unchanged.
        /// </summary>
        public override async Task IncrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false)
        {
            var desiredSpeed = await GetNextForwardSpeed(includeFractionalSpeeds, cycleAllPlaybackSpeeds);
            if (!CanIncrementSpeed(desiredSpeed))
            {
                await Task.FromResult(false);
                return;
            }

            await base.IncrementSpeed(includeFractionalSpeeds, giveUserFeedback, cycleAllPlaybackSpeeds);
        }

        public override async Task DecrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false)
        {
            // Reverse steps use the same group-size check. GetMaxStreamsForSpeed uses the absolute
            // speed, so -64 is limited like 64.
            var desiredSpeed = await GetNextReverseSpeed(includeFractionalSpeeds, cycleAllPlaybackSpeeds);
            if (!CanIncrementSpeed(desiredSpeed))
            {
                await Task.FromResult(false);
                return;
            }

            await base.DecrementSpeed(includeFractionalSpeeds, giveUserFeedback, cycleAllPlaybackSpeeds);
        }

        public ISerPlaybackState SyncPlaybackState { get; set; }

        /// <summary>
        /// A new snapshot is taken when none exists or when override is set. A cell's own state is
        /// filled only if it is empty, unless override is set. The sync flags are set on every
        /// video cell whenever a snapshot is taken.
        /// </summary>
        public void BackupSyncPlaybackState(bool overrideSyncPlaybackState = false)
        {
            if (SyncPlaybackState == null | overrideSyncPlaybackState)
            {
                SyncPlaybackState = GetPlaybackState();

                foreach (VideoCellViewModelBase syncGroup in SyncPlaybackGroup.OfType<VideoCellViewModelBase>())
                {
                    if (syncGroup.CellInfo.SyncPlaybackState == null | overrideSyncPlaybackState)
                    {
                        syncGroup.CellInfo.SyncPlaybackState = SyncPlaybackState;
                    }

                    syncGroup.IsInSyncGroup = true;
                    syncGroup.CellInfo.RejoinSync = true;
                }
            }
        }

        /// <summary>
        /// The stored state is cleared only on success, so a failed restore can be retried with the
        /// same state.
        /// </summary>
        public async Task<bool> RestoreSyncPlaybackStateAsync()
        {
            var result = await RestorePlaybackState(SyncPlaybackState);
            if (result)
            {
                SyncPlaybackState = null;
            }
            else
            {
                Log.Debug("Restoring sync playback state has failed !");
            }
            return result;
        }

        /// <summary>
        /// If no member has a playback controller, the parameter is built from this manager: a live
        /// parameter with LiveBuffer in Live mode, otherwise Speed and Position stamped with the
        /// current time. Otherwise it is the last parameter requested by the first member that has
        /// a controller.
        /// </summary>
        public PlayParameter GetSyncPlayParameter()
        {
            PlayParameter playParameter;
            var syncGroup = PlaybackGroup;

            if (syncGroup.Count == 0
                || PlaybackGroup.All(viewModel => viewModel.TucsonController == null || viewModel.TucsonController.PlaybackController == null))
            {
                if (CurrentVcrMode == VcrMode.Live)
                {
                    playParameter = PlayParameter.CreateLivePlayParameter(Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default.LiveBuffer);
                }
                else
                {
                    playParameter = new PlayParameter(Speed, NodaTime.Instant.FromDateTimeUtc(Position), NodaTime.Instant.FromDateTimeUtc(DateTime.UtcNow));
                }
            }
            else
            {
                playParameter = PlaybackGroup.First(viewModel => viewModel.TucsonController != null && viewModel.TucsonController.PlaybackController != null).TucsonController.PlaybackController.LastRequestedPlayParameter;
            }

            return playParameter;
        }

        public SyncPlaybackNotificationModel SyncPlaybackNotification
        {
            get => _syncPlaybackNotification;
            set
            {
                if (ReferenceEquals(_syncPlaybackNotification, value) == false)
                {
                    _syncPlaybackNotification = value;
                    RaisePropertyChanged(() => SyncPlaybackNotification);
                }
            }
        }

        public void DisplayNotification(string notificationMessage, string notificationTooltip)
        {
            SyncPlaybackNotification = new SyncPlaybackNotificationModel(notificationMessage, notificationTooltip);
        }

        public void HideNotification()
        {
            SyncPlaybackNotification = null;
        }


        /// <summary>
        /// The primary item is the first member with PlaybackPermission, and its controller's time
        /// is used. Without one, the result is this manager's Position.
        /// </summary>
        protected override DateTime GetCurrentPlaybackTime()
        {
            DateTime currentPlaybackTime = Position;

            var primaryPlaybackItem = PlaybackGroup.FirstOrDefault(t => t.PlaybackPermission);

            if (primaryPlaybackItem?.TucsonController != null)
            {
                currentPlaybackTime = primaryPlaybackItem.TucsonController.PlaybackController.GetCurrentPlaybackTime().ToDateTimeUtc();
            }
            else
            {
                if (IsAutoSyncModeEnabled)
                {
                    currentPlaybackTime = Position;
                }
            }

            return currentPlaybackTime;
        }

        public override ISerPlaybackState GetPlaybackState()
        {
            var playbackState = base.GetPlaybackState();
            // This extends the base snapshot so that restores and SyncPlaybackCommandExecuted
            // listeners also receive the multi-tab mode.
            playbackState.IsMultiTabSyncMode = IsMultiTabSyncModeEnabled;
            return playbackState;
        }

        /// <summary>
        /// Only video cells carry cell info. Joining stores the current SyncPlaybackState, which
        /// may be null, and leaving clears it together with the sync flags.
        /// </summary>
        private void UpdateCellInfoBackup(ICanDoPlayback playbackItem, bool isInSync)
        {
            if (playbackItem == null || !(playbackItem is VideoCellViewModelBase))
            {
                return;
            }

            VideoCellViewModelBase dataSourceItem = (VideoCellViewModelBase)playbackItem;

            if (isInSync)
            {
                dataSourceItem.CellInfo.SyncPlaybackState = SyncPlaybackState;

                dataSourceItem.IsInSyncGroup = true;
                dataSourceItem.CellInfo.RejoinSync = true;
            }
            else
            {
                dataSourceItem.CellInfo.SyncPlaybackState = null;

                dataSourceItem.IsInSyncGroup = false;
                dataSourceItem.CellInfo.RejoinSync = false;
            }
        }

        /// <summary>
        /// Compares the current member count, not count plus one, with the limit for the target
        /// speed. Both IncrementSpeed and DecrementSpeed use this check.
        /// </summary>
        private bool CanIncrementSpeed(double desiredSpeed)
        {
            int proposedSyncItemCount = PlaybackGroup.Count;
            int maxAllowedStreams = GetMaxStreamsForSpeed(desiredSpeed);
            return proposedSyncItemCount <= maxAllowedStreams;
        }

        #region Max Streams Management
        /// <summary>
        /// When these overrides are null, the matching application setting is used.
        /// </summary>
        public int? MaxStreamsAt16x { get; set; }

        public int? MaxStreamsAt32x { get; set; }

        public int? MaxStreamsAt64x { get; set; }

        public int? MaxStreamsAt128x { get; set; }

        /// <summary>
        /// Matches the absolute speed exactly. Example: -32 uses MaxStreamsAt32x or the setting.
        /// Speeds such as 8 or 0.5 get MAX_STREAMS.
        /// </summary>
        private int GetMaxStreamsForSpeed(double desiredSpeed)
        {
            var maxStreams = MAX_STREAMS;
            var absSpeed = Math.Abs(desiredSpeed);
            if (absSpeed == 128)
            {
                maxStreams = MaxStreamsAt128x ?? Settings.Default.MaxStreamsAt128x;
            }
            else if (absSpeed == 64)
            {
                maxStreams = MaxStreamsAt64x ?? Settings.Default.MaxStreamsAt64x;
            }
            else if (absSpeed == 32)
            {
                maxStreams = MaxStreamsAt32x ?? Settings.Default.MaxStreamsAt32x;
            }
            else if (absSpeed == 16)
            {
                maxStreams = MaxStreamsAt16x ?? Settings.Default.MaxStreamsAt16x;
            }

            return maxStreams;
        }
        #endregion

        #region Gap Monitor

        private void AddGapMonitor(ICanDoPlayback canDoPlayback)
        {
            // Each monitor is built with this manager, the member, and the shared scheduler
            // factory.
            _gapMonitors.TryAdd(canDoPlayback, new GapMonitor(this, canDoPlayback, _schedulerFactory));
        }

        private void RemoveGapMonitor(ICanDoPlayback canDoPlayback)
        {
            // A monitor is disposed only when it was actually removed, so removing a non-member
            // does nothing.
            if (_gapMonitors.TryRemove(canDoPlayback, out GapMonitor gapMonitor))
            {
                gapMonitor.Dispose();
            }
        }
        #endregion

        #region Multi-Tab Sync

        /// <summary>
        /// The multi-tab helper is disposed first, then each current member's gap monitor. The
        /// group list itself is left as it is.
        /// </summary>
        public override void Dispose()
        {
            _multiTabSyncHelper.Dispose();
            foreach (ICanDoPlayback canDoPlayback in PlaybackGroup)
            {
                RemoveGapMonitor(canDoPlayback);
            }

            base.Dispose();
        }

        #endregion
    }
}
