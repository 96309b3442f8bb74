/*
 * Holds the state and wiring of a video cell view model: the constructor takes its services from a
 * VideoCellEnvironment, builds the cell's commands, helpers and child view models, and hooks their
 * events back into this class. Mouse commands and three one-shot timers decide when the hover
 * controls and the overlay are shown or hidden. PTZ start and stop events are passed on to the
 * Tucson controller, but only while the latency tool is shown. Changes to the playback mode, the
 * status and the notifications list feed the overlay refresh rate. AllowNavigation and
 * UpdateOverlayVisibility check joystick, popup, data source and plugin state before allowing
 * navigation or changing the overlay panel.
 */
using Common.Command;
using Dranetia.Phoenix.Common.Windows;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Humanizer;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Dimensions;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Audio;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Cell.Plugin;
using Dranetia.Phoenix.UI.Cell.Ptz;
using Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz;
using Dranetia.Phoenix.UI.Cell.Ptz.Mouse;
using Dranetia.Phoenix.UI.Cell.Util;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Playback;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Controls;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Core.StreamData.Schema;
using Dranetia.Phoenix.UI.Tucson.SourceManagers;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Util.Connection;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Animation;
using TaskExtensions = Dranetia.Phoenix.Common.Extensions.TaskExtensions;
using Timer = System.Timers.Timer;

namespace Dranetia.Phoenix.UI.Cell
{
	public partial class VideoCellViewModelBase : CellViewModelBase, ICanPtz, ICanMousePtz, IHaveTucsonController, IHaveSize, ICanDoPlayback, INotifyPropertyChanged, ICanCleanup, ICleanup, IEditBookmarkView, IReceiveStreamMessages, IHaveElement, ICanShutdown, IActionableItem, ICanToggleFullScreen, IHaveEscapeKeyHandler, IHaveRelays
	{
		private readonly TaskCompletionSource<bool> _loadingSource = new TaskCompletionSource<bool>();

		private bool _isLoading = true;

		private TaskCompletionSource<bool> _videoShowing = new TaskCompletionSource<bool>();

		private readonly ITucsonControllerFactory _tucsonControllerFactory;

		private readonly ISchedulerFactory _schedulerFactory;

		private readonly ICellDataSourceHelper _cellDataSourceHelper;

		private readonly CellQuickExportHelper _cellQuickExportHelper;

		private readonly ISendToHelper _sendToHelper;

		private readonly IConnectionManager _connectionManager;

		private readonly IAudioPlayer _audioPlayer;

		private readonly CellRefreshHelper _cellRefreshHelper;

		private readonly MousePtzManager _mousePtzManager;

		/// <summary>
		/// Starts as Disposable.Empty, so disposing it before a real subscription is assigned does
		/// nothing.
		/// </summary>
		private IDisposable _timestampSubscription = Disposable.Empty;

		/// <summary>
		/// AutoReset is false, so each Start fires Elapsed once, 250 ms later. The handler is
		/// attached in the constructor. System.Timers.Timer raises Elapsed on a thread-pool thread
		/// unless a SynchronizingObject is set.
		/// </summary>
		private Timer _showHoverControlsOnEnterTimer = new Timer(250.0)
		{
			AutoReset = false
		};

		/// <summary>
		/// One-shot 500 ms timer. Its handler starts it again while the controls must stay visible,
		/// so hiding is retried every 500 ms until that condition clears.
		/// </summary>
		private readonly Timer _hideHoverControlsOnLeaveTimer = new Timer(500.0)
		{
			AutoReset = false
		};

		/// <summary>
		/// One-shot 3000 ms timer that hides the hover controls after the mouse has been idle, with
		/// the same restart rule as the leave timer.
		/// </summary>
		private readonly Timer _hideHoverControlsOnQuiescenceTimer = new Timer(3000.0)
		{
			AutoReset = false
		};

		private bool _isStickyLoading;

		private bool _disconnecting;

		private RefCountDisposable _stickyLoadingDisposable;

		/// <summary>
		/// Static, so every cell shares the single cursor created by TransparentCursor.
		/// </summary>
		private static System.Windows.Input.Cursor _transparentCursor;

