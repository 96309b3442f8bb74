/*
 * Provides the bindable state and input-mode switching of a video cell view model. Setting
 * `DataSource` fans out to the PTZ button flags, the context menu, the thumbnail, the overlay,
 * pixel search and the navigation manager, then broadcasts an alarm status request. Repaint speed
 * is kept in `RefreshRate`: `UpdateRefreshRate` derives it from VCR mode, PTZ status, the call-up
 * dialog and the stats panel. `UseHigherRefreshRateForTime` raises it briefly and schedules that
 * recomputation on the UI scheduler. `EnterMode` and `LeaveMode` track `LastInputMode` and swap
 * the controller behind `CurrentPtzController`, and the playback toggles call the playback manager
 * before updating mode and hover-control timers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Alerts.Messages;
using Dranetia.Phoenix.UI.Cell.Audio;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Exception = System.Exception;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IHaveSize, ICanDoPlayback, INotifyPropertyChanged, ICanCleanup, ICleanup, IEditBookmarkView, IReceiveStreamMessages, IHaveElement, ICanShutdown, IActionableItem, ICanToggleFullScreen, IHaveEscapeKeyHandler, IHaveRelays
    {
        public bool AutoPtzMode { get; set; }

        public ISerDataInterface DataInterface
        {
            get { return _dataInterface; }
            // Set raises the change notification first, so the playback manager's frame-stepping
            // recheck sees the new interface; with no current manager the recheck is skipped.
            private set
            {
                Set(ref _dataInterface, value);
                GetCurrentPlaybackManager()?.UpdateAllowFrameStepping();
            }
        }

        public PipelineType StreamType
        {
            get
            {
                // The device pipeline type is reported only for PhxStream interfaces with a data
                // source present, so a cell streaming over any other protocol reports Unknown even
                // when a source is set.
                if (_dataInterface != null &&
                    (_dataInterface.Protocol == StreamProtocol.PhxStream) &&
                    DataSource != null)
                {
                    return DataSource.DeviceInfo.PipelineType;
                }

                return PipelineType.Unknown;
            }
        }

        private ISerDataInterface SecondaryDataInterface { get; set; }

        /// <summary>
        /// The flag is stored before delegating, so the forced downgrade is remembered even when
        /// there is no controller yet; in that case an already completed task is returned.
        /// </summary>
        public Task DowngradeVideoQuality()
        {
            _forceDowngradedStream = true;
            return TucsonController?.DowngradeVideoQuality() ?? Task.CompletedTask;
        }

        /// <summary>
        /// Clears the forced-downgrade flag the same way, also when no controller exists.
        /// </summary>
        public Task UpgradeVideoQuality()
        {
            _forceDowngradedStream = false;
            return TucsonController?.UpgradeVideoQuality() ?? Task.CompletedTask;
        }

        /// <summary>
        /// Returns 0 when either the controller or its video detail is missing.
        /// </summary>
        public float GetFrameRate()
        {
            var video = TucsonController?.GetVideoDetail();
            return video?.FrameRate ?? 0;
        }

        /// <summary>
        /// Derived only from IsSelected; this property raises no change notification of its own.
        /// </summary>
        public bool IsMaster
        {
            get { return IsSelected; }
        }

        public IStreamErrorMessage StreamErrorMessage
        {
            get { return _streamErrorMessage; }
            // Notification and the streaming-state update run on every assignment, even of the
            // same value, but only a real change raises the refresh rate to High for one second.
            set
            {
                var changed = _streamErrorMessage != value;
                _streamErrorMessage = value;
                NotifyPropertyChanged("StreamErrorMessage");
                if (changed)
                {
                    UseHigherRefreshRateForTime(TimeSpan.FromSeconds(1), RefreshRate.High);
                }
                StreamingStateChanged();
            }
        }

        public bool PermissionError
        {
            get { return _permissionError; }
            set { Set(ref _permissionError, value); }
        }

        public bool SourceOffline
        {
            get { return _sourceOffline; }
            set { Set(ref _sourceOffline, value); }
        }

        public ISerDataSource DataSource
        {
            get { return _dataSource; }
            // There is no equality guard, so reassigning the same source reruns the whole sequence
            // below, including the messenger broadcast and navigation update.
            private set
            {
                _dataSource = value;

                if (_dataSource != null)
                {
                    // The context menu is initialized only when it is the concrete
                    // CellContextMenuViewModel type; any other ICellContextMenuViewModel is left
                    // untouched.
                    SetPtzButtonVisibilitiesByDataSource(_dataSource);
                    (CellContextMenuViewModel as CellContextMenu.CellContextMenuViewModel)?.Initialize(_dataSource, new CellContextMenuHelper(this));
                    DataSourceThumbnail = new DataSourceThumbnailViewModel(_dataSource);
                    // The data source view model is rebuilt only when none exists or the ID
                    // differs, so reassigning the same source keeps the existing view model and
                    // its state.
                    if (_dataSourceViewModel == null || _dataSourceViewModel.SerDataSource.ID != _dataSource.ID)
                    {
                        DataSourceViewModel = GetDataSourceViewModel();
                    }

                    UpdateOverlayVisibility(true);
                }
                else
                {
                    UpdateOverlayVisibility(false);
                    DataSourceThumbnail = null;
                }

                // This runs for null as well, so pixel search drops the previous source when the
                // cell is cleared.
                PixelSearchViewModel.DataSource = _dataSource;
                NotifyPropertyChanged("DataSource");
                // PlaybackPermission, HasRecordings and IsUsingDefaultDataInterfaces are computed
                // from DataSource, so bindings on them must be told explicitly.
                NotifyPropertyChanged("PlaybackPermission");
                NotifyPropertyChanged("HasRecordings");
                NotifyPropertyChanged("IsUsingDefaultDataInterfaces");
                ActivatePtzCommand.RaiseCanExecuteChanged();

                // The request is broadcast even when the new source is null.
                Messenger.Default.Send(new AlarmStatusRequestMessage(_dataSource));
                _navigationManager.OnCellViewModelChanged(this);
                StreamingStateChanged(true);
            }
        }

        public RefreshRate RefreshRate
        {
            get { return _refreshRate; }
            // Notifies on every assignment, without comparing to the old rate.
            set
            {
                _refreshRate = value;
                NotifyPropertyChanged("RefreshRate");
            }
        }

        /// <summary>
        /// The first matching branch wins, so order matters: a cleaned-up cell gets None even while
        /// fast-forwarding, and a cell stepping forward with the stats panel visible gets High, not
        /// Medium, because the VCR step check comes first.
        /// </summary>
        public void UpdateRefreshRate()
        {
            RefreshRate rate;
            if (IsCleanedUp)
            {
                rate = RefreshRate.None;
            }
            else if (CurrentVcrMode == VcrMode.FastForward || CurrentVcrMode == VcrMode.Rewind || Status == CameraPtzStatus.DigitalPTZ || CellCallUpDialog?.IsShowing == true)
            {
                rate = RefreshRate.Max;
            }
            else if (CurrentVcrMode == VcrMode.StepForward || CurrentVcrMode == VcrMode.StepBackward || CurrentVcrMode == VcrMode.Reverse)
            {
                rate = RefreshRate.High;
            }
            else if (VideoStatsViewModel.IsVisible)
            {
                rate = RefreshRate.Medium;
            }
            else
            {
                rate = RefreshRate.None;
            }

            RefreshRate = rate;
        }

        /// <summary>
        /// When the current rate already compares greater than tempRate, the call changes nothing
        /// and schedules nothing. Otherwise it sets tempRate and, after timeLimit, runs
        /// UpdateRefreshRate, which recomputes from current state instead of restoring the prior
        /// value. For example, an idle cell given Max for one second returns to None afterwards.
        /// </summary>
        private void UseHigherRefreshRateForTime(TimeSpan timeLimit, RefreshRate tempRate)
        {
            if (RefreshRate > tempRate) return;

            RefreshRate = tempRate;
            // Scheduled on the UI scheduler so the recomputation and its change notification run
            // on the UI thread.
            _schedulerFactory.GetUIScheduler().Schedule(timeLimit, UpdateRefreshRate);
        }

        public DataSourceThumbnailViewModel DataSourceThumbnail
        {
            get { return _dataSourceThumbnailViewModel; }
            private set { Set(ref _dataSourceThumbnailViewModel, value); }
        }

        public bool ShowCameraNameAndDateStamp
        {
            get { return _showCameraNameAndDateStamp; }
            set
            {
                _showCameraNameAndDateStamp = value;
                NotifyPropertyChanged("ShowCameraNameAndDateStamp");
            }
        }

        /// <summary>
        /// The element is held only through a weak reference, so this returns null both when none
        /// was set and when the target has been garbage collected.
        /// </summary>
        private IElement GetElement()
        {
            IElement element = null;
            if (_element?.TryGetTarget(out element) == true) return element;
            return null;
        }

        public IElement Element
        {
            get { return GetElement(); }
            // Acts only when the value differs from the live target, so repeated assignment of the
            // same element does not re-notify.
            set
            {
                if (GetElement() != value)
                {
                    if (value != null)
                    {
                        _element = new WeakReference<IElement>(value);
                        if (ElementCreationMonitor != null)
                        {
                            // A monitor that has already recorded a different element is replaced
                            // with a fresh one bound to the memory manager, so the new element can
                            // be reported as created.
                            if (ElementCreationMonitor.IsCreated && ElementCreationMonitor.CreatedItem != value)
                            {
                                ElementCreationMonitor?.Dispose();
                                ElementCreationMonitor = new ElementCreationMonitor(_memoryManager);
                            }

                            if (!ElementCreationMonitor.IsCreated)
                                ElementCreationMonitor.OnCreated(value);
                        }
                        UpdateOverlayVisibility();
                    }
                    else
                    {
                        // Clearing the element always leaves a fresh, unreported monitor, so the
                        // next element assigned is reported through OnCreated.
                        _element = null;
                        ElementCreationMonitor?.Dispose();
                        ElementCreationMonitor = new ElementCreationMonitor(_memoryManager);
                    }
                    NotifyPropertyChanged("Element");
                }
            }
        }

        public bool IsSnapshotSaved
        {
            get { return _isSnapshotSaved; }
            set
            {
                // Only a real change boosts the refresh rate to Max for OVERLAY_REFRESH_RATE_DELAY
                // and notifies.
                if (_isSnapshotSaved != value)
                {
                    _isSnapshotSaved = value;
                    UseHigherRefreshRateForTime(OVERLAY_REFRESH_RATE_DELAY, RefreshRate.Max);
                    NotifyPropertyChanged("IsSnapshotSaved");
                }
            }
        }

        public bool IsPtzButtonVisible
        {
            get { return _isPtzButtonVisible; }
            set
            {
                if (_isPtzButtonVisible != value)
                {
                    // ActivatePtzCommand's can-execute state depends on this flag, so it is
                    // re-evaluated whenever the flag changes.
                    _isPtzButtonVisible = value;
                    NotifyPropertyChanged("IsPtzButtonVisible");
                    ActivatePtzCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool IsDigitalPtzButtonVisible
        {
            get { return _isDigitalPtzButtonVisible; }
            private set { Set(ref _isDigitalPtzButtonVisible, value); }
        }

        /// <summary>
        /// A null source or edge-recording storage hides both PTZ buttons. Otherwise the PTZ button
        /// follows IsPTZ, and the digital button is requested for the opposite case. For example, a
        /// fixed camera on server storage shows the digital button and hides the PTZ button.
        /// </summary>
        private void SetPtzButtonVisibilitiesByDataSource(ISerDataSource dataSource)
        {
            if (dataSource == null || SelectedDataStorageSource == StorageSource.EdgeRecording)
            {
                IsPtzButtonVisible = false;
                SetIsDigitalPtzButtonVisible(false);
                return;
            }

            IsPtzButtonVisible = dataSource.IsPTZ;
            SetIsDigitalPtzButtonVisible(!dataSource.IsPTZ);
        }

        private void PtzController_OnImmersiveCellLayoutChanged(object sender, Ptz.ImmersiveCellLayoutChangedEventArgs e)
        {
            Log.Debug($"Layout changed: {e.Layout}");
            // The layout must be stored before the check below, because
            // DoesImmersiveCellLayoutPreventDigitalPtz reads the backing field.
            ImmersiveCellLayout = e.Layout;
            IsDigitalPtzButtonVisible = !DoesImmersiveCellLayoutPreventDigitalPtz();
            // If digital PTZ is active when the new layout forbids it, deactivation is started
            // without awaiting, so this handler returns before it finishes.
            if (Status == CameraPtzStatus.DigitalPTZ && !IsDigitalPtzButtonVisible)
            {
                DeactivateDigitalPtz().RunAsync();
            }
        }

        private bool DoesImmersiveCellLayoutPreventDigitalPtz()
        {
            // Only the quadruple layout blocks digital PTZ, and only when linked PTZ mode is off.
            return _immersiveCellLayout == CellLayout.Quadruple && !IsInLinkedPtzMode;
        }

        public override bool HasRecordings
        {
            // False when no data source is set.
            get { return DataSource?.HasClips ?? false; }
        }

        public override bool IsPresetAvailable
        {
            // Any controller other than the null PTZ controller counts as having presets.
            get { return !(CellPtzHelper.PtzController is NullPtzController); }
        }

        public CellVcrControlsViewModel CellVcrControlsViewModel
        {
            get { return _cellVcrControlsViewModel; }
            set { Set(ref _cellVcrControlsViewModel, value); }
        }

        public VideoStatsViewModel VideoStatsViewModel { get; }

        public ZoomMapViewModel ZoomMapViewModel
        {
            get { return _zoomMapViewModel; }
            set
            {
                _zoomMapViewModel = value;
                NotifyPropertyChanged("ZoomMapViewModel");
            }
        }

        public AudioViewModel AudioViewModel
        {
            get { return _audioViewModel; }
            set
            {
                _audioViewModel = value;
                NotifyPropertyChanged("AudioViewModel");
            }
        }

        public SnapshotViewModel SnapshotViewModel
        {
            get { return _snapshotViewModel; }
            set { Set(ref _snapshotViewModel, value); }
        }

        public ICellContextMenuViewModel CellContextMenuViewModel
        {
            get { return _cellContextMenuViewModel; }
            set { Set(ref _cellContextMenuViewModel, value); }
        }

        public PlaybackCommandFeedback CurrentFeedback
        {
            get { return _currentFeedback; }
            // Every assignment, even of the same feedback, notifies and raises the refresh rate to
            // Max for two seconds.
            set
            {
                _currentFeedback = value;
                NotifyPropertyChanged(nameof(CurrentFeedback));
                UseHigherRefreshRateForTime(TimeSpan.FromSeconds(2), RefreshRate.Max);
            }
        }

        public bool HasExportPermission
        {
            get { return _hasExportPermission; }
            set { Set(ref _hasExportPermission, value); }
        }

        public List<string> DataStorageSourceOptions { get { return _dataStorageSourceOptions; } }
        public StorageSource SelectedDataStorageSource
        {
            get { return CellInfo.DataStorageSource; }
            // The value lives in CellInfo rather than in a field here, and on change the derived
            // IsEdgeDataStorageSelected is notified as well. This setter does not itself reapply
            // storage settings or PTZ button visibility.
            set
            {
                if (CellInfo.DataStorageSource != value)
                {
                    Log.Debug($"{CellInfo.DataStorageSource} -> {value}");

                    CellInfo.DataStorageSource = value;
                    NotifyPropertyChanged("SelectedDataStorageSource");
                    NotifyPropertyChanged("IsEdgeDataStorageSelected");
                }
            }
        }
        public bool IsEdgeDataStorageSelected
        {
            get { return SelectedDataStorageSource == StorageSource.EdgeRecording; }
        }

        /// <summary>
        /// Returns true if using the default data interfaces for the current data source and current video interface
        /// </summary>
        public bool IsUsingDefaultDataInterfaces
        {
            get { return _cellDataSourceHelper.AvailableDataInterfaces == DataSource?.DataInterfaces; }
        }

        public IPluginViewModel PluginViewModel
        {
            get { return _pluginViewModel; }
            set
            {
                // HasPlugin depends on the plugin view model, so it is notified after every
                // assignment.
                Set(ref _pluginViewModel, value);
                NotifyPropertyChanged("HasPlugin");
            }
        }

        public bool IsSelfDowngraded
        {
            // False when no controller exists.
            get { return TucsonController?.IsSelfDowngraded ?? false; }
        }

        public PixelSearchViewModel PixelSearchViewModel { get; }

        public bool IsCancelled
        {
            get { return _isCancelled; }
            set { Set(ref _isCancelled, value); }
        }

        /// <summary>
        /// Maps the selected storage source onto flag combinations on DataSourceViewModel. None and
        /// unknown values both clear the storage and the encoding ID. DownloadedClips and
        /// EdgeRecording leave the encoding ID as it was.
        /// </summary>
        private async Task UpdateDataSourceStorage(bool reloadClips = false)
        {
            // can get here if AutoPilotDataSourceInitializer decides selected SDS should be removed - GD2 can get into this state
            if (DataSourceViewModel == null)
            {
                Log.Debug("DataSourceViewModel is null.");
                return;
            }

            var needsDataEncoding = false;

            switch (SelectedDataStorageSource)
            {
                case StorageSource.None:
                    DataSourceViewModel.DownloadedClipsOnly = false;
                    DataSourceViewModel.NoDownloadedClips = true;
                    DataSourceViewModel.SerDataStorage = null;
                    DataSourceViewModel.UseEdgeDataStorage = false;
                    DataSourceViewModel.DataEncodingID = null;
                    break;
                case StorageSource.DownloadedClips:
                    DataSourceViewModel.DownloadedClipsOnly = true;
                    DataSourceViewModel.NoDownloadedClips = false;
                    DataSourceViewModel.SerDataStorage = null;
                    DataSourceViewModel.UseEdgeDataStorage = false;
                    needsDataEncoding = true;
                    break;
                case StorageSource.EdgeRecording:
                    DataSourceViewModel.DownloadedClipsOnly = false;
                    DataSourceViewModel.NoDownloadedClips = false;
                    DataSourceViewModel.UseEdgeDataStorage = true;
                    needsDataEncoding = true;
                    IsFullViewEnabled = true;
                    // The flags above are already applied while the storages are fetched; if no
                    // edge-recording storage is returned, or the list is null, SerDataStorage ends
                    // up null.
                    var storages = await DataSource.GetAllDataStoragesAsync();
                    DataSourceViewModel.SerDataStorage = storages?.FirstOrDefault(ds => ds.DataStorageType == DataStorageType.EdgeRecording);
                    break;
                default:
                    DataSourceViewModel.DownloadedClipsOnly = false;
                    DataSourceViewModel.NoDownloadedClips = false;
                    DataSourceViewModel.SerDataStorage = null;
                    DataSourceViewModel.UseEdgeDataStorage = false;
                    DataSourceViewModel.DataEncodingID = null;
                    break;
            }

            // Clips are requested only after the storage settings are applied, so the request uses
            // the new selection.
            if (reloadClips)
            {
                await DataSourceViewModel.RequestClipsAsync();
            }
        }

        /// <summary>
        /// Records the mode and, once loaded, refreshes the context menu's PTZ entries for the
        /// current playback state. Entering PTZ mode routes the shared PTZ controller to this cell
        /// only when the cell wants joystick or keyboard input.
        /// </summary>
        private void EnterMode(CellInputMode mode)
        {
            LastInputMode = mode;

            if (IsLoaded)
            {
                _cellContextMenuViewModel.PTZContextMenuInPlayback(!CellPlaybackHelper.IsPlaybackMode());
            }

            if (mode == CellInputMode.PtzInputMode && WantsJoystickOrKeyboardInput)
            {
                CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                LastInputMode = CellInputMode.PtzInputMode;
            }

            NotifyPropertyChanged("IsCellVcrControlsVisible");
        }


        /// <summary>
        /// Leaving the current mode picks a fallback. Leaving playback while PTZ is active resumes
        /// PTZ with this cell's controller. Leaving PTZ returns to playback if playback is set, or
        /// else to navigation, with joystick input sent to the null controller. Leaving navigation
        /// with playback set goes to playback, and any other case goes to navigation.
        /// </summary>
        private void LeaveMode(CellInputMode mode)
        {
            if (IsLoaded && _cellContextMenuViewModel != null)
            {
                _cellContextMenuViewModel.PTZContextMenuInPlayback(!CellPlaybackHelper.IsPlaybackMode());
            }

            if (LastInputMode == mode)
            {
                if (mode == CellInputMode.PlaybackInputMode && IsPtzStatus)
                {
                    LastInputMode = CellInputMode.PtzInputMode;
                    CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                }
                else if (mode == CellInputMode.PtzInputMode && IsPlaybackSet())
                {
                    LastInputMode = CellInputMode.PlaybackInputMode;
                    CurrentPtzController.PtzController = NullPtzController.Instance;
                }
                else if (mode == CellInputMode.PtzInputMode)
                {
                    LastInputMode = CellInputMode.NavigationInputMode;
                    CurrentPtzController.PtzController = NullPtzController.Instance;
                }
                else if (mode == CellInputMode.NavigationInputMode && IsPlaybackSet())
                {
                    LastInputMode = CellInputMode.PlaybackInputMode;
                }
                else
                {
                    LastInputMode = CellInputMode.NavigationInputMode;
                }
            }
            else
            {
                // Leaving a mode that is not current leaves LastInputMode alone; only a PTZ exit
                // still detaches the shared controller.
                if (mode == CellInputMode.PtzInputMode)
                {
                    CurrentPtzController.PtzController = NullPtzController.Instance;
                }
            }

            NotifyPropertyChanged("IsCellVcrControlsVisible");
        }

        /// <summary>
        /// Digital PTZ joystick data reaches the cell's controller only when digital PTZ is active,
        /// input is wanted and the last mode is PTZ; the base handler then runs every time. Only
        /// SerenityException is turned into a cell notification, and other exceptions propagate to
        /// the caller.
        /// </summary>
        public override async Task HandleJoystickData(int x, int y, int z, int u)
        {
            try
            {
                if (Status == CameraPtzStatus.DigitalPTZ && WantsJoystickOrKeyboardInput && LastInputMode == CellInputMode.PtzInputMode)
                {
                    await CellPtzHelper.PtzController.HandleJoystickData(x, y, z, u);
                }

                await base.HandleJoystickData(x, y, z, u);
            }
            catch (SerenityException ex)
            {
                ExceptionCellNotificationConverter(ex);
            }
        }

        /// <summary>
        /// With pixel search enabled the dialog is suppressed and a completed task is returned.
        /// Otherwise a keyless TriggerPreset request first sends an update message with false on
        /// the tab's token, then shows the dialog.
        /// </summary>
        public override Task ShowCellCallUpDialog(Key key, CallUpDialogMode callUpMode)
        {
            if (key == Key.None && callUpMode == CallUpDialogMode.TriggerPreset && !PixelSearchViewModel.IsEnabled)
            {
                Messenger.Default.Send(new UpdateCellCallUpDialogMessage(this, false), GetTabMessageToken());
            }
            if(!PixelSearchViewModel.IsEnabled)
            return base.ShowCellCallUpDialog(key, callUpMode);

            return Task.CompletedTask;
        }

        public void Snapshot()
        {
            // Does nothing when no snapshot view model is set.
            SnapshotViewModel?.SaveSnapShotCommand();
        }

        /// <summary>
        /// PTZ cameras start optical PTZ unless Alt is held; holding Alt, or a non-PTZ camera,
        /// starts digital PTZ. PTZ input mode is recorded whichever path runs.
        /// </summary>
        public void Enter()
        {
            try
            {
                if (DataSource.IsPTZ && !KeysDown.IsAltKeyHeldDown())
                {
                    ActivatePtzCommand.Execute(null);
                }
                else
                {
                    ActivateDigitalPtzCommand.Execute(null);
                }

                LastInputMode = CellInputMode.PtzInputMode;
            }
            catch (SerenityException ex)
            {
                ExceptionCellNotificationConverter(ex);
            }
        }

        /// <summary>
        /// Toggles between live and playback
        /// </summary>
        public async Task PlaybackToggleAsync()
        {
            // Without playback permission nothing happens. In playback with input claimed it goes
            // live; in playback without input it only claims input and leaves navigation mode,
            // staying in playback; otherwise it enters playback.
            if (PlaybackPermission)
            {
                if (IsPlaybackMode() && WantsJoystickOrKeyboardInput)
                {
                    // The action hook can veto going live, in which case no state below changes.
                    if (!OnPerformingUserPlaybackAction(UserPlaybackAction.GoLive))
                    {
                        return;
                    }

                    // ContinueWith runs the collaboration callback whatever the state of the
                    // GoLive task. Awaiting the continuation's task therefore does not rethrow a
                    // GoLive failure here.
                    await GetCurrentPlaybackManager().GoLive(true).ContinueWith(task => { CollaborationWatcher.OnCollaborationAction(nameof(PlaybackToggleAsync)); });
                    LeaveMode(CellInputMode.PlaybackInputMode);
                    // After going live, only the leave timer is restarted; the quiescence and show
                    // timers are stopped and hover controls hidden immediately.
                    StopHideHoverControlsOnLeaveTimer();
                    StartHideHoverControlsOnLeaveTimer();
                    StopHideHoverControlsOnQuiescenceTimer();
                    StopShowHoverControlsTimer();
                    IsCellHoverControlsVisible = false;
                    NotifyPropertyChanged("IsCellVcrControlsVisible");
                }
                else if (IsPlaybackMode() && !WantsJoystickOrKeyboardInput)
                {
                    WantsJoystickOrKeyboardInput = true;
                    LeaveMode(CellInputMode.NavigationInputMode);
                }
                else
                {
                    await EnterPlaybackAsync();
                }
            }
        }

        /// <summary>
        /// Enters playback
        /// </summary>
        public async Task EnterPlaybackAsync()
        {
            // Runs only with permission and when not already in playback; the pause can be vetoed
            // by the action hook before anything changes.
            if (PlaybackPermission && !IsPlaybackMode())
            {
                if (!OnPerformingUserPlaybackAction(UserPlaybackAction.Pause))
                {
                    return;
                }

                await GetCurrentPlaybackManager().Pause(true).ContinueWith(task => { CollaborationWatcher.OnCollaborationAction(nameof(EnterPlaybackAsync)); });
                // Input is claimed before EnterMode, so EnterMode sees
                // WantsJoystickOrKeyboardInput already set.
                WantsJoystickOrKeyboardInput = true;
                EnterMode(CellInputMode.PlaybackInputMode);
                IsCellHoverControlsVisible = true;
                // Hover controls are shown, and of the hover timers only the quiescence timer is
                // left running, restarted so it counts from entry into playback.
                StopHideHoverControlsOnLeaveTimer();
                StopShowHoverControlsTimer();
                StopHideHoverControlsOnQuiescenceTimer();
                StartHideHoverControlsOnQuiescenceTimer();
            }
        }

        public void ShowDatePicker()
        {
            // Toggles, so a second call closes the popup again.
            JumpToJoystickHandler.ToggleJumpToTimePopup();
        }

        public ISerPhxUserPreferences UserPreferences
        {
            // Read through the workspace manager on each access rather than cached here.
            get { return _workspaceManager.UserPreferences; }
        }

        /// <summary>
        /// Hides the hover controls and, unless the camera name and date stamp are shown, the overlay
        /// </summary>
        private void HideCellHoverControls()
        {
            IsCellHoverControlsVisible = false;

            if (!ShowCameraNameAndDateStamp)
            {
                SetOverlayVisibility(false);
            }

            // The refresh rate is raised to Max for one second after hiding.
            UseHigherRefreshRateForTime(TimeSpan.FromSeconds(1), RefreshRate.Max);
        }

        private void ExecuteCellMouseLeftButtonDownCommand(MouseButtonEventArgs eventArgs)
        {
            // The field is copied to a local first, so a null assignment after the check cannot
            // cause the call on null; the returned task is not awaited.
            var manager = _mousePtzManager;
            manager?.OnMouseLeftButtonDown(eventArgs).RunAsync();
        }

        /// <summary>
        /// Declared async void, so the caller cannot await the button-up handling, and an exception
        /// from it is raised on the synchronization context rather than returned to the caller.
        /// </summary>
        protected async void ExecutePtzMouseLeftButtonUpCommand(MouseEventArgs e)
        {
            Log.Debug("Left Button up");

            var manager = _mousePtzManager;
            if (manager != null)
            {
                await manager.OnMouseLeftButtonUp(e);
            }
        }

        public PlayParameter AddVideoPlayParameter { get; set; }
    }
}
