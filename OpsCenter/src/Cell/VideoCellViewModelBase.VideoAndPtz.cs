/*
 * Loads a cell's video pipeline and switches its camera between no PTZ, physical PTZ and digital
 * PTZ. SetUpDataSource fills the data source helper, and LoadTucsonController reads from that
 * helper to build the controller. LoadTucsonController also picks a sync or non-sync play
 * parameter, joins sync playback when needed and wires the snapshot tools. OnVideoLoaded then
 * waits for the controller's VideoAdded task before it restores audio and streaming state. The two
 * activate commands move Status between None, PTZ and DigitalPTZ, swap CurrentPtzController and
 * input mode, and can hand control to each other. OnTucsonControllerChanged rewires the timestamp
 * feed and property forwarding each time the controller is replaced.
 */
using System;
using Snapshotter = Dranetia.Phoenix.UI.Util.Snapshotter;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using NodaTime;
using NodaTime.TimeZones;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.UI.Cell.Audio;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Cell
{
    public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IEditBookmarkView,
        IReceiveStreamMessages
    {
        protected async Task LoadTucsonController()
        {
            // With no element creation monitor there is nothing to attach video to, so the load
            // ends silently.
            if (ElementCreationMonitor == null)
            {
                return;
            }

            // Reports the element as created once it exists, and only if that has not happened
            // yet, so the controller can render into it.
            if (Element != null && !ElementCreationMonitor.IsCreated)
            {
                ElementCreationMonitor.OnCreated(Element);
            }

            UpdateOverlayVisibility();

            // An existing controller is moved to the current element instead of a second one being
            // built. Everything below runs only when no controller exists yet.
            if (TucsonController != null)
            {
                TucsonController.SwitchElement(ElementCreationMonitor);

                return;
            }

            IsLoading = true;

            // In sync mode the manager's current sync parameter wins. If there is none, the
            // parameter saved in the cell's sync state is used.
            if (CellInfo.IsInSyncGroup || (_syncPlaybackManager?.IsAutoSyncModeEnabled ?? false))
            {
                AddVideoPlayParameter = _syncPlaybackManager?.GetSyncPlayParameter() ?? CellInfo.SyncPlaybackState?.PlayParameter;
                Log.Debug($"Setting initial SYNC play parameter to {AddVideoPlayParameter}.");
            }
            
            // Also covers sync mode when neither sync source gave a parameter. A value set before
            // this call is kept as it is.
            if (AddVideoPlayParameter == null)
            {
                AddVideoPlayParameter = CellInfo.GetInitialPlayParameter();
                Log.Debug($"Setting initial NON-SYNC play parameter to {AddVideoPlayParameter}.");
            }

            // The audio player is handed to the new controller only when the audio view model
            // reports audio. Otherwise the controller gets null.
            IAudioPlayer initialAudioPlayer = null;
            if (AudioViewModel != null && AudioViewModel.HasAudio)
            {
                initialAudioPlayer = _audioPlayer;
            }

            // With no current layout the previous downgrade decision stays in force.
            if (ParentTabViewModel?.CurrentLayout != null)
            {
                _forceDowngradedStream = this.ShouldForceDowngradedStream(ParentTabViewModel.CurrentLayout);
            }

            VideoConfiguration videoConfiguration;
            try
            {
                // The overlay flags passed here come from the CellInfo-backed getters below, so
                // toggles made earlier carry into the new controller.
                videoConfiguration = _cellDataSourceHelper.GetVideoConfiguration(ParentTabViewModel, VideoRotation,
                    _forceDowngradedStream, UserPreferences, ShowSimpleMotionOverlay, ShowAnalyticsDrawingDataOverlay, ShowLatencyMeasurementTool);
            }
            catch (DataSourceNotFoundException e)
            {
                // A missing data source ends the load with no controller created. The exception is
                // only logged at debug level.
                Log.DebugException(e);
                return;
            }

            // Create may yield null, which is why every use below checks TucsonController first.
            TucsonController =
                await _tucsonControllerFactory.Create(ElementCreationMonitor, _cellDataSourceHelper.SelectedDataInterfaces,
                    AddVideoPlayParameter, this, initialAudioPlayer, videoConfiguration);
            // Stretch applies only when there is no configuration.
            VideoAspectRatio = videoConfiguration?.AspectRatioMode ?? VideoAspectRatioMode.Stretch;

            // The controller must be present, and then either auto sync is on or the cell is
            // rejoining or in a group.
            if (TucsonController != null && (_syncPlaybackManager != null && _syncPlaybackManager.IsAutoSyncModeEnabled
                || CellInfo != null && (CellInfo.RejoinSync || CellInfo.IsInSyncGroup)))
            {
                // Joins only when a controller exists and either auto sync is on or the cell is in
                // or rejoining a sync group.
                TucsonController.JoinSyncPlaybackGroup();
            }

            // Cleared after use so the next load recomputes the parameter through the branches
            // above instead of reusing this one.
            AddVideoPlayParameter = null;

            IPlaybackManager playbackManager = CellPlaybackHelper.GetCurrentPlaybackManager();

            if (playbackManager != null)
            {
                SetVideoPermissionNotification(playbackManager.CurrentVcrMode);
            }

            if (SnapshotViewModel != null)
            {
                // One snapshotter is shared by the snapshot view model and the zoom map, so both
                // capture from the same controller.
                Snapshotter snapshotter = new Snapshotter(TucsonController, DataSource, _workspaceManager.UserPreferences);
                SnapshotViewModel.Initialize(PlaybackManager, DataSource, snapshotter, _workspaceManager, this);
                ZoomMapViewModel.Snapshotter = snapshotter;
            }

            PixelSearchViewModel.OnVideoCellChanged();
        }

        /// <summary>
        /// Returns High unless a parent tab supplies a quality. Cells without a tab log a warning
        /// and keep High.
        /// </summary>
        private VideoQuality GetVideoQuality()
        {
            VideoQuality quality = VideoQuality.High;

            // Exclude operator display (ParentTabViewModel is null) from setting video quality.
            if (ParentTabViewModel == null)
            {
                Log.Warn("ParentTabViewModel is null, cannot get VideoQuality.");
            }
            else
            {
                quality = ParentTabViewModel.VideoQuality;
            }

            return quality;
        }

        /// <summary>
        /// Stored in CellInfo as an int. A missing CellInfo, or an int that no enum member has,
        /// reads as NoRotation.
        /// </summary>
        public VideoRotation VideoRotation
        {
            get
            {
                if (CellInfo != null && Enum.IsDefined(typeof(VideoRotation), CellInfo.VideoRotation))
                {
                    return (VideoRotation) CellInfo.VideoRotation;
                }

                return VideoRotation.NoRotation;
            }
            set
            {
                if (CellInfo != null)
                {
                    CellInfo.VideoRotation = (int) value;
                }

                // The originator is tagged before the notification fires, so the change is already
                // labelled when listeners react.
                CollaborationWatcher.ChangeOriginator = "VideoRotation";
                NotifyPropertyChanged();

                // Triggers the cell-change handling so the new rotation takes effect, since
                // rotation is part of the video configuration built at load time.
                OnVideoCellChange();
            }
        }

        /// <summary>
        /// The value goes to the live controller, if any, and is stored in CellInfo so the next
        /// load's video configuration picks it up.
        /// </summary>
        public bool ShowSimpleMotionOverlay
        {
            get { return CellInfo?.ShowSimpleMotionOverlay ?? false; }
            set
            {
                TucsonController?.ShowSimpleMotionOverlay(value);

                if (CellInfo != null)
                {
                    CellInfo.ShowSimpleMotionOverlay = value;
                }

                CollaborationWatcher.ChangeOriginator = "ShowSimpleMotionOverlay";
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Same pattern as the motion overlay: applied live, then persisted in CellInfo.
        /// </summary>
        public bool ShowAnalyticsDrawingDataOverlay
        {
            get { return CellInfo?.ShowAnalyticsDrawingDataOverlay ?? false; }
            set
            {
                TucsonController?.ShowAnalyticsDrawingDataOverlay(value);

                if (CellInfo != null)
                {
                    CellInfo.ShowAnalyticsDrawingDataOverlay = value;
                }

                CollaborationWatcher.ChangeOriginator = "ShowAnalyticsDrawingDataOverlay";
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Same pattern as the other overlay toggles: applied live, then persisted in CellInfo.
        /// </summary>
        public bool ShowLatencyMeasurementTool
        {
            get { return CellInfo?.ShowLatencyMeasurementTool ?? false; }
            set
            {
                TucsonController?.ShowLatencyMeasurementTool(value);

                if (CellInfo != null)
                {
                    CellInfo.ShowLatencyMeasurementTool = value;
                }

                CollaborationWatcher.ChangeOriginator = "ShowLatencyMeasurementTool";
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Backed by the stats view model's visibility, not by CellInfo, so it is not persisted
        /// with the cell. Off means Hidden, not Collapsed.
        /// </summary>
        public bool ShowVideoStatsOverlay
        {
            get { return VideoStatsViewModel.Visibility == Visibility.Visible; }
            set
            {
                VideoStatsViewModel.Visibility = value ? Visibility.Visible : Visibility.Hidden;
                // The refresh rate is recomputed after every toggle.
                UpdateRefreshRate();
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Returns true whenever the cell ends in a definite state, including the placeholder and
        /// stream-not-found cases. It returns false only on ArgumentException.
        /// </summary>
        protected async Task<bool> SetUpDataSource(bool forceRefresh = false)
        {
            try
            {
                // Captured before the helper runs so the loading flag can detect an interface
                // change.
                ISerDataInterface previousPrimaryDataInterface = DataInterface;

                VideoQuality quality = GetVideoQuality();
                Log.Debug($"previous interface = {DataInterface} quality = {quality}");

                await _cellDataSourceHelper.SetUpDataSource(CellInfo.DataSourceID, quality, CellInfo.DataStorageSource, forceRefresh);

                DataSource = _cellDataSourceHelper.DataSource;
                DataInterface = _cellDataSourceHelper.PrimaryDataInterface;
                SecondaryDataInterface = _cellDataSourceHelper.SecondaryDataInterface;

                // Loading starts only when the primary interface changed. For example, a forced
                // refresh that resolves the same interface leaves IsLoading false.
                IsLoading = DataInterface != previousPrimaryDataInterface;
                return true;
            }
            catch (ArgumentException e)
            {
                Log.DebugException(e);
            }
            catch (DataSourceNotFoundException e)
            {
                Log.DebugException(e);
                // A NullDataSource placeholder keeps DataSource non-null while the interfaces are
                // cleared.
                DataSource = new NullDataSource();
                DataInterface = null;
                SecondaryDataInterface = null;
                return true;
            }
            catch (DataInterfaceNotFoundException e)
            {
                // The source resolved, but none of its interfaces did. The cell keeps the source
                // and shows a StreamNotFound error instead of video.
                DataSource = _cellDataSourceHelper.DataSource;
                DataInterface = SecondaryDataInterface = null;
                Log.DebugException(e);

                StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.StreamNotFound);
                return true;
            }

            // Reached only after an ArgumentException.
            return false;
        }

        /// <summary>
        /// Waits until the controller reports the video as added. Because of ConfigureAwait(false),
        /// the rest of the method may run off the UI thread.
        /// </summary>
        protected virtual async Task OnVideoLoaded(CancellationToken loadSequenceToken)
        {
            if (TucsonController != null)
            {
                await TucsonController.VideoAdded.ConfigureAwait(false);
            }

            // A cancelled load sequence, or a controller that was never created, marks the load as
            // cancelled and skips the remaining steps.
            if (loadSequenceToken.IsCancellationRequested || TucsonController == null)
            {
                IsCancelled = true;
                return;
            }

            VideoQuality videoQuality = GetVideoQuality();

            // Audio is restored only for high-quality video. A failed restore is logged and does
            // not stop the load.
            if (AudioViewModel.HasAudio && videoQuality == VideoQuality.High)
            {
                try
                {
                    await RestoreAudio();
                }
                catch (Exception e)
                {
                    Log.DebugException(e);
                }
            }

            // Checked again because the audio restore can outlast the load sequence.
            if (loadSequenceToken.IsCancellationRequested)
            {
                IsCancelled = true;
                return;
            }

            // Streaming state is announced only when no stream error is pending.
            if (StreamErrorMessage == NoErrorStreamMessage.Instance)
            {
                StreamingStateChanged();
            }

            if (IsPlaybackMode())
            {
                IsFullViewEnabled = true;
            }
        }

        /// <summary>
        /// Resumes audio at the play parameter the playback controller last requested. Without a
        /// controller it completes at once.
        /// </summary>
        public Task RestoreAudio()
        {
            if (TucsonController != null)
            {
                return AudioViewModel.Restore(TucsonController.PlaybackController.LastRequestedPlayParameter);
            }
            return Task.CompletedTask;
        }

        public override async Task ExecuteDisconnectCommand()
        {
            // Any handler may veto the disconnect, in which case nothing changes.
            if (!OnPerformingUserPlaybackAction(UserPlaybackAction.DisconnectingCell))
            {
                return;
            }

            _disconnecting = true;
            IsCellHoverControlsVisible = false;

            if (IsMaximizedCellActivated)
            {
                MaximizeCell(false);
            }

            // The maximized view and the sync group are left before teardown.
            LeaveSyncPlaybackGroup(null, false);

            try
            {
                // Only video cells unload content and clear their source. The ID is emptied and
                // placeholders are set, so the cell no longer points at the old source.
                if (CellInfo.ContentType == Serenity.Interfaces.Custom.CellContentType.Video)
                {
                    TucsonController?.RemoveAllOverlays();
                    SetOverlayVisibility(false);
                    await UnloadCellContentAsync(false);
                    CellInfo.DataSourceID = string.Empty;
                    DataSource = new NullDataSource();
                    DataInterface = null;
                    SecondaryDataInterface = null;
                    UpdateOverlayVisibility(false);
                }

                // The PTZ reset and audio cleanup run for every content type.
                CurrentPtzController.PtzController = NullPtzController.Instance;
                AudioViewModel?.Cleanup();
            }
            catch (Exception e)
            {
                // Errors are only logged, so the close request below still runs.
                Log.Error("Error disconnecting.", e);
            }

            // Cells without a plugin are closed through the shutdown manager.
            if (!HasPlugin)
            {
                await _shutdownManager.RequestClose(this);
            }
        }

        /// <summary>
        /// Physical PTZ needs an online streaming server, no sync or single playback, a working
        /// stream and pixel search turned off. The first failing check decides the result.
        /// </summary>
        private bool CanExecutePtzCommand()
        {
            bool canExecutePtzCommand = true;
            if (DataSource == null || !DataSource.IsOnline || DataSource.DeviceInfo.DeviceType != StreamingDeviceType.StreamingServer)
            {
                canExecutePtzCommand = false;
            }
            else if (CellPlaybackHelper.IsSyncPlaybackActive() || CellPlaybackHelper.IsSinglePlaybackActive())
            {
                canExecutePtzCommand = false;
            }
            else if (IsStreamNonFunctional())
            {
                canExecutePtzCommand = false;
            }
            else if (PixelSearchViewModel.IsEnabled)
            {
                canExecutePtzCommand = false;
            }

            return canExecutePtzCommand;
        }

        /// <summary>
        /// The cell counts as live whenever it is not in playback mode.
        /// </summary>
        public bool IsLive => !CellPlaybackHelper.IsPlaybackMode();

        /// <summary>
        /// Fed by the timestamp subscription set up in OnTucsonControllerChanged.
        /// </summary>
        public Instant Timestamp
        {
            get { return _timestamp; }
            set { Set(ref _timestamp, value); }
        }

        public override void CellLocationChanged(Serenity.Interfaces.Custom.ISerCellGridDefinition newLayout)
        {
            // A null layout is ignored entirely, including the base handler.
            if (newLayout == null)
            {
                return;
            }

            VideoStatsViewModel.OnStreamChanged();

            // The quality change runs on a thread-pool task that is not awaited, so the base
            // handler proceeds at once.
            Task.Run(() => this.DowngradeOrUpgradeVideoQuality(newLayout));

            base.CellLocationChanged(newLayout);
        }

        /// <summary>
        /// Digital PTZ is blocked while pixel search is on or the immersive layout forbids it.
        /// </summary>
        private bool CanActivateDigitalPtz()
        {
            return !PixelSearchViewModel.IsEnabled && !DoesImmersiveCellLayoutPreventDigitalPtz();
        }

        public virtual async void ExecuteActivatePtzCommand()
        {
            if (!OnPerformingUserPlaybackAction(UserPlaybackAction.ActivatingPtz))
            {
                return;
            }

            _isCellMouseEnterLocked = false;
            // If we just switched from digital ptz, we should not activate ptz here.
            bool isSwitchedFromDigitalToPhysicalPtz = false;

            // Physical PTZ that already has input toggles off.
            if (Status == CameraPtzStatus.PTZ && WantsJoystickOrKeyboardInput)
            {
                await DeactivatePtz();
                return;
            }

            // Physical PTZ that lost input focus regains it without reconnecting the controller.
            if (Status == CameraPtzStatus.PTZ && !WantsJoystickOrKeyboardInput)
            {
                WantsJoystickOrKeyboardInput = true;
                EnterMode(CellInputMode.PtzInputMode);
                CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                return;
            }

            // Switching a live PTZ camera from digital PTZ first drops digital mode. The flag
            // stops the playback fallback below from re-entering digital PTZ.
            if (Status == CameraPtzStatus.DigitalPTZ && DataSource.IsPTZ && !IsPlaybackSet())
            {
                CurrentPtzController.PtzController = NullPtzController.Instance;
                Status = CameraPtzStatus.None;
                ZoomMapViewModel.ShowPictureInPicture = false;
                isSwitchedFromDigitalToPhysicalPtz = true;

                AdjustPtzButtonsVisibility();
            }

            if (DataSource != null && DataSource.IsPTZ)
            {
                // Switches to the primary controller before the permission check, so OnActivate
                // below acts on that controller.
                await CellPtzHelper.SwitchToPrimaryPtzController(DataSource);

                if (CanExecutePtzCommand())
                {
                    try
                    {
                        // A null controller after the switch means physical PTZ is unavailable, so
                        // the status returns to None.
                        if (CellPtzHelper.PtzController is NullPtzController)
                        {
                            Status = CameraPtzStatus.None;
                            WantsJoystickOrKeyboardInput = false;
                        }
                        else
                        {
                            WantsJoystickOrKeyboardInput = true;
                            Status = CameraPtzStatus.PTZ;
                            CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                            EnterMode(CellInputMode.PtzInputMode);

                            // We set low latency mode here since from now on anyway we know we are doing physical PTZ.
                            await CellPtzHelper.SwitchVideoToLowLatencyMode();
                        }

                        LockPtzCommand.RaiseCanExecuteChanged();
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                        // On failure, zoom updates are stopped and disabled and the cell leaves
                        // PTZ, so no partial PTZ state remains.
                        CellPtzHelper.PtzController.Zoom.StopCurrentZoomUpdate();
                        CellPtzHelper.PtzController.Zoom.ZoomUpdatesEnabled = false;
                        Status = CameraPtzStatus.None;
                        WantsJoystickOrKeyboardInput = false;
                    }
                }
                else if (IsPlaybackSet() && !isSwitchedFromDigitalToPhysicalPtz)
                {
                    ExecuteActivateDigitalPtzCommand();
                }
            }
               
       
            // Every path that did not return early reaches here, including the digital fallback
            // and cameras without PTZ.
            CellPtzHelper.PtzController.OnActivate();

            if (DataSource != null)
            {
                _mousePtzManager?.AdjustCapabilitiesFor(DataSource);
            }

            _mousePtzManager?.RefreshCursor();
        }

        /// <summary>
        /// Locking is offered only in physical PTZ mode on cameras that report lock support.
        /// </summary>
        private bool CanExecuteLockPtzCommand()
        {
            bool canExecutePtzCommand = false;

            if (Status == CameraPtzStatus.PTZ && CellPtzHelper.PtzController.Lock.CameraCanLock)
            {
                canExecutePtzCommand = true;
            }

            return canExecutePtzCommand;
        }

        public async void ExecuteLockPtzCommand()
        {
            try
            {
                // Toggles the lock. Each direction can be vetoed separately through
                // OnPerformingUserPlaybackAction.
                if (CellPtzHelper.PtzController.Lock.IsLocked)
                {
                    if (OnPerformingUserPlaybackAction(UserPlaybackAction.UnlockingPtz))
                    {
                        await CellPtzHelper.PtzController.Lock.Unlock();
                    }
                }
                else
                {
                    if (OnPerformingUserPlaybackAction(UserPlaybackAction.LockingPtz))
                    {
                        await CellPtzHelper.PtzController.Lock.Lock();
                    }
                }
            }
            catch (HttpRequestException httpe)
            {
                Log.DebugException(httpe);
                // An HTTP failure is shown to the user as an unavailable PTZ camera on this cell.
                DisplayCellNotificationMessageReceived(new DisplayCellNotificationMessage(PhoenixStrings.PtzCameraUnavailable, CellInfo.Id));
            }
            catch (SerenityException e)
            {
                // Serenity exceptions are turned into cell notifications, while all other
                // exceptions are only logged.
                ExceptionCellNotificationConverter(e);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }
        
        public virtual async void ExecuteActivateDigitalPtzCommand()
        {
            // Vetoed actions and a blocked digital PTZ return before any state changes.
            if (!OnPerformingUserPlaybackAction(UserPlaybackAction.ActivatingDigitalPtz) || !CanActivateDigitalPtz())
            {
                return;
            }

            _isCellMouseEnterLocked = false;

            // Digital PTZ that already has input toggles off. When physical PTZ is possible it
            // hands off to physical PTZ instead.
            if (Status == CameraPtzStatus.DigitalPTZ && WantsJoystickOrKeyboardInput)
            {
                //The digital PTZ can be canceled OR switched to PHYSICAL PTZ (cases below). So I can't just deactivate
                //if we can do real PTZ
                if (DataSource != null && DataSource.IsPTZ && CanExecutePtzCommand())
                {
                    IsPtzButtonVisible = true;
                    SetIsDigitalPtzButtonVisible(false);

                    //UM-19405 stop updating zoom before switching to physical ptz
                    ZoomMapViewModel.StopSnapShotTimer();
                    ExecuteActivatePtzCommand();
                }
                else
                {
                    await DeactivateDigitalPtz();

                    if (ParentDetail != null)
                    {
                        // After deactivating, focus goes back to the parent window through the
                        // dispatcher without waiting for it.
                        Dispatcher.InvokeAsync(() => ParentDetail?.ParentWindow.Focus()).RunAsync();
                    }
                }

                return;
            }
            
            // Digital PTZ that lost input focus regains it, mirroring the physical PTZ case.
            if (Status == CameraPtzStatus.DigitalPTZ && !WantsJoystickOrKeyboardInput)
            {
                WantsJoystickOrKeyboardInput = true;
                CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                EnterMode(CellInputMode.PtzInputMode);
                return;
            }

            // Leaving physical PTZ, or starting on a PTZ camera, selects the secondary controller
            // and swaps which PTZ buttons are visible.
            if (Status == CameraPtzStatus.PTZ || (DataSource != null && DataSource.IsPTZ))
            {
                await CellPtzHelper.SwitchToSecondaryPtzController(DataSource);
                CurrentPtzController.PtzController = NullPtzController.Instance;
                IsPtzButtonVisible = false;
                SetIsDigitalPtzButtonVisible(true);
                
            }

            // With a non-working stream the method stops after the controller swap, so digital
            // mode is not entered.
            if (IsStreamNonFunctional())
            {
                return;
            }

            try
            {
                if (DataSource != null)
                {
                    // Immersive devices get no picture-in-picture. Other devices show it and start
                    // the snapshot timer that feeds it.
                    if (DataSource.DeviceInfo.IsImmersive)
                    {
                        ZoomMapViewModel.ShowPictureInPicture = false;
                    }
                    else
                    {
                        ZoomMapViewModel.ShowPictureInPicture = true;
                        ZoomMapViewModel.StartSnapShotTimer();
                    }
#pragma warning disable 4014
                    // Initialization runs without being awaited, so the status and input mode
                    // change at once.
                    CellPtzHelper.PtzController.Initialize().RunAsync();
#pragma warning restore 1998
                    CurrentPtzController.PtzController = CellPtzHelper.PtzController;
                    WantsJoystickOrKeyboardInput = true;
                    Status = CameraPtzStatus.DigitalPTZ;
                    EnterMode(CellInputMode.PtzInputMode);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            // The same activation tail as physical PTZ, reached whenever no earlier return fired.
            CellPtzHelper.PtzController.OnActivate();

            if (DataSource != null)
            {
                _mousePtzManager?.AdjustCapabilitiesFor(DataSource);
            }

            _mousePtzManager?.RefreshCursor();
        }

        protected override void MaximizeCell(bool isUserAction = true)
        {
            // The jump-to popup closes before the layout changes.
            _cellVcrControlsViewModel?.CloseJumpToPopup();
            base.MaximizeCell(isUserAction);
        }

        protected override void OnStatusChanged()
        {
            base.OnStatusChanged();
            // The refresh rate follows every status change, alongside the stats overlay toggle.
            UpdateRefreshRate();
        }

        protected override void OnTucsonControllerChanged(ITucsonController fromOldValue)
        {
            // The old subscription is disposed first so the previous controller's timestamps stop
            // updating Timestamp.
            _timestampSubscription.Dispose();

            if (fromOldValue != null && !fromOldValue.IsDisposed)
            {
                // Only logs when the old controller was replaced without being disposed first.
                Log.Debug($"{nameof(CleanupTucsonController)}() was never called.");
            }

            if (TucsonController != null)
            {
                // The subscription is keyed by the new controller's Id, so only its stream time
                // reaches Timestamp.
                _timestampSubscription =
                    _tucsonControllerFactory.TimestampProvider.Subscribe(TucsonController.Id,
                        streamTime => { Timestamp = streamTime.Time; });

                TucsonController.PropertyChanged += TucsonController_PropertyChanged;
                // Brings the new controller's spinner in line with the current loading state.
                TucsonController.ShowHideSpinner(IsLoading);
            }

            StreamingStateChanged();
        }

        /// <summary>
        /// Re-raises three controller properties as this view model's own properties. A buffering
        /// change passes the current percentage to OnBufferingPercentChange.
        /// </summary>
        private void TucsonController_PropertyChanged(object sender, PropertyChangedEventArgs a)
        {
            if (a.PropertyName == nameof(ITucsonController.IsDisplayedLocally))
            {
                NotifyPropertyChanged(nameof(IsDisplayedLocally));
            }
            else if (a.PropertyName == nameof(ITucsonController.IsSelfDowngraded))
            {
                NotifyPropertyChanged(nameof(IsSelfDowngraded));
            }
            else if (a.PropertyName == nameof(ITucsonController.BufferingPercent))
            {
                OnBufferingPercentChange(BufferingPercent);
            }
        }
    }
}