		private readonly IClipManager _clipManager;

		private readonly INavigationManager _navigationManager;

		private readonly IShutdownManager _shutdownManager;

		private readonly IClock _clock;

		private readonly IJoystickManager _joystickManager;

		private readonly IMemoryManager _memoryManager;

		private readonly VideoCellEnvironment _viewModelEnvironment;

		private string _memoryManagerRegistrationKey;

		private readonly IActionDelayer _alarmStatusMessageReceivedDelayer;

		/// <summary>
		/// Like _timestampSubscription, starts as Disposable.Empty, so disposing it early does
		/// nothing.
		/// </summary>
		private IDisposable _loopTimer = Disposable.Empty;

		private bool _forceDowngradedStream;

		private int _videoOutCounter;

		private bool _isFullViewEnabled;

		private Instant _timestamp;

		/// <summary>
		/// Starts as the shared NoErrorStreamMessage instance rather than null, so readers can use
		/// it without a null check.
		/// </summary>
		private IStreamErrorMessage _streamErrorMessage = NoErrorStreamMessage.Instance;

		private int _delayDigitalPtzStateChangeCheck;

		private bool _notifyAtDigitalPTZExit;

		private bool _restoringPtzState;

		private bool _restorePreviousPtzMode;

		private readonly IActionDelayer _streamStateDelayer;

		private readonly IActionDelayer _aspectRatioDelayer;

		private OnScreenDataSource _lastOnScreenDataSource;

		private bool _isCancelled;

		private bool _toggleSourceTooltip;

		private ISerDataInterface _dataInterface;

		private bool _permissionError;

		private bool _sourceOffline;

		private ISerDataSource _dataSource;

		private RefreshRate _refreshRate;

		private DataSourceThumbnailViewModel _dataSourceThumbnailViewModel;

		private bool _isPtzButtonVisible = true;

		private double _zoom = 50.0;

		private CellLayout _immersiveCellLayout = CellLayout.Quad;

		private bool _showCameraNameAndDateStamp;

		/// <summary>
		/// Weak, so the cell does not keep its element alive. Readers must handle the target having
		/// been collected.
		/// </summary>
		private WeakReference<IElement> _element;

		private bool _isSnapshotSaved;

		private bool _isDigitalPtzButtonVisible;

		private CellVcrControlsViewModel _cellVcrControlsViewModel;

		private ZoomMapViewModel _zoomMapViewModel;

		private AudioViewModel _audioViewModel;

		private SnapshotViewModel _snapshotViewModel;

		private ICellContextMenuViewModel _cellContextMenuViewModel;

		private PlaybackCommandFeedback _currentFeedback;

		private bool _hasExportPermission;

		private IPluginViewModel _pluginViewModel;

		private bool _isCellMouseEnterLocked;

		private bool _isPtzVisible;

		private bool _isCellMouseHover;

		private bool _isToolBarOverlaysHover;

		private IDataSourceViewModel _dataSourceViewModel;

		private bool _bottomControlsWrapped;

		private bool _topControlsWrapped;

		private bool _playbackScrubberIsExpanded;

		private string _cameraFromAggregatedSiteTooltipText;

		private readonly CellBookmarkHelper _cellBookmarkHelper;

		private bool _hasAddBookmarkPermission;

		private bool _shouldDisableBookmarkAndSnapshotOnStreamError;

		private bool _hasDeleteBookmarkPermission;

		private bool _hasLockBookmarkPermission;

		private BookmarkModel _editBookmark;

		private bool _editBookmarkStaysOpen;

		private bool _hasVideo;

		public ConsolidatingToggleCommand ActivatePtzCommand { get; private set; }

		public ConsolidatingToggleCommand ActivateDigitalPtzCommand { get; private set; }

		public ConsolidatingToggleCommand LockPtzCommand { get; private set; }

		public RelayCommand DisconnectCommand { get; private set; }

		public RelayCommand<Storyboard> JoinSyncPlaybackGroupCommand { get; private set; }

		public RelayCommand<Storyboard> LeaveSyncPlaybackGroupCommand { get; private set; }

