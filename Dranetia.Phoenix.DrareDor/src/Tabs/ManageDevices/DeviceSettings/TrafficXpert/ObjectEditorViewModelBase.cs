/*
 * Runs the editor screen where analytic behavior objects are drawn over frames from a device's
 * video data source, and tracks whether those edits need saving. The constructor builds the
 * commands, starts the subclass's LoadAnalyticBehaviorsAsync and prepares a two-second timer.
 * StartVideoAsync replaces any open MJPEG data session, waits for a first frame and then starts
 * the timer, whose ticks fetch frames through LoadSnapshotAsync. The jump commands move that
 * session to a past time or back to live, and TimeStamp holds the position shown. Designer
 * commands edit the selected session's behaviors and mark it dirty, which enables the save
 * command; subclasses supply saving, loading, new objects and message texts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl;
using Dranetia.Phoenix.Common.Components.ObjectDetectionDesignerControl.Events;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Events;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Extensions.NumericExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Resources;
using Timer = System.Timers.Timer;
using ElapsedEventArgs = System.Timers.ElapsedEventArgs;
using ElapsedEventHandler = System.Timers.ElapsedEventHandler;
using System.Windows.Controls;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Common.Analytics;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert
{
	public abstract class ObjectEditorViewModelBase : CommonViewModelBase, ITimeJumpBarViewModel
	{
		protected readonly ISerenityClientService _serenityClient;
		protected readonly IGlobalWindowManager _globalWindowManager;

		/// <summary>
		/// Each tick calls LoadSnapshotAsync; StartVideoAsync stops it while a session is rebuilt
		/// and starts it again afterwards.
		/// </summary>
		private readonly Timer _snapshotRefreshTimer;

		/// <summary>
		/// Tick period of the snapshot timer, in milliseconds.
		/// </summary>
		private static double SNAPSHOT_REFRESH_INTERVAL_MS= 2000;

		/// <summary>
		/// Longest wait for one JPEG frame before that fetch counts as a failure.
		/// </summary>
		private static TimeSpan SNAPSHOT_TIMEOUT = TimeSpan.FromSeconds(2);
		/// <summary>
		/// Longest wait for a jump or go-live before the jump-failed dialog is shown.
		/// </summary>
		private static TimeSpan JUMP_TIMEOUT = TimeSpan.FromSeconds(5);

		/// <summary>
		/// Quality value requested when the MJPEG data session is created.
		/// </summary>
		private static int SNAPSHOT_QUALITY = 1;

		/// <summary>
		/// A fetch error count above this, with no frame received yet, switches to the
		/// video-not-available message and closes the session.
		/// </summary>
		private static int MAX_ERROR_COUNT = 10;
		/// <summary>
		/// Starting designer width, kept until the first snapshot supplies its own pixel width.
		/// </summary>
		private static int MAX_XRESOLUTION = 2048;

		/// <summary>
		/// Baseline that GetIsDirty compares the selected session against; null means no saved
		/// state exists, so any selected session counts as dirty.
		/// </summary>
		protected AnalyticSessionModel _originalAnalyticSession;
		private IList<AnalyticSessionModel> _analyticSessions = new List<AnalyticSessionModel>();
		private AnalyticSessionModel _selectedAnalyticSession;
		private AnalyticBehaviorModel _selectedAnalyticBehavior;
		protected DeviceSettingGroupModel _settingGroup;
		private DrareDorDataSourceModel _dataSource;
		/// <summary>
		/// The designer's current multi-selection, as passed in by the selection-changed command.
		/// </summary>
		private IList _selectedAnalyticBehaviors;
		private int _designerXResolution = MAX_XRESOLUTION;
		private int _designerYResolution;
		private double _scaleFactor = 1;
		private double _aspectRatio;
		/// <summary>
		/// True while a selection arriving from the designer is being applied, so
		/// OnSelectedAnalyticBehaviorChanged leaves the behaviors' IsSelected flags as the designer
		/// set them.
		/// </summary>
		private bool _ignoreSelectionSync;
		private CancellationTokenSource _sessionCancellationSource;
		private ISerDataSession _serDataSession;
		/// <summary>
		/// Wall-clock UTC time of the last TimeStamp assignment; LoadSnapshotAsync adds the time
		/// elapsed since then to a past timestamp during playback.
		/// </summary>
		private DateTime? _lastSuccessfulSync;
		private int _consecutiveDataSessionErrors;
		private int _consecutiveThumbnailErrors;
		/// <summary>
		/// Guards StartDataSessionAsync so a second call made while one is still in progress
		/// returns at once.
		/// </summary>
		private bool _startingDataSession;
		private bool _isLoading;
		private DateTime? _timeStamp;
		private bool _showSpinner;
		private BitmapSource _snapshot;
		private bool _jumpToTimePopupIsOpen;
		private String _errorMessage;
		private bool _isJumping;
		/// <summary>
		/// True after any designer edit; null means GetIsDirty must compare against the original
		/// session. It is reset to null when the selected session changes.
		/// </summary>
		protected bool? _cachedIsDirty;

		protected abstract string JumpFailedTitle { get; }
		protected abstract string JumpFailedMessage { get; }
		protected abstract string VideoNotAvailableMessage { get; }
		protected abstract string DeleteObjectSingleMessage { get; }
		protected abstract string DeleteObjectPluralMessage { get; }
		protected abstract string DeleteObjectTitle { get; }

		public ObjectEditorViewModelBase(IGlobalWindowManager windowMgr, ISerenityClientService serenityService,
			DeviceSettingGroupModel settingGroup, IList<ICanConfig> devices, JumpToPopupViewModel jumpToPopupViewModel)
		{
			_serenityClient = serenityService;
			_globalWindowManager = windowMgr;
			_settingGroup = settingGroup;

			SaveSettingsCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSaveSettingsCommand, CanExecuteSaveSettingsCommand);
			CancelSettingsCommand = new RelayCommand<ICloseable>(ExecuteCancelSettingsCommand);
			NewItemCommand = new RelayCommand<Point?>(ExecuteNewItemCommand);
			DeleteCommand = new RelayCommand(ExecuteDeleteCommand);
			DeletePointCommand = new RelayCommand<object>(ExecuteDeletePointCommand);
			DeleteItemCommand = new RelayCommand<object>(ExecuteDeleteItemCommand);
			DragPointCompletedCommand = new RelayCommand<DragPointCompletedRoutedEventArgs>(ExecuteDragPointCompletedCommand);
			UpdateScaleFactorCommand = new RelayCommand<DependencyPropertyChangedEventArgs>(ExecuteUpdateScaleFactorCommand);
			SelectionChangedCommand = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteSelectionChangedCommand);
			ItemsMovedCommand = new RelayCommand<ItemsListRoutedEventArgs>(ExecuteItemsMovedCommand);
			SkipBackCommand = new AsyncDelegateCommand(ExecuteSkipBackCommand, CanExecuteSkipBackCommand);
			GoLiveCommand = new AsyncDelegateCommand(ExecuteGoLiveCommand, CanExecuteGoLiveCommand);
			JumpToTimeCommand = new AsyncDelegateCommand<DateTimeEventArgs>(ExecuteJumpToTimeCommand, CanExecuteJumpToTimeCommand);
			CloseJumpToTimeCommand = new RelayCommand(ExecuteCloseJumpToTimeCommand, CanExecuteCloseJumpToTimeCommand);
			JumpToPopupModel = jumpToPopupViewModel;
			
			_snapshotRefreshTimer = new Timer(SNAPSHOT_REFRESH_INTERVAL_MS);
			_snapshotRefreshTimer.Elapsed += OnSnapshotRefreshTimerElapsed;
			// Loading runs in the background; the constructor returns before behaviors are loaded.
			LoadAnalyticBehaviorsAsync().RunAsync();
		}

		/// <summary>
		/// Timer handler; async void, so it does not wait for the fetch before returning to the
		/// timer.
		/// </summary>
		private async void OnSnapshotRefreshTimerElapsed(object sender, ElapsedEventArgs e)
		{
			await LoadSnapshotAsync();
		}

		public override void Cleanup()
		{
			// The timer is torn down only after the data session is deleted, so ticks can still
			// run during that delete; base.Cleanup runs straight away without waiting for either
			// step.
			StopDataSessionAsync()
				.ContinueWith(t =>
				{
					_snapshotRefreshTimer.Stop();
					_snapshotRefreshTimer.Elapsed -= OnSnapshotRefreshTimerElapsed;
					_snapshotRefreshTimer.Dispose();
				}).RunAsync();
			base.Cleanup();
		}

		public bool? DialogResult { get; set; }

		public AnalyticSessionModel SelectedAnalyticSession
		{
			get { return _selectedAnalyticSession; }
			set
			{
				// A different session invalidates the cached dirty flag, so the next GetIsDirty
				// call compares again.
				if (Set(ref _selectedAnalyticSession, value))
					_cachedIsDirty = null;
			}
		}

		public AnalyticBehaviorModel SelectedAnalyticBehavior
		{
			get { return _selectedAnalyticBehavior; }
			set
			{
				if (Set(ref _selectedAnalyticBehavior, value))
					OnSelectedAnalyticBehaviorChanged();
			}
		}

		public IList SelectedAnalyticBehaviors
		{
			get { return _selectedAnalyticBehaviors; }
			private set { Set(ref _selectedAnalyticBehaviors, value); }
		}

		public DrareDorDataSourceModel DataSource
		{
			get { return _dataSource; }
			set { Set(ref _dataSource, value); }
		}

		public int DesignerXResolution
		{
			get { return _designerXResolution; }
			private set
			{
				if (Set(ref _designerXResolution, value))
					UpdateDesignerYResolution();
			}
		}

		public int DesignerYResolution
		{
			get { return _designerYResolution; }
			private set { Set(ref _designerYResolution, value); }
		}

		/// <summary>
		/// Returns true at once after an edit; with no session there is nothing to save; with no
		/// original every session is new; otherwise the session's Equals decides.
		/// </summary>
		public bool GetIsDirty()
		{
			if (_cachedIsDirty == true)
				return true;

			if (SelectedAnalyticSession == null)
				return false;

			if (SelectedAnalyticSession != null && _originalAnalyticSession == null)
				return true;

			return !SelectedAnalyticSession.Equals(_originalAnalyticSession);
		}

		public bool IsLoading
		{
			get { return _isLoading; }
			set { Set(ref _isLoading, value); }
		}

		public bool ShowSpinner
		{
			get { return _showSpinner; }
			set { Set(ref _showSpinner, value); }
		}

		/// <summary>
		/// Live means no playback timestamp; JumpAsync returns null for live and so clears it.
		/// </summary>
		public bool IsLive
		{
			get
			{
				return !_timeStamp.HasValue;
			}
		}

		public DateTime? TimeStamp
		{
			get
			{
				return _timeStamp;
			}
			set
			{
				// IsLive depends on the timestamp, so its change is announced here as well.
				if (Set(ref _timeStamp, value))
					NotifyPropertyChanged(nameof(IsLive));
				// Updated on every assignment, including an unchanged value, so playback time is
				// always advanced from the latest sync.
				_lastSuccessfulSync = DateTime.UtcNow;
			}
		}

		public BitmapSource Snapshot
		{
			get { return _snapshot; }
			private set
			{
				if (Set(ref _snapshot, value) && value != null)
				{
					// Aspect ratio is set before X; for a 1920x1080 frame the ratio 1.777 first
					// gives Y = 2048 / 1.777 = 1152 from the old width, then X = 1920 recomputes Y
					// as 1080.
					AspectRatio = (double)_snapshot.PixelWidth / _snapshot.PixelHeight;
					DesignerXResolution = _snapshot.PixelWidth;
				}
			}
		}

		public string ErrorMessage
		{
			get { return _errorMessage;  }
			private set { Set(ref _errorMessage, value); }
		}

		public bool JumpToTimePopupIsOpen
		{
			get { return _jumpToTimePopupIsOpen; }
			set { Set(ref _jumpToTimePopupIsOpen, value);}
		}

		public JumpToPopupViewModel JumpToPopupModel { get; }
				
		public bool IsJumping
		{
			get { return _isJumping; }
			set { Set(ref _isJumping, value); }
		}

		public double ScaleFactor
		{
			get { return _scaleFactor; }
			private set
			{
				if (Set(ref _scaleFactor, value))
					UpdateScaleFactors();
			}
		}

		public double AspectRatio
		{
			get { return _aspectRatio; }
			private set
			{
				if (Set(ref _aspectRatio, value))
					UpdateDesignerYResolution();
			}
		}

		/// <summary>
		/// Both are null when no session is selected.
		/// </summary>
		protected string DataSourceId { get { return SelectedAnalyticSession?.DataSourceId; } }
		protected IList<AnalyticBehaviorModel> AnalyticBehaviors { get { return SelectedAnalyticSession?.AnalyticBehaviors; } }
		
		private bool _isSaveInProgress;
		public bool IsSaveInProgress
		{
			get { return _isSaveInProgress; }
			set { Set(ref _isSaveInProgress, value); }
		}

		public ICommand NewItemCommand { get; }
		public ICommand DeleteCommand { get; }
		public ICommand DeletePointCommand { get; }
		public ICommand DeleteItemCommand { get; }
		public ICommand DragPointCompletedCommand { get; }
		public ICommand UpdateScaleFactorCommand { get; }
		public ICommand SelectionChangedCommand { get; }
		public ICommand ItemsMovedCommand { get; }
		public IAsyncCommand GoLiveCommand { get; private set; }
		public IAsyncCommand<DateTimeEventArgs> JumpToTimeCommand { get; private set; }
		public IAsyncCommand SkipBackCommand { get; private set; }
		public ICommand CloseJumpToTimeCommand { get; private set; }
		public RelayCommand<ICloseable> SetResolutionCommand { get; private set; }
		public RelayCommand<ICloseable> CancelResolutionCommand { get; private set; }
		public IAsyncCommand SaveSettingsCommand { get; private set; }
		public RelayCommand<ICloseable> CancelSettingsCommand { get; private set; }
		
		protected abstract Task ExecuteSaveSettingsCommand(ICloseable window);
		protected abstract Task LoadAnalyticBehaviorsAsync();
		protected abstract AnalyticBehaviorModel NewAnalyticBehaviorModel(Point cursorPoint);

		private void ExecuteCancelSettingsCommand(ICloseable window)
		{
			window.Close();
		}

		private bool CanExecuteSaveSettingsCommand(ICloseable window)
		{
			// Save stays disabled while a save runs or when nothing differs from the original.
			return !IsSaveInProgress && GetIsDirty();
		}

		private bool CanExecuteGoLiveCommand()
		{
			// Going live needs an open data session, a playback position that is not already live,
			// and no jump under way.
			return _serDataSession != null && !IsLive && !IsJumping;
		}

		private async Task ExecuteGoLiveCommand()
		{
			try
			{
				// A null time asks JumpAsync to go live, which returns null and so sets the view
				// back to live.
				TimeStamp = await JumpAsync(null).TimeoutAfter(JUMP_TIMEOUT);
				(GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
				(JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
			}
			catch (Exception e)
			{
				// Any failure, including a timeout, shows the same jump-failed dialog.
				Log.DebugException(e);
				_globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
			}
		}
		
		private bool CanExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
		{
			return _serDataSession != null && !IsJumping;
		}

		private async Task ExecuteJumpToTimeCommand(DateTimeEventArgs eventArgs)
		{
			try
			{
				TimeStamp = await JumpAsync(eventArgs.DateTime).TimeoutAfter(JUMP_TIMEOUT);
				(GoLiveCommand as AsyncDelegateCommand)?.RaiseCanExecuteChanged();
				(JumpToTimeCommand as AsyncDelegateCommand<DateTimeEventArgs>)?.RaiseCanExecuteChanged();
			}
			catch (TimeoutException e)
			{
				Log.DebugException(e);
				_globalWindowManager.ShowErrorDialog(JumpFailedTitle, JumpFailedMessage);
			}
			catch (Exception e)
			{
				Log.DebugException(e);
				_globalWindowManager.ShowErrorDialog(PhoenixStrings.JumpToTimeNoRecordingsTitle, PhoenixStrings.JumpToTimeNoRecordingsMessage);
			}
		}

		/// <summary>
		/// Only the session and jumping state decide this; the target time built here is not
		/// checked.
		/// </summary>
		private bool CanExecuteSkipBackCommand()
		{
			DateTime time = TimeStamp ?? DateTime.UtcNow;
			return CanExecuteJumpToTimeCommand(new DateTimeEventArgs(time.AddSeconds(-30)));
		}

		private async Task ExecuteSkipBackCommand()
		{
			// Goes 30 seconds back from the shown position, or from now when live; for example a
			// position of 10:00:00 jumps to 09:59:30.
			DateTime time = TimeStamp ?? DateTime.UtcNow;
			await ExecuteJumpToTimeCommand(new DateTimeEventArgs(time.AddSeconds(-30)));
		}

		private bool CanExecuteCloseJumpToTimeCommand()
		{
			return JumpToTimePopupIsOpen;
		}

		private void ExecuteCloseJumpToTimeCommand()
		{
			JumpToTimePopupIsOpen = false;
		}
		
		public async Task StartVideoAsync()
		{
			// Stopped first so timer ticks do not fetch frames from the session being replaced.
			_snapshotRefreshTimer.Stop();
			try
			{
				ErrorMessage = null;
				ShowSpinner = true;
				// Deletes any previous session and cancels its token before a new one is opened.
				await StopDataSessionAsync();

				try
				{
					_sessionCancellationSource = new CancellationTokenSource();
					await StartDataSessionAsync(_sessionCancellationSource.Token);
					// Polls for a first frame up to ten times, waiting a second after each miss,
					// so the designer gets its size as soon as possible.
					for (int retryCount = 0; Snapshot == null && retryCount < 10; retryCount++)
					{
						await LoadSnapshotAsync();
						if (Snapshot == null)
							await Task.Delay(1000); // allow some extra time if still not loaded
					}
				}
				catch (Exception e)
				{
					Log.DebugException(e);
				}
			}
			finally
			{
				// Restarted even when starting the session failed; ticks then return early while
				// no session exists.
				_snapshotRefreshTimer.Start();
			}
		}

		private async Task<BitmapImage> GetThumbnailImage(String dataSourceId)
		{
			if (String.IsNullOrEmpty(dataSourceId))
				return null;

			try
			{
				var result = await _serenityClient.GetSnapshot(dataSourceId);
				return result?.Image;
			}
			catch (Exception e)
			{
				Log.Error("Failed to get snapshot image.", e);
			}

			return null;
		}

		private async Task StartDataSessionAsync(CancellationToken token)
		{
			try
			{
				if (_startingDataSession)
					return;
				_startingDataSession = true;

				// Cancellation is checked after each await, because StopDataSessionAsync may have
				// run during that call.
				var dataSource = await _serenityClient.GetSerDataSource(DataSourceId, true);
				if (token.IsCancellationRequested)
				{
					Log.Debug("Cancel requested.");
					return;
				}
				// Only the data interface using the secondary stream protocol is used; without one
				// no session is opened and no error message is set.
				var actualProtocol = StreamProtocol.Secondary;
				var dataInterface = dataSource?.DataInterfaces?.FirstOrDefault(di => di.Protocol == actualProtocol);
				if (dataInterface == null)
				{
					Log.Debug($"No Secondary interface found: {dataSource?.DataInterfaces}");
					return;
				}

				var streamRequest = new SerNewMjpegDataSession { Quality = SNAPSHOT_QUALITY };
				_serDataSession = await dataInterface.CreateMjpegDataSession(streamRequest);
				if (token.IsCancellationRequested)
				{
					Log.Debug("Cancel requested.");
					return;
				}
				if (_serDataSession == null)
				{
					ErrorMessage = VideoNotAvailableMessage;
					return;
				}
				// A new session starts live, so an existing playback position is applied again to
				// keep the view at the same time.
				if (TimeStamp != null)
					TimeStamp = await JumpAsync(TimeStamp.Value);
			}
			catch (Exception e)
			{
				Log.DebugException(e);
				// Any failure here, including from that jump, leaves the video-not-available
				// message shown.
				ErrorMessage = VideoNotAvailableMessage;
			}
			finally
			{
				_startingDataSession = false;
			}
		}

		private async Task StopDataSessionAsync()
		{
			try
			{
				// Clearing the sync time and error count means a new session starts counting
				// fresh.
				_lastSuccessfulSync = null;
				_consecutiveDataSessionErrors = 0;
				// Cancelling first makes an in-flight LoadSnapshotAsync drop its frame instead of
				// showing it after the session is gone.
				if (_sessionCancellationSource != null)
					_sessionCancellationSource.Cancel();
				if (_serDataSession != null)
					await _serDataSession.DeleteAsync();
				if (_sessionCancellationSource != null)
					_sessionCancellationSource.Dispose();
			}
			catch (Exception e)
			{
				Log.DebugException(e);
			}
			finally
			{
				// Fields are cleared even when delete or dispose throws, so the next start always
				// opens a new session.
				_serDataSession = null;
				_sessionCancellationSource = null;
			}
		}
		
		private async Task LoadThumbnailAsync()
		{
			if (IsLoading || !IsLive)
				return;
			try
			{
				IsLoading = true;
				var image = await GetThumbnailImage(DataSourceId);
				if (image != null)
				{
					ErrorMessage = null;
					Snapshot = image;
					ShowSpinner = false;
					_consecutiveThumbnailErrors = 0;
				}
				else
					_consecutiveThumbnailErrors++;
			}
			catch (SerenityException e)
			{
				if (e.Code != SerenityCode.SerenityCancelled)
				{
					Log.DebugException($"{e.HttpCode} {e.Code}", e);
					_consecutiveThumbnailErrors++;
				}
			}
			catch (Exception e)
			{
				Log.DebugException(e);
				_consecutiveThumbnailErrors++;
			}
			finally
			{
				IsLoading = false;
			}
			if (Snapshot == null && _consecutiveThumbnailErrors > MAX_ERROR_COUNT)
				ErrorMessage = VideoNotAvailableMessage;
		}

		private async Task LoadSnapshotAsync()
		{
			BitmapImage snapshot = null;
			// A fetch that finds another one in progress returns, as does one with no session or a
			// cancelled session.
			if (IsLoading)
				return;
			try
			{
				if (_sessionCancellationSource?.IsCancellationRequested == true || _serDataSession == null)
					return;

				IsLoading = true;
				// After this await the session may have been deleted or cancelled by
				// StopDataSessionAsync, so both are checked again before the frame is used.
				snapshot = await _serDataSession?.GetJpegFrame().TimeoutAfter(SNAPSHOT_TIMEOUT);
				if (_serDataSession == null)
					return;
				if (_sessionCancellationSource?.IsCancellationRequested == true)
				{
					Log.Debug("Cancel requested");
					return;
				}
				if (snapshot != null)
				{
					// A live session clears the timestamp; during playback it moves forward by
					// wall time, e.g. 10:00:00 synced 2.5 s ago becomes 10:00:02.5, and the setter
					// records the new sync time.
					if (_serDataSession.IsLive)
					{
						TimeStamp = null;
					}
					else
					{
						TimeStamp = TimeStamp.Value.Add(DateTime.UtcNow.Subtract(_lastSuccessfulSync.Value));
					}
					ErrorMessage = null;
					Snapshot = snapshot;
					ShowSpinner = false;
					_consecutiveDataSessionErrors = 0;
				}
				else
					_consecutiveDataSessionErrors++;
			}
			catch (SerenityException e)
			{
				// Cancelled requests are not counted as errors, since they come from stopping the
				// session.
				if (e.Code != SerenityCode.SerenityCancelled)
				{
					Log.DebugException($"{e.HttpCode} {e.Code}", e);
					_consecutiveDataSessionErrors++;
				}
			}
			catch (Exception e)
			{
				Log.DebugException(e);
				_consecutiveDataSessionErrors++;
			}
			finally
			{
				IsLoading = false;
			}
			// Only applies before any frame has arrived: the eleventh consecutive failure shows
			// the error and deletes the session, after which ticks return early.
			if (Snapshot == null && _consecutiveDataSessionErrors > MAX_ERROR_COUNT)
			{
				ErrorMessage = VideoNotAvailableMessage;
				await StopDataSessionAsync();
			}
		}

		/// <summary>
		/// Returns null after going live, otherwise the time the session reports after saving; a
		/// false save result is raised as a Forbidden error, and a missing session throws.
		/// </summary>
		private async Task<DateTime?> JumpAsync(DateTime? time)
		{
			try
			{
				IsJumping = true;

				Log.Debug($"{time?.ToLocalTime()}");

				if (_serDataSession == null)
					throw new NullReferenceException("null _serDataSession");

				if (!time.HasValue)
				{
					await _serDataSession.GoLiveAsync();
					return null;
				}

				// Don't use both the Time property and GoLive method of IModifiableSerDataSession.
				_serDataSession.Time = time.Value;
				_serDataSession.Speed = 1;
				if (await _serDataSession.SaveAsync() == false)
					throw new SerenityException(HttpStatusCode.Forbidden);
				return _serDataSession.Time;
			}
			finally
			{
				// Runs on success and failure alike, so a jump always restarts the error counts
				// and re-enables the jump commands.
				IsJumping = false;
				_consecutiveDataSessionErrors = 0;
				_consecutiveThumbnailErrors = 0;
			}
		}

		private void OnSelectedAnalyticBehaviorChanged()
		{
			// A single selection made in code is copied to every behavior's IsSelected flag, so
			// only that one object shows as selected.
			if (!_ignoreSelectionSync)
				AnalyticBehaviors.ForEach(item => item.IsSelected = ReferenceEquals(item, SelectedAnalyticBehavior));
		}

		private void ExecuteUpdateScaleFactorCommand(DependencyPropertyChangedEventArgs args)
		{
			ScaleFactor = (double)args.NewValue;
		}

		private void ExecuteNewItemCommand(Point? cursorPoint)
		{
			// Without a cursor position the new object is created at the origin (0,0).
			var analyticBehavior = NewAnalyticBehaviorModel(cursorPoint ?? new Point());
			AnalyticBehaviors.Add(analyticBehavior);
			SelectedAnalyticBehavior = analyticBehavior;
			// The new object is selected at once and marks the session dirty.
			DesignerChanged();
		}

		private void ExecuteDragPointCompletedCommand(DragPointCompletedRoutedEventArgs args)
		{
			var movePoint = args.MovePoint;
			var insertPoint = args.InsertPoint;
			// The designer reports either a moved point or a newly inserted one; the owning object
			// applies the change, and an event with neither changes nothing.
			if (movePoint != null)
			{
				movePoint.Owner.UpdatePoint(movePoint, args.NewAbsolutePosition, args.NewRelativePosition);
				DesignerChanged();
			}
			else if (insertPoint != null)
			{
				insertPoint.Owner.InsertPoint(insertPoint, args.NewAbsolutePosition, args.NewRelativePosition);
				DesignerChanged();

			}
		}

		private void ExecuteDeletePointCommand(object args)
		{
			var point = args as ObjectDetectionRelativePoint;
			if (point != null)
			{
				point.Owner.DeletePoint(point);
				DesignerChanged();
			}
		}

		private void ExecuteDeleteItemCommand(object args)
		{
			var item = args as AnalyticBehaviorModel;
			// Selection and dirty state change only when the object really was in the list.
			if (item != null && AnalyticBehaviors.Remove(item))
			{
				FixSelectionAfterDelete();
				DesignerChanged();
			}
		}

		/// <summary>
		/// NaN marks an axis that needs no shift; for points at X = -5 and X = -20 the X shift
		/// becomes 20, so all points move right and the farthest lands on 0.
		/// </summary>
		protected IList<Point> EnsureFullyOnDesigner(IList<Point> points)
		{
			// NOTE: Points can be dragged with the mouse outside the designer
			// (and similar) The designer doesn't deal well with this, so use
			// this function to try to bring the points back into the designer.

			double applyXOffset = double.NaN;
			double applyYOffset = double.NaN;

			foreach (Point p in points)
			{
				if (p.X < 0)
				{
					applyXOffset = Math.Max(applyXOffset.IfNaN(0), -p.X);
				}
				else if (p.X > DesignerXResolution)
				{
					// Past the right or bottom edge the shift is negative; a point at X = 2060
					// with width 2048 gives a shift of -12.
					applyXOffset = Math.Min(applyXOffset.IfNaN(0), (DesignerXResolution - p.X));
				}

				if (p.Y < 0)
				{
					applyYOffset = Math.Max(applyYOffset.IfNaN(0), -p.Y);
				}
				else if (p.Y > DesignerYResolution)
				{
					applyYOffset = Math.Min(applyYOffset.IfNaN(0), (DesignerYResolution - p.Y));
				}
			}

			// With no point outside, the same list instance is returned; otherwise a new shifted
			// list.
			if (applyXOffset.IsNaN() && applyYOffset.IsNaN())
				return points;
			else
				return points.Select(p => OffsetPoint(p, applyXOffset, applyYOffset)).ToList();
		}

		/// <summary>
		/// An unset (NaN) offset leaves that coordinate unchanged.
		/// </summary>
		protected Point OffsetPoint(Point point, double xOffset, double yOffset)
		{
			return new Point(point.X + xOffset.IfNaN(0), point.Y + yOffset.IfNaN(0));
		}

		private void ExecuteDeleteCommand()
		{
			// Works on every object whose IsSelected flag is set, so a multi-selection is removed
			// after a single confirmation.
			var selected = AnalyticBehaviors.Where(i => i.IsSelected).ToList();
            if (selected.Any())
            {
                // The plural text receives the object count as its format argument; three selected
                // objects are passed as 3.
                var message = selected.Count == 1
                    ? DeleteObjectSingleMessage
                    : string.Format(DeleteObjectPluralMessage, selected.Count);

                var confirmation = _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                    DeleteObjectTitle, message, new DialogButtonCancel(), new DialogButtonDefault()));

                // Anything other than an explicit confirm, including a closed dialog, keeps the
                // objects.
                if (confirmation == true)
                {
                    foreach (var item in selected)
                    {
                        AnalyticBehaviors.Remove(item);
                    }
                    FixSelectionAfterDelete();
                    DesignerChanged();
                }
            }
        }

		private void DesignerChanged()
		{

			// The save command is re-evaluated only on the first edit; later edits find the flag
			// already set.
			if (_cachedIsDirty != true)
			{
				_cachedIsDirty = true;
				SaveSettingsCommand.RaiseCanExecuteChanged();
			}
		}

		private void FixSelectionAfterDelete()
		{
			// The multi-selection is cleared, and the single selection only if its object was
			// removed.
			SelectedAnalyticBehaviors = new List<AnalyticBehaviorModel>();
			if (SelectedAnalyticBehavior != null && !AnalyticBehaviors.Contains(SelectedAnalyticBehavior))
				SelectedAnalyticBehavior = null;
		}

		private void ExecuteSelectionChangedCommand(ItemsListRoutedEventArgs args)
		{
			_ignoreSelectionSync = true;
			try
			{
				SelectedAnalyticBehaviors = args.Items;
				// Exactly one selected item becomes the single selection; zero or several clear
				// it.
				if (args.Items.Count == 1)
					SelectedAnalyticBehavior = args.Items[0] as AnalyticBehaviorModel;
				else
					SelectedAnalyticBehavior = null;
			}
			finally
			{
				_ignoreSelectionSync = false;
			}
		}

		private void ExecuteItemsMovedCommand(ItemsListRoutedEventArgs args)
		{
			DesignerChanged();
		}

		private void UpdateScaleFactors()
		{
			// Every object receives the designer's current scale factor; the list is copied before
			// the loop.
			AnalyticBehaviors.ToList().ForEach(i => i.ScaleFactor = ScaleFactor);
		}

		private void UpdateDesignerYResolution()
		{
			// Height is width divided by aspect ratio, rounded by Convert.ToInt32; for 2048 and
			// 4:3 it is 1536. Without a known ratio the height is 0.
			if (AspectRatio > 0)
				DesignerYResolution = Convert.ToInt32(DesignerXResolution / AspectRatio);
			else
				DesignerYResolution = 0;
		}

		protected void SetDesignerProperties(int designerXResolution, int designerYResolution)
		{
			// Both sizes must be positive; the backing fields are set through Set with explicit
			// names, so the change hooks that recompute the height are skipped.
			if (designerXResolution > 0 && designerYResolution > 0)
			{
				// The ratio comes from the arguments, while both resolutions are read from the
				// selected session, which must not be null here.
				Set(ref _aspectRatio, (double) designerXResolution/designerYResolution, "AspectRatio");
				Set(ref _designerXResolution, SelectedAnalyticSession.DesignerXResolution, nameof(DesignerXResolution));
				Set(ref _designerYResolution, SelectedAnalyticSession.DesignerYResolution, nameof(DesignerYResolution));
			}
		}
	}
}
