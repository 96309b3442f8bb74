using System;
using Dranetia.Phoenix.Common.Constants;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Humanizer;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Extensions;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Cell
{
	public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IHaveSize,
		ICanDoPlayback, IEditBookmarkView, IReceiveStreamMessages, IHaveElement, ICanShutdown, IHaveEscapeKeyHandler, IHaveRelays, ICanToggleFullScreen, IActionableItem
	{
		#region Overriden Properties and Methods

		protected internal override async Task LoadCellContentAsyncInternal(CancellationToken cancelToken)
		{
			// Completed with false if loading is cancelled, so the final await on this task cannot
			// hang after cancellation.
			_videoShowing = new TaskCompletionSource<bool>();
			cancelToken.Register(() => _videoShowing.TrySetResult(false));

			// A reload replaces the monitor, so the one from a previous load is disposed first.
			ElementCreationMonitor?.Dispose();
			ElementCreationMonitor = new ElementCreationMonitor(_memoryManager);

			try
			{
				RegisterForPlaybackManagerEvents();

				InitializePlaybackManagerTimers();

				bool dataSourceSetSuccessfully = await SetUpDataSource();

				bool haveAnyDataInterfaces = _cellDataSourceHelper.SelectedDataInterfaces.Any();

				HasVideo = (DataSource != null);

				// Full video setup needs all of these: a successful setup, a real (non-null) data
				// source and at least one selected data interface.
				if (dataSourceSetSuccessfully && DataSource != null && !(DataSource is NullDataSource) && haveAnyDataInterfaces)
				{
					// Start audio loading before tucson controller, since SetPluginProperties for audio takes a long time
					// This also starts a popup to notify users that audio has started
					InitializeAudioViewModel();

					await LoadTucsonController();

					if (_syncPlaybackManager != null)
					{
						// Commands are suspended only while the restore starts; it is not awaited,
						// so the rest of the sync restore runs after the suspension is disposed.
						using (SyncPlaybackManager.StartSuspendCommands())
						{
							RestoreSyncPlaybackState().RunAsync();
						}
					}

					// Playback commands stay suspended until the saved single-cell playback state
					// has been fully restored.
					using (this.PlaybackManager.StartSuspendCommands())
					{
						await RestoreSinglePlaybackState();
					}

					VideoStatsViewModel.DataInterfaces = _cellDataSourceHelper.SelectedDataInterfaces;

					// Cancellation is checked after each long await so a cancelled load stops
					// before touching PTZ or timers.
					if (cancelToken.IsCancellationRequested)
					{
						IsCancelled = true;
						return;
					}

					// Started without awaiting so that loading the PTZ controller and restoring
					// the PTZ mode run while the video comes up; it is awaited further down.
					Task videoLoadTask = OnVideoLoaded(cancelToken);

					await LoadPtzController();

					if (cancelToken.IsCancellationRequested)
					{
						IsCancelled = true;
						return;
					}

					await RestorePreviousPtzMode(cancelToken);

					if (cancelToken.IsCancellationRequested)
					{
						IsCancelled = true;
						return;
					}

					await videoLoadTask;

					if (cancelToken.IsCancellationRequested)
					{
						IsCancelled = true;
						return;
					}

					// Runs only after the video task has completed.
					_mousePtzManager?.AdjustCapabilitiesFor(DataSource);

					// A cell info of null also gives a non-zero result here, so this line is
					// reached with a null cell info; a zero loop time means no replay loop.
					if (_cellInfo?.LoopTime != TimeSpan.Zero)
					{
						// Each period the loop handler seeks back to the play anchor on the UI
						// scheduler.
						_loopTimer = _schedulerFactory.GetUIScheduler()?.SchedulePeriodic(_cellInfo.LoopTime, LoopTimerExpired);
					}
				}
				else
				{
					// A null source or no selected interfaces still gets the null player, and the
					// showing task is completed at once so the final await returns.
					if (DataSource is NullDataSource || !haveAnyDataInterfaces)
					{
						_videoShowing.TrySetResult(false);
						await LoadTucsonController(); // go ahead and add the null player since we were unable to setup the data source
					}
					else if (Element != null && !ElementCreationMonitor.IsCreated)
					{
						ElementCreationMonitor.OnCreated(Element);
					}

					UpdateOverlayVisibility();
					IsLoading = false;

					// Selected interfaces exist but the data source was not set up, so the failure
					// is reported as unauthorized.
					if (haveAnyDataInterfaces)
					{
						// We couldn't setup the datasource successfully, most likely because of RBAC denying permissions
						PermissionError = true;
						StreamErrorMessage = new AdHocStreamErrorMessage(StreamError.Unauthorized, TucsonController?.IsLive() ?? false);
					}
				}

				if (cancelToken.IsCancellationRequested)
				{
					IsCancelled = true;
					return;
				}

				SetOverlayVisibility(this.ShowCameraNameAndDateStamp);
				SetImmersivePositionIndicator(_workspaceManager.UserPreferences?.ShowImmersivePositionIndicator ?? false);
				SetAggregatedSiteTooltipText();

				// Permissions are read per system of the data source; a null data source passes a
				// null system id.
				HasAddBookmarkPermission = await _bookmarkManager.GetHasAddBookmarkPermissionAsync(true, this.DataSource?.SystemId);
				HasDeleteBookmarkPermission = await _bookmarkManager.GetHasDeleteBookmarkPermissionAsync(true, this.DataSource?.SystemId);
				HasExportPermission = await _securityManager.Repository.HasAddExportPermission(DataSource?.SystemId);

				// The base load runs only after the overlays and permissions are set.
				await base.LoadCellContentAsyncInternal(cancelToken);

				await _videoShowing.Task;
			}
			catch (TaskCanceledException ex)
			{
				IsCancelled = true;
				Log.InfoException("Cell load was cancelled.", ex);
			}
			catch (Exception ex)
			{
				Log.WarnException("Error loading cell content.", ex);
			}
			finally
			{
				// Always completed, whether the load succeeded, was cancelled or threw, so
				// anything waiting on loading is released.
				this._loadingSource.TrySetResult(true);

				// we don't want to mark the collab as being dirty if this cell was loaded when initializing a saved collab.
				ParentTabViewModel?.TabModeViewModel?.ParentTabViewModel?.CheckIsDirty();

				// A load that ended without the cell being loaded is treated as cancelled.
				if (!IsLoaded && !IsCancelled)
				{
					IsCancelled = true;
				}
			}
		}

		/// <summary>
		/// Seeks back to the anchor only while an anchor other than the Unix epoch and a
		/// non-default VCR mode are both set and speed is positive; a positive speed check alone
		/// never stops the loop.
		/// </summary>
		private void LoopTimerExpired()
		{
			ISerPlaybackState playbackState = this._playbackManager?.GetPlaybackState();
			// With no anchor or no VCR mode the loop has nothing to return to, so the timer is
			// dropped.
			if (playbackState?.PlayParameter?.Anchor != Instant.FromUnixTimeMilliseconds(0) &&
			    playbackState?.VcrMode != default(VcrMode))
			{
				if (playbackState.Speed > 0)
				{
					Instant anchor = playbackState.PlayParameter.Anchor;
					_playbackManager.Seek(anchor.ToDateTimeUtc(), true);
				}
			}
			else
			{
				DisposeLoopTimer();
			}
		}

		/// <summary>
		/// Zeroing the saved loop time keeps a later load from restarting the loop; the empty
		/// disposable makes further calls harmless.
		/// </summary>
		private void DisposeLoopTimer()
		{
			this.CellInfo.LoopTime = TimeSpan.Zero;
			_loopTimer.Dispose();
			_loopTimer = Disposable.Empty;
		}

		public async Task UpdateDeleteBookmarkPermission()
		{
			HasDeleteBookmarkPermission = await _bookmarkManager.GetHasDeleteBookmarkPermissionAsync();
		}

		/// <summary>
		/// Initializes the audio view model.
		/// </summary>
		private void InitializeAudioViewModel()
		{
			try
			{
				// Audio auto-plays when the cell is not muted or auto-start is on; a missing
				// preference counts as on.
				bool autoPlayAudio = !this.CellInfo.IsMuted || (_workspaceManager?.UserPreferences?.AutoStartAudio ?? true);

				// If user gave us focus, auto play if the option is either click or both
				if (autoPlayAudio &&
				    _workspaceManager?.UserPreferences?.AutoPlayAudioOption == AutoPlayAudioOptions.Click &&
				    IsSelected == false)
				{
					autoPlayAudio = false;
				}

				VideoQuality currentQuality = GetVideoQuality();

				this.AudioViewModel.Initialize(DataSource, autoPlayAudio, this.CellInfo, currentQuality);
			}
			catch (InvalidOperationException ex)
			{
				Log.Error("Could not initialize audio.", ex);
			}
			catch (DataSourceNotFoundException ex)
			{
				Log.Error("Could not find audio datasource.", ex);
			}
			catch (DataInterfaceNotFoundException ex)
			{
				Log.Error("Could not find audio data interface.", ex);
			}
			catch (NullReferenceException ex)
			{
				Log.Error("An error occured while trying to initialize audio.", ex);
			}
		}

		private async Task LoadPtzController()
		{
			// Detached before loading so the handler is never attached twice across reloads, then
			// attached again on the loaded controller.
			CellPtzHelper.PtzController.ImmersiveCellLayoutChanged -=
				this.PtzController_OnImmersiveCellLayoutChanged;

			await CellPtzHelper.LoadPtzController(DataSource, DataInterface).ConfigureAwait(false);

			CellPtzHelper.PtzController.ImmersiveCellLayoutChanged +=
				this.PtzController_OnImmersiveCellLayoutChanged;

			NotifyPropertyChanged(() => IsPresetAvailable);

			// Auto PTZ mode is a one-shot request; it is cleared after this load whether or not
			// PTZ was activated.
			if (!IsInPtzMode && DataSource.IsPTZ && AutoPtzMode)
			{
				ExecuteActivatePtzCommand();
			}

			AutoPtzMode = false;
		}

		public async Task RestorePtzState(int ptzStatus, ISerPtzState ptzState)
		{
			if(Element == null)
				return; // if the cell is unloaded, there's no reason to fix the off screen settings

			// Resetting the counter and setting the restoring flag makes the state-change check
			// report no change while the restore runs.
			_delayDigitalPtzStateChangeCheck = 0;
			_restoringPtzState = true;

			try
			{
				if (CellInfo != null)
				{
					CellInfo.PreviousPtzStatus = ptzStatus;
					CellInfo.PreviousPtzState = ptzState;

					// When the current mode differs from the saved one, the current mode is turned
					// off before the saved one is restored.
					if ((CameraPtzStatus)Status != (CameraPtzStatus)CellInfo.PreviousPtzStatus)
					{
						if (Status == CameraPtzStatus.DigitalPTZ)
						{
							await DeactivateDigitalPtz();
						}
						else if (Status == CameraPtzStatus.PTZ)
						{
							await DeactivatePtz();
						}

						await TryToRestorePreviousPtzMode();
					}
					else if (CellInfo?.PreviousPtzState != null)
					{
						CellPtzHelper?.PtzController?.RestorePtzState(CellInfo?.PreviousPtzState);
					}

					await LinkedPtzHelper.RestoreState(CellInfo);
				}
			}
			catch (Exception ex)
			{
				Log.DebugException(ex);
			}
			finally
			{
				// Cleared even on failure, or the state-change check would report no change from
				// then on.
				_restoringPtzState = false;
			}
		}

		private async Task TryToRestorePreviousPtzMode()
		{
			// Give the user time to waitMs for snapshots before abandoning effort
			CancellationTokenSource cancelTokSrc = new CancellationTokenSource();
			try
			{
				// Bounded by the snapshot wait; on timeout the token is cancelled so the
				// still-running restore stops waiting for a snapshot.
				await RestorePreviousPtzMode(cancelTokSrc.Token).WithTimeout(MAX_SNAPSHOT_WAIT);
			}
			catch (TaskCanceledException)
			{
				cancelTokSrc.Cancel();
			}
		}

		private async Task RestorePreviousPtzMode(CancellationToken cancelToken)
		{
			// Set again only when digital PTZ has to wait for the visual element.
			_restorePreviousPtzMode = false;
			switch ((CameraPtzStatus)CellInfo.PreviousPtzStatus)
			{
				case CameraPtzStatus.None:
					CellPtzHelper?.PtzController?.RestorePtzState(CellInfo.PreviousPtzState);
					break;
				case CameraPtzStatus.PTZ:
					ExecuteActivatePtzCommand();
					break;
				case CameraPtzStatus.DigitalPTZ:
					//We need to have the visual element ready to go before trying to activate the PTZ
					if (this.Element == null)
					{
						// Without an element, digital PTZ cannot be activated yet, so the request
						// is flagged to be done later.
						_restorePreviousPtzMode = true;
					}
					else
					{
						ExecuteActivateDigitalPtzCommand();

                        //wait for Status to be set to DigitalPTZ
                        for (int waitMs = 0; waitMs < Constants.MaxWaitForExecuteActivateDigitalPtzCommandMs; waitMs += 10)
                        {
                            // 1. We need to wait a bunch for the reset to complete
                            // 2. The zoom will usually snap back to normal zoom
                            // 3. unless we set it up to be above some zoom threshold
                            if (this.Status == CameraPtzStatus.DigitalPTZ)
                            {
                                // wait for zoom map to reset
                                await Task.Delay(Constants.MaxWaitForZoomMapResetMs);
                                break;
                            }
                            else
                            {
                                await Task.Delay(10);
                            }
                        }

                        if (TucsonController != null)
						{
							// The saved state is applied only after video has been added, so it
							// lands on a live view.
							await TucsonController.VideoAdded;

                            if (ZoomMapViewModel?.ShowPictureInPicture ?? false)
                            {
	                            // Immersive devices skip the snapshot refresh for the
	                            // picture-in-picture map.
	                            if (DataSource?.DeviceInfo?.IsImmersive != true)
	                            {
		                            await ZoomMapViewModel.UpdateSnapshot(cancelToken);
	                            }
                            }

							CellPtzHelper.PtzController.RestorePtzState(CellInfo.PreviousPtzState);
						}
					}

					break;
			}

			await LinkedPtzHelper.RestoreState(CellInfo);
		}

		/// <summary>
		/// Called everytime the cell is added. Sees if the digital PTZ state was changed due to the zoom map slider
		/// Or due to the active applicaiton.
		/// </summary>
		/// <returns><c>true</c> if [has digital PTZ state changed]; otherwise, <c>false</c>.</returns>
		public bool HasDigitalPtzStateChanged()
		{
			bool notify = false;
			if (_restoringPtzState)
			{
				return false;
			}

			// The first three checks after a reset always report no change, giving a restore time
			// to settle.
			if (_delayDigitalPtzStateChangeCheck < 3)
			{
				_delayDigitalPtzStateChangeCheck++;
				return false;
			}

			if (this.CellInfo != null)
			{
				// Entering digital PTZ arms a one-time notice; leaving it afterwards reports a
				// change and clears the saved state.
				if (!_notifyAtDigitalPTZExit && Status == CameraPtzStatus.DigitalPTZ)
				{
					_notifyAtDigitalPTZExit = true;
				}
				else if (_notifyAtDigitalPTZExit && Status != CameraPtzStatus.DigitalPTZ)
				{
					_notifyAtDigitalPTZExit = false;
					CellInfo.PreviousPtzState = null;
					_delayDigitalPtzStateChangeCheck = 0;
					return true;
				}

				// A mode that differs from the saved one counts as a change and restarts the
				// settle delay.
				if (CellInfo.PreviousPtzStatus != (int)Status)
				{
					_delayDigitalPtzStateChangeCheck = 0;
					return !_restoringPtzState;
				}
				if ((CameraPtzStatus)Status == CameraPtzStatus.None)
				{
					CellInfo.PreviousPtzStatus = (int)CameraPtzStatus.None;
					CellInfo.PreviousPtzState = null;
					return false;
				}
				if ((CameraPtzStatus) Status == CameraPtzStatus.DigitalPTZ)
				{
					// we hit this if PTZ is not the same. So if Prev.Ptz.Status == none, and ptz == DigitalPTZ,we get notify == true
					if (CellPtzHelper?.PtzController != null)
					{
						if (CellInfo?.PreviousPtzState != null)
						{
							ISerPtzState state = CellPtzHelper?.PtzController?.GetPtzState();

							if (state != null)
							{// see if our ptzstate is the same as the CellInfo's (DigitalPTZ of course)

								// Within digital PTZ, only a position beyond the tab precision
								// counts as a change.
								notify = !SerPtzState.AlmostEqual(CellInfo?.PreviousPtzState, state, Constants.SerPtzStateCollabTabPrecision);
							}
						}
					}
				}
			}

			return notify;
		}

		public void BackupPtzState()
		{
			if (this.CellInfo != null)
			{
				CellInfo.PreviousPtzStatus = (int)Status;
				CellInfo.PreviousPtzState = CellPtzHelper?.PtzController?.GetPtzState();
				CellInfo.IsInLinkedPtzMode = IsInLinkedPtzMode;
				if (CellInfo.PreviousPtzState != null)
				{
					Log.Debug($"Backup coordinates: {CellInfo.PreviousPtzState.ImmersiveCoordinate.X}," +
						$"{CellInfo.PreviousPtzState.ImmersiveCoordinate.Y}," +
						$"{CellInfo.PreviousPtzState.ImmersiveCoordinate.Z}");
				}
			}
		}

		public override void GoToPresetFromDialog(string presetNumber = "")
		{
			if (!IsCellCallUpDialogVisible)
			{
				return;
			}

			// An explicit preset number wins; otherwise the dialog text box is read on the
			// dispatcher.
			if (int.TryParse(presetNumber.HasValue() ? presetNumber : Dispatcher.Dispatch(() => CellCallUpDialog.cellCallUpNumberTextBox.Text), out int number))
			{
				// Preset numbers start at 1; zero, negatives and text that does not parse are
				// ignored.
				if (number < 1)
				{
					return;
				}

				if (OnPerformingUserPlaybackAction(UserPlaybackAction.PtzPreset))
				{
					// we allow for PTZ presets to be returned to without an active PTZ Session - but we wont switch Modes if this is the case
					CellPtzHelper.PtzController.GoToPreset(number);
				}
			}
		}

		protected internal override async Task<Func<Task>> UnloadCellContentAsyncInternal(bool unloadAll)
		{
			// The loop timer is disposed on every unload, which also zeroes the saved loop time.
			DisposeLoopTimer();
			FullScreenWindow = null;
			VirtualEnvironmentManager?.UnregisterForDataSourceEvents();

			if (unloadAll)
			{
				await UnloadVideoAsync();

				await ClosePtzSessionOnRemove();

				await _cellToTabInteractionConsumer.StopPublishingPtzUpdatesAsync();
				await _cellToTabInteractionConsumer.StopPublishingDigitalPtzUpdatesAsync();
				await UnloadPtzController();
			}

			UnregisterForAllPlaybackManagerEvents();

			if (GlobalTimeSource != null)
			{
				GlobalTimeSource.OnTimeChanged -= GlobalTimeSourceOnOnTimeChanged;
			}

			if (_parentDetail != null)
			{
				Messenger.Default.Send(new WindowIsActiveChangedMessage() { IsActive = true }, _parentDetail.ParentWindowMessengerToken);
			}

			PtzConfigData?.UnloadConfigs(DataSource?.SystemId);

			// The overlay unregister is handed back to the caller to run later on the dispatcher,
			// and only when everything is unloaded.
			return unloadAll
				? async () => await Dispatcher.DispatchAsync(() => _overlayVisibility.UnregisterAll(this))
				: null as Func<Task>;
		}

		private async Task UnloadVideoAsync()
		{
			//Whatever unloading that you do before the VideoSource is set to null though,
			// make sure that it's safe for the VideoSource to be null when it occurs.

			if (this.TucsonController != null)
			{
				await CleanupTucsonController();
			}

			// Unpinning and removal run before the controller is cleared, so they must cope with a
			// null video source.
			await WorkspaceManager.UnpinCurrentAsync(this);
			await WorkspaceManager.RemoveViewType(this);

			this.TucsonController = null; // this will destroy all visuals and any unmanaged references
		}
		private async Task DeactivatePtz()
		{
			_isCellMouseEnterLocked = false;

			// we have to set this first so that Status is not PTZ when RemoveCommands()
			// is executed, so the command remover doesnt remove our PTZ commands
			Status = CameraPtzStatus.None;

			LeaveMode(CellInputMode.PtzInputMode);
			ZoomMapViewModel.ShowPictureInPicture = false;
			WantsJoystickOrKeyboardInput = false;
			await _mousePtzManager?.TurnOffMousePtz();
			if (CellPtzHelper.PtzController.ShouldSendStopOnExit)
			{
				await CellPtzHelper.Stop();
			}

			// Reset it to true, in case the device setting was changed mid ptz session
			CellPtzHelper.PtzController.ShouldSendStopOnExit = true;
			await CellPtzHelper.SwitchVideoToNormalLatencyMode();
			CellPtzHelper.PtzController.OnDeactivate();
			CurrentPtzController.PtzController = NullPtzController.Instance;
			this.ZoomMapViewModel?.StopSnapShotTimer();
		}

		private async Task DeactivateDigitalPtz()
		{
			// since these commands are per cell, we dont have to check to see if our cell was the one who
			// began PTZ mode since a cell who pressed PTZ has to be the one to stop them

			Status = CameraPtzStatus.None;
			ZoomMapViewModel.ShowPictureInPicture = false;
			ZoomMapViewModel.StopSnapShotTimer();
			await CellPtzHelper.GoToPtzHomePreset();
			await CellPtzHelper.Stop();
			CellPtzHelper.PtzController.OnDeactivate();
			CurrentPtzController.PtzController = NullPtzController.Instance;
			await _mousePtzManager.TurnOffMousePtz();
			LeaveMode(CellInputMode.PtzInputMode);
			// In playback mode the cell still takes joystick or keyboard input after digital PTZ
			// ends.
			if (!IsPlaybackMode())
				WantsJoystickOrKeyboardInput = false;
			if (this.ParentDetail?.ParentWindow != null)
			{
				// Kick back this focus to the parent window
				Dispatcher.Dispatch(() => this.ParentDetail.ParentWindow.Focus());
			}
		}

		private async Task CleanupTucsonController()
		{
			ITucsonController controller = this.TucsonController;

			if (controller != null)
			{
				// Detached before stopping so stop-time property changes do not reach this cell.
				controller.PropertyChanged -= TucsonController_PropertyChanged;

				try
				{
					// A failed stop is only logged; the controller reference is still cleared
					// below.
					await controller.Stop();
				}
				catch (Exception ex)
				{
					Log.DebugException(ex);
				}
			}

			TucsonController = null;
		}

		public override void Cleanup()
		{
			this.OnBeforeCleanup();

			// Fire-and-forget: the base cleanup runs without waiting for the async cleanup to
			// finish.
			this.CleanupAsync().RunAsync();
			base.Cleanup();
		}

		public async Task CleanupAsync()
		{
			CellInfo?.CleanUp();
			LinkedPtzHelper?.CleanUp();
			ElementCreationMonitor?.Dispose();
			await UnloadVideoAsync();
			await CleanupTucsonController();
			await UnloadPtzController();
			ZoomMapViewModel.Cleanup();
			VirtualEnvironmentManager?.CleanUp();
			DwellControlManager?.CleanUp();
			PointClickManager?.CleanUp();
			_playbackManager?.Dispose();
			UnregisterForAllPlaybackManagerEvents();
			ActionLogSubscriptionManager?.CleanUp();
			TimeGestureTracker?.CleanUp();
			CallUpDialogRequestLogicalService.Unregister(OnCallUpDialogRequestLogicalService);
			SetDigitalPtzZoomCommand.Unregister(OnSetDigitalPtzZoomCommandService);
			StopAutoPanLogicalService.Unregister(OnStopAutoPanCommandService);
			UnsubscribeToLogicalCommandServices();
			// Remove stuff from ACM
			if (VisualHelper.FindVisualChildren<CameraOverlay>(Element.Overlay.Visual).SingleOrDefault() is CameraOverlay overlay)
			{
				overlay.CleanUp();
			}
			((INotifyPropertyChanged)VideoStatsViewModel).PropertyChanged -= OverlayViewModelOnPropertyChanged;

			ExceptionCaseSent = null;
			this.OnBeforeCleanup();
		}

		private Task DisablePixelSearch()
		{
			this.PixelSearchViewModel.IsEnabled = false;
			return this.PixelSearchViewModel.Reset();
		}

		private void StartZoomUpdateIfInPtzAndZoomVisible()
		{
			if (IsPtzStatus && IsCellHoverControlsVisible)
			{
				CellPtzHelper.PtzController.Zoom.ScheduleZoomUpdate();
			}
			else
			{
				CellPtzHelper.PtzController.Zoom.StopCurrentZoomUpdate();
			}
		}

		private bool IsStreamNonFunctional()
		{
			return StreamErrorMessage.StreamError.IsStreamNonFunctional();
		}

		protected void CellVcrControlsViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// The JumpToTimePopupIsOpen property changes are forwarded to other cells; closing the
			// popup also cancels joystick jump input.
			if (string.Equals(e.PropertyName, "JumpToTimePopupIsOpen"))
			{
				// Pass jump to playback popup state as a message for other cell overlay manipulation.
				Messenger.Default.Send(new JumpToTimePopupChangeMessage(this.CellVcrControlsViewModel.JumpToTimePopupIsOpen));

				if (this.CellVcrControlsViewModel.JumpToTimePopupIsOpen == false)
				{
					this.JumpToJoystickHandler.Cancel();
				}
			}
		}

		#endregion

		#region Sync Playback

		/// <summary>
		/// Returns true if the cell is able to join a sync playback group.
		/// </summary>
		protected bool CanExecuteJoinSyncPlaybackGroupCommand(Storyboard deniedStoryboard)
		{
			// Manual joining is blocked while auto-sync mode is on and when the cell is already a
			// member.
			return _syncPlaybackManager != null
			       && _syncPlaybackManager.IsAutoSyncModeEnabled == false
			       && _syncPlaybackManager.IsMemberOfSyncPlaybackGroup(this) == false;
		}

		/// <summary>
		/// Unblocks the cell and adds it to the sync playback group, if it is able to join the group. Removes
		/// any cells in that group queued in the rebase queue. Broadcasts the state of the current member cells
		/// in the sync playback group.
		/// </summary>
		protected void ExecuteJoinSyncPlaybackGroupCommand(Storyboard deniedStoryboard)
		{
			if (!OnPerformingUserPlaybackAction(UserPlaybackAction.JoiningSyncPlayback))
			{
				return;
			}

			// The group's owner answers through the callback; a refusal plays the denied
			// storyboard, if one was found.
			Messenger.Default.Send(new JoinSyncPlaybackGroupMessage(this, result =>
			{
				if (result == false)
				{
					deniedStoryboard?.Begin();
					return;
				}

				CollaborationWatcher.OnCollaborationAction();
			}), GetTabMessageToken());
		}

		/// <summary>
		/// Returns true if the cell is able to leave a sync playback group.
		/// </summary>
		protected bool CanExecuteLeaveSyncPlaybackGroupCommand(Storyboard deniedStoryboard)
		{
			return _syncPlaybackManager != null
			       && _syncPlaybackManager.IsAutoSyncModeEnabled == false
			       && _syncPlaybackManager.IsMemberOfSyncPlaybackGroup(this);
		}

		/// <summary>
		/// Leaves the sync playback group, if it is allowed. Broadcasts the state of the current member cells
		/// in that sync playback group.
		/// </summary>
		protected void ExecuteLeaveSyncPlaybackGroupCommand(Storyboard deniedStoryboard)
		{
			LeaveSyncPlaybackGroup(deniedStoryboard);
		}

		/// <summary>
		/// Leaves the sync playback group, if it is allowed. Broadcasts the state of the current member cells
		/// in that sync playback group.
		/// </summary>
		private void LeaveSyncPlaybackGroup(Storyboard deniedStoryboard, bool isUserAction = true)
		{
			// Non-user leaves skip the playback-action gate.
			if (isUserAction && !OnPerformingUserPlaybackAction(UserPlaybackAction.LeavingSyncPlayback))
			{
				return;
			}

			Messenger.Default.Send(new LeaveSyncPlaybackGroupMessage(this, true, () =>
			{
				CollaborationWatcher.OnCollaborationAction();
			}), GetTabMessageToken());
		}

		private async Task ExecuteStorageSourceChangedCommand()
		{
			await UpdateDataSourceStorage();
			await this.ReloadCellContentAsync(null);
		}

		private Task ExecuteRemoveSelfDowngradeCommand()
		{
			return TucsonController?.RestoreVideoQuality() ?? Task.CompletedTask;
		}

		public void ToggleSyncPlaybackGroup()
		{
			Storyboard deniedStoryboard = null;
			if (Element?.Overlay != null)
			{
				try
				{
					foreach (Grid grid in ((DependencyObject)Element.Overlay.Visual).FindVisualChildren<Grid>())
					{
						// The denied animation lives in the overlay's top-left controls grid; a
						// missing grid leaves it null, which the join handles.
						if ("LeftTopControlsGrid".Equals(grid.Name))
						{
							deniedStoryboard = (Storyboard)grid.TryFindResource("JoinSyncPlaybackDeniedStoryboard");
							break;
						}
					}
				}
				catch (Exception ex)
				{
					Log.DebugException(ex);
				}
			}

			if (TucsonController?.IsPartOfSyncPlaybackGroup ?? false)
			{
				ExecuteLeaveSyncPlaybackGroupCommand(deniedStoryboard);
			}
			else
			{
				ExecuteJoinSyncPlaybackGroupCommand(deniedStoryboard);
			}
		}

		public override bool IsLoading
		{
			get => _isLoading;
			set
			{
				// The spinner is updated on every set, even unchanged ones, because rebuffering
				// also drives it.
				TucsonController?.ShowHideSpinner(value || IsBlockedForRebuffering);
				if (_isLoading == value)
				{
					return;
				}

				// A sticky load ignores attempts to clear the loading flag.
				if (!value && _isStickyLoading)
				{
					return;
				}

				_isLoading = value;
				Dispatcher.Dispatch(() => NotifyPropertyChanged(() => IsLoading));
				ActivatePtzCommand.RaiseCanExecuteChanged();
			}
		}

		/// <summary>
		/// Reports 100 when there is no controller, so no buffering is shown.
		/// </summary>
		public int BufferingPercent => TucsonController?.BufferingPercent ?? 100;
		#endregion
	}
}