		public RelayCommand ZoomInBeginCommand { get; private set; }

		public RelayCommand ZoomOutBeginCommand { get; private set; }

		public RelayCommand ZoomEndCommand { get; private set; }

		public AsyncDelegateCommand<CellLayout> SetImmersiveCellLayoutCommand { get; private set; }

		public RelayCommand GetImmersiveCellLayoutCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseEventArgs> CellMouseEnterCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseEventArgs> CellMouseLeaveCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseWheelEventArgs> CellMouseWheelCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseEventArgs> CellPreviewMouseLeftButtonDown { get; private set; }

		public RelayCommand<System.Windows.Input.MouseButtonEventArgs> CellMouseLeftButtonDownCommand { get; private set; }

		public RelayCommand<System.Windows.SizeChangedEventArgs> SizeChangedCommand { get; private set; }

		public RelayCommand InvestigateCommand { get; private set; }

		public RelayCommand InvestigateDistributedStorageCellElementCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseEventArgs> MouseEnterOncamStorageBtnCommand { get; private set; }

		public RelayCommand<System.Windows.Input.MouseEventArgs> MouseLeaveOncamStorageBtnCommand { get; private set; }

		public GalaSoft.MvvmLight.CommandWpf.RelayCommand<object> ExportCommand { get; set; }

		public bool IsCreated { get; set; }

		public AsyncDelegateCommand DataStorageSourceChangedCommand { get; }

		public AsyncOneAtATimeCommand RemoveSelfDowngradeCommand { get; }

		protected ElementCreationMonitor ElementCreationMonitor { get; private set; }

		public LinkedPtzHelper LinkedPtzHelper { get; }

		public Dranetia.Phoenix.UI.Tucson.Core.ILinkedPtzOperations LinkedPtzOperations => LinkedPtzHelper;

		public ICellPlaybackHelper CellPlaybackHelper { get; }

		public JumpToJoystickHandler JumpToJoystickHandler { get; }

		/// <summary>
		/// Created on the first read and stored in the static field. Later reads return that same
		/// cursor.
		/// </summary>
		protected static System.Windows.Input.Cursor TransparentCursor
		{
			get
			{
				object transparentCursor = _transparentCursor;
				if (transparentCursor == null)
				{
					transparentCursor = (_transparentCursor = CursorHelper.CreateCursor("TransparentCursor"));
				}
				return _transparentCursor;
			}
		}

