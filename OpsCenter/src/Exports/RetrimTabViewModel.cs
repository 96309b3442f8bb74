/*
 * Runs a read-only investigation tab for one export clip, either paused at the clip to adjust its
 * trim or playing it forward as a preview. Setting RetrimClip rebuilds the timeline so it holds
 * only that clip, points playback at a padded range around it, and loads or disconnects a video
 * cell to match the clip's data source. Setting RetrimMode switches between paused and forward
 * playback. While previewing, the playback manager's range-restricted event keeps playback inside
 * the clip, and Cleanup removes the handler the constructor subscribed.
 */
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Exports
{
    public class RetrimTabViewModel : InvestigationTabViewModel
    {
        #region fields

        private ExportClipModel _retrimClip;
        private ExportRetrimMode _retrimMode;
        private bool _isChangingClips;

        #endregion fields

        #region .ctors

        /// <summary>
        /// Locks the tab against range and cell changes and turns off multi-tab sync on this tab's
        /// own playback manager. The range-restriction subscription made here is removed again in
        /// Cleanup.
        /// </summary>
        public RetrimTabViewModel(ISerTab tab, ExportViewModel exportViewModel, InvestigationTabEnvironment tabEnvironment)
            : base(ViewModel.ViewModelFactory.CreateViewModelContext(tab, null, null), exportViewModel, tabEnvironment)
        {
            UserCanChangeRange = false;
            UserCanChangeCells = false;
            IsReadOnly = true;
            CurrentSyncPlaybackManager.DateTimeRangeRestrictedEvent += CurrentSyncPlaybackManager_DateTimeRangeRestrictedEvent;

            _exportClipHelper.IsRetrimTab = true;

            CurrentSyncPlaybackManager.HasMultiTabSyncPermission = false;
        }

        #endregion .ctors

        #region public methods

        /// <summary>
        /// Removes the handler added in the constructor, so the playback manager no longer holds a
        /// reference to this view model through the event.
        /// </summary>
        public override void Cleanup()
        {
            CurrentSyncPlaybackManager.DateTimeRangeRestrictedEvent -= CurrentSyncPlaybackManager_DateTimeRangeRestrictedEvent;
            base.Cleanup();
        }

        #endregion public methods

        #region protected methods

        protected override void InitSyncPlaybackState(ISerPlaybackState playbackState = null)
        {
            //Don't allow Playback Range change in Retrim
            CurrentSyncPlaybackManager.CanChangeRange = false;
            base.InitSyncPlaybackState(playbackState);
        }

        /// <summary>
        /// The manager is looked up by this tab's id string with the RETRIM type. The as-cast
        /// yields null for any other manager type. The manager gets a back reference to this view
        /// model.
        /// </summary>
        protected override ISyncPlaybackManager CreateSyncPlaybackManagerInstance()
        {
            var identifier = TabViewModelId.ToString();
            var syncPlaybackManager = PlaybackManagerFactory.Get(identifier, PlaybackManagerType.RETRIM) as RetrimSyncPlaybackManager;
            syncPlaybackManager.ViewModel = this;
            return syncPlaybackManager;
        }

        #endregion protected methods

        #region public properties

        /// <summary>
        /// The timeline and playback updates in RetrimClipChanged run before the change
        /// notification. Assigning the same clip again does nothing.
        /// </summary>
        public ExportClipModel RetrimClip
        {
            get
            {
                return _retrimClip;
            }
            set
            {
                if (_retrimClip != value)
                {
                    _retrimClip = value;
                    RetrimClipChanged();
                    NotifyPropertyChanged("RetrimClip");
                }
            }
        }

        /// <summary>
        /// Assigning the same mode again does nothing. A new mode reapplies the playback state
        /// before the notification is raised.
        /// </summary>
        public ExportRetrimMode RetrimMode
        {
            get
            {
                return _retrimMode;
            }
            set
            {
                if (_retrimMode != value)
                {
                    _retrimMode = value;
                    RetrimModeChanged();
                    NotifyPropertyChanged("RetrimMode");
                }
            }
        }

        /// <summary>
        /// While true, the range-restriction handler ignores events. RetrimClipChanged sets it back
        /// to false when it finishes.
        /// </summary>
        public bool IsChangingClips
        {
            get
            {
                return _isChangingClips;
            }
            set
            {
                Set(ref _isChangingClips, value);
            }
        }

        #endregion public properties

        #region private methods

        /// <summary>
        /// Reads the current playback state, edits it for the new mode, then stores it on the
        /// manager and restores it. In RETRIM mode with a clip, playback pauses at speed 0 at the
        /// clip's SavedStart inside its padded range and the clip is selected. With no clip only
        /// the flags change. Any other mode plays forward at speed 1 within the existing range.
        /// </summary>
        private void RetrimModeChanged()
        {
            ISerPlaybackState playbackState = CurrentSyncPlaybackManager.GetPlaybackState();
            if (RetrimMode == ExportRetrimMode.RETRIM)
            {
                UserIsRetrimmingExportClip = true;
                UserIsPreviewingExportClip = false;
                if (RetrimClip != null)
                {
                    UserIsRetrimmingExportClip = true;
                    UserIsPreviewingExportClip = false;
                    SelectedTimelineClip = RetrimClip;
                    playbackState.VcrMode = VcrMode.VCR_MODE_PAUSE;
                    playbackState.Speed = 0.0d;
                    var range = GetBufferedRange(RetrimClip);
                    playbackState.StartRange = range.Start;
                    playbackState.Timestamp = RetrimClip.SavedStart;
                    playbackState.EndRange = range.End;
                    playbackState.PlaybackScopeInMinutes = range.Duration.TotalMinutes;
                }
            }
            else
            {
                UserIsRetrimmingExportClip = false;
                UserIsPreviewingExportClip = true;
                playbackState.VcrMode = VcrMode.VCR_MODE_FORWARD;
                playbackState.Speed = 1;
                CurrentSyncPlaybackManager.CanChangeRange = false;
            }
            CurrentSyncPlaybackManager.SyncPlaybackState = playbackState;
            CurrentSyncPlaybackManager.RestorePlaybackState(playbackState);
        }

        /// <summary>
        /// Clears the timeline selection and list, then shows only the new clip, unselected. For a
        /// non-null clip, the playback state is moved to the clip's padded range. After that, a
        /// video cell is pointed at the clip's source, and IsChangingClips is cleared on every path
        /// that reaches the end.
        /// </summary>
        private void RetrimClipChanged()
        {
            SelectedTimelineClip = null;
            AllTimelineClips.Clear();
            if (RetrimClip != null)
            {
                AllTimelineClips.Add(RetrimClip);
                RetrimClip.IsSelectedInTimeline = false;
            }

            if (RetrimClip != null)
            {
                var playbackState = CurrentSyncPlaybackManager.GetPlaybackState();
                if (RetrimMode == ExportRetrimMode.RETRIM)
                {
                    SelectedTimelineClip = RetrimClip;
                    var range = GetBufferedRange(RetrimClip);
                    playbackState.StartRange = range.Start;
                    playbackState.EndRange = range.End;
                    playbackState.PlaybackScopeInMinutes = range.Duration.TotalMinutes;
                    // In RETRIM mode the playhead goes to the clip's Start, while the preview
                    // branch below uses SavedStart.
                    playbackState.Timestamp = RetrimClip.Start;
                    playbackState.VcrMode = VcrMode.VCR_MODE_PAUSE;
                    playbackState.Speed = 0.0d;
                }
                else
                {
                    // Pending edits on the clip are cancelled before the range is computed, so the
                    // range reflects the clip's values after cancellation.
                    RetrimClip.CancelEdit();
                    var range = GetBufferedRange(RetrimClip);
                    playbackState.StartRange = range.Start;
                    playbackState.Timestamp = RetrimClip.SavedStart;
                    playbackState.EndRange = range.End;
                    playbackState.PlaybackScopeInMinutes = range.Duration.TotalMinutes;
                    // A paused preview is started forward at speed 1. A preview that is already
                    // playing keeps its current speed and mode.
                    if (playbackState.VcrMode == VcrMode.VCR_MODE_PAUSE)
                    {
                        playbackState.VcrMode = VcrMode.VCR_MODE_FORWARD;
                        playbackState.Speed = 1;
                    }
                    else
                    {
                        Log.Debug(string.Format("Clip added, keeping existing speed {0}", playbackState.Speed));
                    }
                }
                CurrentSyncPlaybackManager.SyncPlaybackState = playbackState;
                CurrentSyncPlaybackManager.RestorePlaybackState(playbackState);
            }

            //After the clip has been removed, select a cell and disconnect it
            var videoCellViewModel = CellViewModels.FirstOrDefault(cell => cell is VideoCellViewModel) as VideoCellViewModel;
            // Compares the first video cell's source ID with the clip's source ID. When both are
            // null (no video cell and no clip), string.Equals returns true and nothing is loaded
            // or disconnected.
            var currentRetrimClipCellID = videoCellViewModel?.DataSource.ID;
            var desiredRetrimClipCellID = RetrimClip?.DataSourceID;

            if (videoCellViewModel != null && RetrimClip != null)
            {
                // The storage source is updated on the video cell even when its data source
                // already matches the clip.
                videoCellViewModel.SelectedDataStorageSource = RetrimClip.DataStorageSource;
            }

            if (!string.Equals(currentRetrimClipCellID, desiredRetrimClipCellID))
            {
                if (RetrimClip != null)
                {
                    // Loads into the first cell of any type, which may differ from the video cell
                    // found above. This happens only when the clip's SerData carries a data
                    // source, and the load is started through RunAsync without being awaited here.
                    var cell = CellViewModels.FirstOrDefault();
                    var dataSource = RetrimClip.SerData?.DataSource?.SerDataSource;
                    if (cell != null && dataSource != null)
                    {
                        cell.LoadDataSource(dataSource, RetrimClip.DataStorageSource).RunAsync();
                    }
                    else
                    {
                        // Without a cell or data source, the tab definition's first cell is
                        // configured as a video cell for the clip instead. When a shared playback
                        // state exists, its timestamp is moved to the clip's Start.
                        var selectedCell = TabDefinition.Tab.Cells[0];
                        selectedCell.ContentType = CellContentType.VIDEO;
                        selectedCell.DataSourceID = RetrimClip.DataSourceID;
                        selectedCell.DataStorageSource = RetrimClip.DataStorageSource;

                        if (CurrentSyncPlaybackManager != null && CurrentSyncPlaybackManager.SyncPlaybackState != null)
                        {
                            var syncPlaybackState = CurrentSyncPlaybackManager.SyncPlaybackState;
                            syncPlaybackState.Timestamp = RetrimClip.Start;
                            selectedCell.SyncPlaybackState = syncPlaybackState;
                        }
                        else
                        {
                            Log.Warn(string.Format($"CurrentSyncPlaybackManager.SyncPlaybackState = {CurrentSyncPlaybackManager?.SyncPlaybackState}"));
                        }
                    }
                }
                else if (videoCellViewModel != null)
                {
                    // With no clip, the existing video cell is disconnected.
                    videoCellViewModel.DisconnectCommand.Execute(null);
                }
            }

            IsChangingClips = false;
        }

        /// <summary>
        /// Acts only while previewing, and only when clips are not being changed and the timeline
        /// is not being scrubbed. If playback tries to go before the clip's start, it pauses and
        /// seeks 500 ms inside the start. If it runs past the end, it moves to the next clip when
        /// the export view model allows it; otherwise it pauses and seeks 500 ms before the end.
        /// Example: for a range 10:00:00–10:01:00 with no next clip, the seek goes to 10:00:59.5.
        /// </summary>
        private void CurrentSyncPlaybackManager_DateTimeRangeRestrictedEvent(DateTimeRange originalRange, DateTimeRange desiredRange)
        {
            if (!UserIsPreviewingExportClip || IsChangingClips || IsTimelineScrubbing)
                return;

            if (desiredRange.Start < originalRange.Start)
            {
                CurrentSyncPlaybackManager.Pause(false);
                // SpecifyKind relabels the value as UTC without converting it.
                CurrentSyncPlaybackManager.Seek(DateTime.SpecifyKind(originalRange.Start.Add(TimeSpan.FromMilliseconds(500)), DateTimeKind.Utc), true);
                return;
            }

            if (desiredRange.End > originalRange.End)
            {
                if (ExportViewModel.NextRetrimClipCommand.CanExecute(RetrimClip))
                {
                    // The next-clip command is executed through the application dispatcher. The
                    // handler then falls through without pausing or seeking.
                    Application.Current.Dispatcher.DispatchIfNeeded(() =>
                    {
                        ExportViewModel.NextRetrimClipCommand.Execute(RetrimClip);
                    });
                }
                else
                {
                    CurrentSyncPlaybackManager.Pause(false);
                    CurrentSyncPlaybackManager.Seek(DateTime.SpecifyKind(originalRange.End.Subtract(TimeSpan.FromMilliseconds(500)), DateTimeKind.Utc), true);
                    return;
                }
            }
        }

        /// <summary>
        /// After the base close completes, closing a cell also cancels the whole retrim window
        /// through the export view model.
        /// </summary>
        public override async Task CloseCell(CellViewModelBase closingViewModel)
        {
            await base.CloseCell(closingViewModel);

            ExportViewModel.CancelRetrimWindowCommand.Execute(null);
        }

        /// <summary>
        /// Takes the union of the saved and current bounds and pads it by four times its length
        /// before and 1.1 times after. Example: bounds 10:00–10:01 (one minute) give
        /// 09:56–10:02:06, a 6.1-minute range that feeds PlaybackScopeInMinutes. A zero-length
        /// union gets no padding.
        /// </summary>
        private static DateTimeRange GetBufferedRange(ExportClipModel clip)
        {
            DateTime minValue = clip.SavedStart < clip.Start ? clip.SavedStart : clip.Start;
            DateTime maxValue = clip.SavedEnd > clip.End ? clip.SavedEnd : clip.End;
            TimeSpan totalDuration = maxValue.Subtract(minValue);
            DateTime start = minValue.AddTicks(totalDuration.Ticks * -4);
            DateTime end = maxValue.AddTicks((long)(totalDuration.Ticks * 1.1));

            Log.Debug($"[{minValue.ToLocalTime()} - {maxValue.ToLocalTime()}], buffer = [{start.ToLocalTime()} - {end.ToLocalTime()}]");

            return new DateTimeRange(start, end);
        }
        #endregion private methods

        #region Drag and Drop
        /// <summary>
        /// Rejects every drag, so nothing can be dropped onto this tab.
        /// </summary>
        public override bool CanDrop(System.Windows.IDataObject dragObject)
        {
            return false;
        }
        #endregion
    }
}