		/// <summary>
		/// The order of assignments matters: the dispatcher and the services must be stored before
		/// the helpers that are given them are built, and the event handlers are attached only
		/// after the objects they listen to exist.
		/// </summary>
		public VideoCellViewModelBase(ViewModelContext viewModelContext, VideoCellEnvironment videoCellEnvironment)
			: base(viewModelContext, videoCellEnvironment)
		{
			IsCreated = false;
			_viewModelEnvironment = videoCellEnvironment;
			_tucsonControllerFactory = videoCellEnvironment.TucsonControllerFactory;
			_schedulerFactory = videoCellEnvironment.SchedulerFactory;
			_sendToHelper = videoCellEnvironment.SendToHelper;
			// Set before CellRefreshHelper and MousePtzManager are built, because both are given
			// base.Dispatcher.
			base.Dispatcher = videoCellEnvironment.Dispatcher;
			_connectionManager = videoCellEnvironment.ConnectionManager;
			_clipManager = videoCellEnvironment.ClipManager;
			_navigationManager = videoCellEnvironment.NavigationManager;
			_shutdownManager = videoCellEnvironment.ShutdownManager;
			_clock = videoCellEnvironment.Clock;
			_joystickManager = videoCellEnvironment.JoystickManager;
			_memoryManager = videoCellEnvironment.MemoryManager;
			// This one logger is shared by CellRefreshHelper and VideoStatsViewModel.
			Logger logger = new Logger();
			_cellRefreshHelper = new CellRefreshHelper(this, Messenger.Default, logger, base.Dispatcher);
			_mousePtzManager = new MousePtzManager(this, _schedulerFactory.GetUIScheduler(), base.Dispatcher);
			ElementCreationMonitor = new ElementCreationMonitor(_memoryManager);
			// The async lambda becomes an async void action, so the command returns to WPF at the
			// first await inside ExecuteDisconnectCommand.
			DisconnectCommand = new RelayCommand(async delegate
			{
				await ExecuteDisconnectCommand();
			});
			JoinSyncPlaybackGroupCommand = new RelayCommand<Storyboard>(ExecuteJoinSyncPlaybackGroupCommand, CanExecuteJoinSyncPlaybackGroupCommand);
			LeaveSyncPlaybackGroupCommand = new RelayCommand<Storyboard>(ExecuteLeaveSyncPlaybackGroupCommand, CanExecuteLeaveSyncPlaybackGroupCommand);
			// MvvmLight 5's RelayCommand is told when the cell gets its sync manager or joins or leaves the group; the
			// CommandManager does not ask it again.
			PropertyChanged += (s, e) =>
			{
				if (e.PropertyName == nameof(SyncPlaybackManager) || e.PropertyName == nameof(IsInSyncGroup))
				{
					JoinSyncPlaybackGroupCommand.RaiseCanExecuteChanged();
					LeaveSyncPlaybackGroupCommand.RaiseCanExecuteChanged();
				}
			};
			ActivatePtzCommand = new ConsolidatingToggleCommand(ExecuteActivatePtzCommand, CanExecutePtzCommand, 200, base.Dispatcher);
			ActivateDigitalPtzCommand = new ConsolidatingToggleCommand(ExecuteActivateDigitalPtzCommand, CanActivateDigitalPtz, 500, base.Dispatcher);
			LockPtzCommand = new ConsolidatingToggleCommand(ExecuteLockPtzCommand, CanExecuteLockPtzCommand, 500, base.Dispatcher);
			// The three zoom commands start the CellPtzHelper tasks through
			// TaskExtensions.RunAsync without awaiting them, so the button handler returns at
			// once.
			ZoomInBeginCommand = new RelayCommand(delegate
			{
				TaskExtensions.RunAsync(CellPtzHelper.ZoomInBegin());
			});
			ZoomOutBeginCommand = new RelayCommand(delegate
			{
				TaskExtensions.RunAsync(CellPtzHelper.ZoomOutBegin());
			});
			ZoomEndCommand = new RelayCommand(delegate
			{
				TaskExtensions.RunAsync(CellPtzHelper.ZoomEnd());
			});
			SetImmersiveCellLayoutCommand = new AsyncDelegateCommand<CellLayout>(ExecuteSetImmersiveCellLayoutCommand);
			GetImmersiveCellLayoutCommand = new RelayCommand(delegate
			{
				TaskExtensions.RunAsync(ExecuteGetImmersiveCellLayoutCommand());
			});
			CellMouseEnterCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteCellMouseEnterCommand);
			CellMouseLeaveCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteCellMouseLeaveCommand);
			CellMouseWheelCommand = new RelayCommand<System.Windows.Input.MouseWheelEventArgs>(ExecuteCellMouseWheelCommand, CanExecuteCellMouseWheelCommand);
			CellPreviewMouseLeftButtonDown = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteCellPreviewMouseLeftButtonDown);
			CellMouseLeftButtonDownCommand = new RelayCommand<System.Windows.Input.MouseButtonEventArgs>(ExecuteCellMouseLeftButtonDownCommand);
			DataStorageSourceChangedCommand = new AsyncDelegateCommand(ExecuteStorageSourceChangedCommand);
			RemoveSelfDowngradeCommand = new AsyncOneAtATimeCommand(ExecuteRemoveSelfDowngradeCommand);
			ToolBarOverlaysMouseEnterCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteToolBarOverlaysMouseEnterCommand);
			ToolBarOverlaysMouseLeaveCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteToolBarOverlaysMouseLeaveCommand);
			PtzMouseLeftButtonUpCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecutePtzMouseLeftButtonUpCommand);
			SizeChangedCommand = new RelayCommand<System.Windows.SizeChangedEventArgs>(ExecuteSizeChangedCommand);
			CloseCommand = new RelayCommand(ExecuteCloseCommand);
			// KeepCellHoverControlsHidden wins over the mouse entering. Otherwise both the hover
			// controls and the overlay are shown.
			_showHoverControlsOnEnterTimer.Elapsed += delegate
			{
				if (this.KeepCellHoverControlsHidden)
				{
					base.IsCellHoverControlsVisible = false;
				}
				else
				{
					base.IsCellHoverControlsVisible = true;
					SetOverlayVisibility(true);
				}
			};
			// While controls are pinned visible, or the scrubber's context menu is open, the timer
			// is restarted instead of hiding. Otherwise the controls are hidden and the overlay
			// falls back to the camera name and date stamp setting.
			_hideHoverControlsOnLeaveTimer.Elapsed += delegate
			{
				if (this.KeepCellHoverControlsVisible || (PlaybackManager != null && PlaybackManager.ScrubberViewModel.IsScrubberContextMenuOpen))
				{
					_hideHoverControlsOnLeaveTimer.Start();
				}
				else
				{
					HideCellHoverControls();
					SetOverlayVisibility(ShowCameraNameAndDateStamp);
				}
			};
			// Unlike the leave timer, this one does not check the scrubber context menu, and it
			// clears IsCellHoverControlsVisible directly instead of calling HideCellHoverControls.
			_hideHoverControlsOnQuiescenceTimer.Elapsed += delegate
			{
				if (this.KeepCellHoverControlsVisible)
				{
					_hideHoverControlsOnQuiescenceTimer.Start();
				}
				else
				{
					base.IsCellHoverControlsVisible = false;
					SetOverlayVisibility(ShowCameraNameAndDateStamp);
				}
			};
			InvestigateCommand = new RelayCommand(ExecuteInvestigateCommand);
			InvestigateDistributedStorageCellElementCommand = new RelayCommand(ExecuteInvestigateDistributedStorageCellElementCommand);
			MouseEnterOncamStorageBtnCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteMouseEnterOncamStorageBtnCommand);
			MouseLeaveOncamStorageBtnCommand = new RelayCommand<System.Windows.Input.MouseEventArgs>(ExecuteMouseLeaveOncamStorageBtnCommand);
			RegisterForMessages();
			// If the workspace manager or its preferences are null, ShowCameraNameAndDateStamp is
			// left unset here.
			if (_viewModelEnvironment.WorkspaceManager?.UserPreferences != null)
			{
				ShowCameraNameAndDateStamp = _viewModelEnvironment.WorkspaceManager.UserPreferences.ShowSourceNames;
			}
			base.PropertyChanged += VideoCellViewModelBase_PropertyChanged;
			CellPlaybackHelper = new CellPlaybackHelper(this, _viewModelEnvironment.SecurityManager);
			_cellDataSourceHelper = _viewModelEnvironment.CellDataSourceHelper;
			_audioPlayer = _viewModelEnvironment.AudioPlayer;
			_cellQuickExportHelper = new CellQuickExportHelper(this, _viewModelEnvironment.GlobalWindowManager, _viewModelEnvironment.SecurityManager);
			// Gets the value PlaybackManager has at this point in the constructor.
			CellVcrControlsViewModel = new CellVcrControlsViewModel(PlaybackManager, new CellJoystickKeyboardHelper(this), CollaborationWatcher, _viewModelEnvironment.JumpToPopupViewModel);
			CellVcrControlsViewModel.PropertyChanged += CellVcrControlsViewModel_PropertyChanged;
			JumpToJoystickHandler = new JumpToJoystickHandler(this, CellVcrControlsViewModel);
			SnapshotViewModel = new SnapshotViewModel(_viewModelEnvironment.GlobalWindowManager);
			// Reads _loginManager.ConfigurationModel.CurrentSite here, so a current site must
			// already exist when a cell is built.
			AudioViewModel = new AudioViewModel(_audioPlayer, this, _loginManager.ConfigurationModel.CurrentSite.GetDesiredProtocol());
			ZoomMapViewModel = new ZoomMapViewModel();
			LinkedPtzHelper = new LinkedPtzHelper(this, _viewModelEnvironment.LinkedPtzManager);
			CellPtzHelper = new CellPtzHelper(this, _viewModelEnvironment);
			CellPtzHelper.PtzStarted += OnPtzStarted;
			CellPtzHelper.PtzStopped += OnPtzStopped;
			// The stats view model gets its own new-thread scheduler, named after it, so its work
			// stays off the UI scheduler that the mouse PTZ manager uses.
			IScheduler scheduler = _viewModelEnvironment.SchedulerFactory.GetNewThreadScheduler("VideoStatsViewModel");
			VideoStatsViewModel = new VideoStatsViewModel(this, scheduler, _viewModelEnvironment.ConfigurationProvider, logger);
			CellContextMenuViewModel = new CellContextMenu.CellContextMenuViewModel(_sendToHelper, _securityManager, base.Dispatcher, this, _viewModelEnvironment.GlobalWindowManager, _viewModelEnvironment.WorkspaceManager, CellPlaybackHelper, _viewModelEnvironment.DrareDorManager, this);
			_cellBookmarkHelper = new CellBookmarkHelper(_bookmarkManager, this);
			_mousePtzManager.MouseCaptured += MousePtzManager_MouseCaptured;
			_mousePtzManager.MouseReleased += MousePtzManager_MouseReleased;
			InitializeStickyLoadingDisposable();
			Notifications.CollectionChanged += Notifications_CollectionChanged;
			PluginViewModel = _viewModelEnvironment.PluginViewModelFactory.Get(this);
			// Property changes on the plugin view model are raised again on this cell under the
			// same property name.
			PluginViewModel.PropertyChanged += ReraisePropertyChanged;
			PixelSearchViewModel = new PixelSearchViewModel(_workspaceManager, this, videoCellEnvironment.GlobalWindowManager);
			PixelSearchViewModel.IsEnabledChanged += PixelSearchViewModel_IsEnabledChanged;
			// Registered on the environment's messenger, while the cell selection request is sent
			// on Messenger.Default.
			_viewModelEnvironment.Messenger.Register(this, delegate(QueryStreamsMessage message)
			{
				QueryStreamsMessageReceived(message);
			});
			// The stream state delayer waits 333 ms and the aspect ratio delayer 1 second. Both
			// use the same flag pair, which differs from the alarm status delayer's pair.
			_streamStateDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333.0), false, true);
			_aspectRatioDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromSeconds(1.0), false, true);
			// The returned key is kept so the registration can be referred to later.
			_memoryManagerRegistrationKey = _memoryManager.Register(this);
			_alarmStatusMessageReceivedDelayer = videoCellEnvironment.SchedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(500.0), true, true);
		}

		/// <summary>
		/// When no ratio is given, the default of -1 is passed on unchanged, together with the
		/// current VideoRotation.
		/// </summary>
		public void OnVideoCellChange(double aspectRatio = -1)
		{
			PluginViewModel.OnVideoCellChange(aspectRatio, VideoRotation);
		}

		/// <summary>
		/// Does nothing unless the latency measurement tool is shown, and skips the call when no
		/// controller is present. The event time is converted to UTC first, because NodaTime's
		/// Instant.FromDateTimeUtc accepts only a DateTime whose Kind is Utc.
		/// </summary>
		private void OnPtzStarted(object sender, PtzEventArgs e)
		{
			if (ShowLatencyMeasurementTool)
			{
				Log.Debug("PTZ Started");
				TucsonController?.NotifyPtzStartedOrStopped(isStart: true, Instant.FromDateTimeUtc(e.EventTime.ToUniversalTime()));
			}
		}

		/// <summary>
		/// Mirrors OnPtzStarted with isStart false, under the same conditions.
		/// </summary>
		private void OnPtzStopped(object sender, PtzEventArgs e)
		{
			if (ShowLatencyMeasurementTool)
			{
				Log.Debug("PTZ Stopped");
				TucsonController?.NotifyPtzStartedOrStopped(isStart: false, Instant.FromDateTimeUtc(e.EventTime.ToUniversalTime()));
			}
		}

		/// <summary>
		/// Forwards only the property name, so bindings on this cell refresh even though the value
		/// lives on the sender.
		/// </summary>
		private void ReraisePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			NotifyPropertyChanged(e.PropertyName);
		}

		// The overlay refresh rate follows the playback mode and the PTZ status (UpdateRefreshRate).
		private void VideoCellViewModelBase_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == nameof(CurrentVcrMode) || e.PropertyName == nameof(Status))
			{
				UpdateRefreshRate();
			}
		}

		/// <summary>
		/// Any change to the list, whether an add, a remove or a reset, switches the overlay to the
		/// unthrottled rate for OVERLAY_REFRESH_RATE_DELAY.
		/// </summary>
		private void Notifications_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			UseHigherRefreshRateForTime(OVERLAY_REFRESH_RATE_DELAY, RefreshRate.Unthrottled);
		}

		/// <summary>
		/// Blocks navigation while a joystick listener exists. Otherwise it asks the jump-to-time
		/// popup that applies to the cell: the joystick handler's popup when sync playback was
		/// triggered, or the VCR controls' popup when it was not. The result is also ANDed with the
		/// base class. For example, with no joystick, no sync playback and the VCR popup open, the
		/// method returns false.
		/// </summary>
		public override bool AllowNavigation()
		{
			bool allowNavigation = true;
			if (_joystickManager.JoystickListener != null)
			{
				allowNavigation = false;
			}
			else if (CellPlaybackHelper.HasSyncPlaybackTriggered())
			{
				// If the popup check throws, the exception is only logged and allowNavigation stays true, so
				// navigation is allowed.
				try
				{
					allowNavigation = !JumpToJoystickHandler.IsJumpToTimePopupOpen();
				}
				catch (Exception ex)
				{
					Log.DebugException(ex);
				}
			}
			else
			{
				allowNavigation = !CellVcrControlsViewModel.JumpToTimePopupIsOpen;
			}
			return base.AllowNavigation() && allowNavigation;
		}

		/// <summary>
		/// The field is copied to a local and null-checked before the wheel event is passed on. The
		/// task is started without awaiting it.
		/// </summary>
		private void ExecuteCellMouseWheelCommand(System.Windows.Input.MouseWheelEventArgs eventArgs)
		{
			MousePtzManager mousePtzManager = _mousePtzManager;
			if (mousePtzManager != null)
			{
				TaskExtensions.RunAsync(mousePtzManager.OnMouseWheel(eventArgs));
			}
		}

		/// <summary>
		/// Only a cell that is not selected asks, by its cell id, to be selected. Clicks on a cell
		/// that is already selected send no message.
		/// </summary>
		private void ExecuteCellPreviewMouseLeftButtonDown(System.Windows.Input.MouseEventArgs e)
		{
			if (!base.IsSelected)
			{
				Messenger.Default.Send(new RequestCellSelectedMessage(base.CellInfo.Id));
			}
		}

		/// <summary>
		/// Only a video cell with an element is affected. With no argument, the overlay is hidden
		/// when DataSource is null or a NullDataSource. With true it is shown, and with false it is
		/// hidden.
		/// </summary>
		private void UpdateOverlayVisibility(bool? forceIsVisible = default(bool?))
		{
			if (Element != null && CellInfo.ContentType == CellContentType.Video)
			{
				bool isHidden;
				if (!forceIsVisible.HasValue)
				{
					isHidden = DataSource == null || DataSource is NullDataSource;
				}
				else
				{
					isHidden = !(forceIsVisible ?? true);
				}
				// The panel is changed only when its state differs and the plugin window handle is
				// non-zero. A missing plugin view model counts as a zero handle, so the panel is
				// then left as it is. For example, forceIsVisible false with a handle of 0 changes
				// nothing. Element is cast to OverlayPanel, so an element of another type would
				// throw here.
				if (((OverlayPanel)Element).IsHidden != isHidden && (PluginViewModel?.PluginWindowHandle ?? 0) != 0)
				{
					((OverlayPanel)Element).IsHidden = isHidden;
				}
			}
		}
	}
}
