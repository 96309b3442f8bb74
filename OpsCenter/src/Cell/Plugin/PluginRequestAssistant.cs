/*
 * Connects a hosted plugin to the cell that contains it. Plugin requests for playback control,
 * docking layout, overlays, full screen, launching content and saving credentials are passed on to
 * the cell capability objects held in fields. In the other direction, notifications reach the
 * plugin through the subjects on PluginModel: data sources shown and removed, periodic playback
 * state, thumbnail preference changes and map centering requests. Services and event subscriptions
 * are set up once in the constructor and last until ShutPluginDown or Dispose clears them, while
 * SwitchCapabilities can replace the cell capabilities at any time. PluginModel is assigned after
 * construction, and every notification is skipped while it is null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Functional.Option;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Plugins;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell.Models;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell;
using DrawOverlayRequest = Dranetia.Phoenix.PluginHost.IPC.Services.DrawOverlayRequest;

namespace Dranetia.Phoenix.UI.Cell.Plugin {
  /// <summary>
  /// A plugin may make certain demands of OpsCenter.
  /// This class will aid those demands.
  /// </summary>
  [SingleAssemblyComponent]
  public class PluginRequestAssistant : NotifyPropertyChangedBase, IPluginRequestAssistant, IDisposable {

    /// <summary>
    /// Services that last as long as the assistant, unlike the cell capability fields below, which
    /// SwitchCapabilities replaces together.
    /// </summary>
    private readonly IOnscreenDataSourceContainer _onScreenDataSourceContainer;
    private readonly IPluginCredentialContainer   _credentialContainer;
    private readonly ISerPhxUserPreferences       _userPreferences;
    private readonly IMessenger                   _messenger;
    private readonly IScheduler                   _scheduler;
    private readonly IDispatcher                  _dispatcher;
    private readonly IWorkspaceManager            _workspaceManager;
    private readonly ISecurityManager             _securityManager;

    /// <summary>
    /// Capabilities of the current containing cell. _playable, _dockingThings and _videoOverlays
    /// may be null: SetDockParameters then throws, overlay calls return null and Play or Pause
    /// return a completed task.
    /// </summary>
    private IDisposable                _containingCellLife;
    private ICanToggleFullScreen       _fullScreenControl;
    private ICanBeDropTarget           _containingCell;
    private IHaveEscapeKeyHandler      _escapeKeyHandler;
    private ICanDoPlayback             _playable;
    private ICanDockAPlugin            _dockingThings;
    private ICanDrawOverlays           _videoOverlays;
    private CellViewModelBase          _cell;
    /// <summary>
    /// Backing fields for the flags the plugin sets to opt in to each kind of notification or
    /// behaviour.
    /// </summary>
    private bool                       _givePluginDataSourceAddRemoveNotifications;
    private bool                       _givePluginJoysticInput;
    private bool                       _pluginWantsToBeADropTarget;
    private bool                       _givePluginCenterDataSourceOnMapNotifications;
    private bool                       _givePluginCenterPlaybackStateNotifications;
    private bool                       _givePluginVideoViewNotifications;
    /// <summary>
    /// These subscriptions are reset to Disposable.Empty after disposal, so disposing them again is
    /// harmless.
    /// </summary>
    private IDisposable                _playbackStateTickSubscription;
    private IDisposable                _dataSourceAddedSubscription;
    private IDisposable                _dataSourceRemovedSubscription;

    /// <summary>
    /// Holds the arguments of the last SetDockParameters call so that RestoreDockState can apply
    /// them again.
    /// </summary>
    private DockInfo _savedDockInfo;

    /// <summary>
    ///   Constructor.
    /// </summary>
    public PluginRequestAssistant(IOnscreenDataSourceContainer onScreenDataSourceContainer,
                                  IPluginCredentialContainer   credentialContainer,
                                  ICanToggleFullScreen         fullScreenControl,
                                  ISerPhxUserPreferences       userPreferences,
                                  ICanBeDropTarget             containingCell,
                                  IHaveEscapeKeyHandler        escapeKeyHandler,
                                  IMessenger                   messenger,
                                  IDisposable                  containingCellLife,
                                  IScheduler                   scheduler,
                                  ICanDoPlayback               playable,
                                  ICanDrawOverlays             videoOverlays,
                                  ICanDockAPlugin              dockingThings,
                                  CellViewModelBase            cell,
                                  IDispatcher                  dispatcher,
                                  IWorkspaceManager            workspaceManager,
                                  ISecurityManager             securityManager) {
      _onScreenDataSourceContainer = onScreenDataSourceContainer;
      _credentialContainer         = credentialContainer;
      _userPreferences             = userPreferences;
      _messenger                   = messenger;
      _scheduler                   = scheduler;
      _dispatcher                  = dispatcher;
      _workspaceManager            = workspaceManager;
      _securityManager             = securityManager;

      // Starts as Disposable.Empty so that turning playback notifications off, or
      // ClearSubscriptions, can dispose it before any timer exists.
      _playbackStateTickSubscription = Disposable.Empty;

      // Besides storing the capabilities, this sets PlaybackStateTimeInterval to 100 ms and pushes
      // the drop-target flag (false at this point) to the cell, so the cell starts with
      // MakeOpsCenterDropTarget true.
      SwitchCapabilities(containingCellLife, fullScreenControl, containingCell,
                         escapeKeyHandler, playable, dockingThings, videoOverlays, cell);

      // The preference handler is removed in both ShutPluginDown and Dispose, but the messenger
      // registration is removed only in Dispose.
      _userPreferences.PropertyChanged += UserPreferences_PropertyChanged;
      _messenger.Register<CenterCameraOnMapMessage>(this, ReceiveCenterCameraOnMapMessage);

      // Both streams are subscribed unconditionally and the handlers check
      // GivePluginDataSourceAddRemoveNotifications, so toggling that flag needs no resubscription.
      _dataSourceAddedSubscription =
        _onScreenDataSourceContainer.DataSourcesAddedToScreen.Subscribe(OnDataSourceAddedToScreen);
      _dataSourceRemovedSubscription =
        _onScreenDataSourceContainer.DataSourcesRemovedFromScreen.Subscribe(OnDataSourceRemovedFromScreen);
    }

    /// <summary>
    /// Setting PlaybackStateTimeInterval back to 100 ms replaces any value the plugin chose. A
    /// playback timer that is already running keeps its old interval, because the interval is read
    /// only when the timer starts.
    /// </summary>
    public void SwitchCapabilities(IDisposable containingCellLife, ICanToggleFullScreen fullScreenControl, ICanBeDropTarget containingCell,
                                   IHaveEscapeKeyHandler escapeKeyHandler, ICanDoPlayback playable, ICanDockAPlugin dockingThings,
                                   ICanDrawOverlays videoOverlays, CellViewModelBase cell) {
      _containingCellLife  = containingCellLife;
      _fullScreenControl   = fullScreenControl;
      _containingCell      = containingCell;
      _escapeKeyHandler    = escapeKeyHandler;
      _playable            = playable;
      _dockingThings       = dockingThings;
      _videoOverlays       = videoOverlays;
      _cell                = cell;

      PlaybackStateTimeInterval = TimeSpan.FromMilliseconds(100);
      PluginWantsToBeADropTarget = _pluginWantsToBeADropTarget; // Need to kick updating _containingCell.MakeOpsCenterDropTarget
    }

    /// <summary>
    /// Property to access the plugin model
    /// </summary>
    public PluginModel PluginModel { get; set; }

    /// <summary>
    ///   Indicates if the plugin wants to be notified when data sources are added and removed.
    ///   Plugins that return 'true' will receive notifications for all data sources that are added or removed,
    ///   and will also receive notifications for all sources that already exist on the screen,
    /// </summary>
    public bool GivePluginDataSourceAddRemoveNotifications {
      get { return _givePluginDataSourceAddRemoveNotifications; }
      set {
        // The old value is captured so the replay of all on-screen sources runs only when the flag
        // changes from false to true. Setting true twice replays once.
        bool hasNotificationToggledOn = _givePluginDataSourceAddRemoveNotifications;
        Set(ref _givePluginDataSourceAddRemoveNotifications, value);
        if (value && !hasNotificationToggledOn) {
          SendOnscreenNotificationForAllOnScreenDataSources();
        }
      }
    }

    /// <summary>
    ///   Property that indicates if the HID or Keyboard device should send joystick input 
    ///   data to the plugin.
    /// </summary>
    public bool GivePluginJoystickInput {
      get { return _givePluginJoysticInput; }
      set { Set(ref _givePluginJoysticInput, value); }
    }

    /// <summary>
    ///   Indicates whether or not the plugin wants to be a drop target.
    /// </summary>
    public bool PluginWantsToBeADropTarget {
      get { return _pluginWantsToBeADropTarget; }
      set {
        Set(ref _pluginWantsToBeADropTarget, value);
        // Inverse coupling: when the plugin accepts drops, the cell's own drop handling is
        // switched off, and the other way round.
        _containingCell.MakeOpsCenterDropTarget = !value;
      }
    }

    /// <summary>
    ///   Indicates whether or not this plugin wants to subscribe to any changes made in OpsCenter related to
    ///   changes of the center datasource of the on screen map.
    ///   Plugins that return 'true' will get a notification whenever the map updates its center data source
    ///   This includes updates made by the user and also the first center data source the map loads.
    /// </summary>
    public bool GivePluginCenterDataSourceOnMapNotifications {
      get { return _givePluginCenterDataSourceOnMapNotifications; }
      set { Set(ref _givePluginCenterDataSourceOnMapNotifications, value); }
    }

    /// <summary>
    ///   Controls the polling interval in OpsCenter for getting updates on the playback state of it's datasources.
    ///   Due to the dynamic nature of the playback manager, a plugin should still subscribe to PlaybackChanged
    ///   notifications in addition to polling for playback state. Also, a plugin can not dynamically switch
    ///   the source between playback and live.
    /// </summary>
    public TimeSpan PlaybackStateTimeInterval { get; set; }

    /// <summary>
    ///   Indicates whether or not this plugin wants to get playback state notifications for all the
    ///   datasources that OpsCenter is currently showing.
    /// </summary>
    public bool GivePluginPlaybackStateNotifications {
      get { return _givePluginCenterPlaybackStateNotifications; }
      set {
        // The same false-to-true check ensures that setting true repeatedly never stacks timers.
        // Setting false disposes the timer and resets it to Disposable.Empty, so a later true
        // starts a fresh one.
        bool hasNotificationToggledOn = _givePluginCenterPlaybackStateNotifications;
        Set(ref _givePluginCenterPlaybackStateNotifications, value);
        if (value && !hasNotificationToggledOn) {
          // Interval ticks on a timer thread, and ObserveOn moves each SendPlaybackStateUpdate
          // onto the injected scheduler. With the default 100 ms this gives about ten updates per
          // second.
          _playbackStateTickSubscription =
            Observable.Interval(PlaybackStateTimeInterval).ObserveOn(_scheduler).Subscribe(_ => { SendPlaybackStateUpdate(); });
        } else if (!value) {
          _playbackStateTickSubscription.Dispose();
          _playbackStateTickSubscription = Disposable.Empty;
        }
      }
    }

    public bool GivePluginVideoViewNotifications {
      get { return _givePluginVideoViewNotifications; }
      set { Set(ref _givePluginVideoViewNotifications, value); }
    }

    /// <summary>
    /// Builds one DataSourceState for the cell's current data source and pushes it to the plugin.
    /// It returns without sending if there is no playback manager, no play parameter or no real
    /// data source (null or NullDataSource), and it checks the notification flag again.
    /// </summary>
    private void SendPlaybackStateUpdate() {
      if(_playable?.PlaybackManager != null) {
        var playParam = _playable.PlaybackManager.GetPlaybackState().PlayParameter;
        if (playParam == null) {
          return;
        }
        if (_playable.DataSourceViewModel != null &&
            _playable.DataSourceViewModel.SerDataSource != null &&
            !(_playable.DataSourceViewModel.SerDataSource is NullDataSource) &&
            GivePluginPlaybackStateNotifications) {
          // Anchor and Initiated times are sent as milliseconds since the epoch. Number falls back
          // to an empty string when the source has none, and IsOnScreen is always true here,
          // unlike in OnVideoRemoved.
          PluginModel?.PlaybackState.OnNext(
            new Dranetia.Phoenix.PluginHost.IPC.Services.DataSourceState {
              DataSource = new Dranetia.Phoenix.PluginHost.IPC.Services.DataSource {
                UniqueIdentifier = _playable?.DataSourceViewModel?.SerDataSource?.ID ?? string.Empty,
                Number = _playable?.DataSourceViewModel?.SerDataSource?.Number?.ToString() ?? string.Empty
              },
              PlaybackState = new Dranetia.Phoenix.PluginHost.IPC.Services.PlaybackState {
                Anchor = playParam.Anchor.ToMillisSinceEpoch(),
                Initiate = playParam.Initiated.ToMillisSinceEpoch(),
                Speed = playParam.Speed
              },
              IsOnScreen = true
            });
        }
      }
    }

    /// <summary>
    /// When playback notifications are on, sends a marker state with empty IDs, zero anchor,
    /// initiate time and speed, and IsOnScreen false, so the plugin can tell the video is gone.
    /// </summary>
    public void OnVideoRemoved() {
      if (GivePluginPlaybackStateNotifications) {
        // Send some "obviously off" value for a video that has been removed
        PluginModel?.PlaybackState.OnNext(
          new Dranetia.Phoenix.PluginHost.IPC.Services.DataSourceState {
            DataSource = new Dranetia.Phoenix.PluginHost.IPC.Services.DataSource {
              UniqueIdentifier = string.Empty,
              Number = string.Empty
            },
            PlaybackState = new Dranetia.Phoenix.PluginHost.IPC.Services.PlaybackState {
              Anchor = 0,
              Initiate = 0,
              Speed = 0
            },
            IsOnScreen = false
          });
      }
    }

    /// <summary>
    /// Stores the credentials under the plugin's PasswordKey. Unlike the notification methods, this
    /// dereferences PluginModel directly, so PluginModel must be set before it is called.
    /// </summary>
    public void SetLoginCredentials(string credentials) {
      _credentialContainer.SavePassword(PluginModel.PluginMetaData.PasswordKey, credentials);
    }

    /// <summary>
    /// Pushes every source currently on screen to DataSourcesShown, as if each had just been added.
    /// It runs once each time the add/remove flag turns on.
    /// </summary>
    private void SendOnscreenNotificationForAllOnScreenDataSources() {
      foreach (var dataSource in _onScreenDataSourceContainer.GetOnScreenDataSources()) {
        PluginModel?.DataSourcesShown.OnNext(ConvertToDataSource(dataSource));
      }
    }

    /// <summary>
    /// Reads the cell's maximized state rather than asking _fullScreenControl.
    /// </summary>
    public bool IsFullScreenInParentCell => _cell.IsMaximizedCellActivated;

    public void ToggleFullScreenInParentCell() {
      _fullScreenControl.ToggleFullScreen();
    }

    /// <summary>
    /// The preference handler and subscriptions are stopped first so that no further notifications
    /// reach the PluginModel about to be disposed. Next, overlays are cleared (the returned task is
    /// not awaited), PluginModel is disposed, and finally the containing cell's lifetime is
    /// disposed.
    /// </summary>
    public void ShutPluginDown() {
      Log.Debug("Plugin wants to be shut down.");

      _userPreferences.PropertyChanged -= UserPreferences_PropertyChanged;
      ClearSubscriptions();

      RemoveAllOverlays();
      PluginModel?.Dispose();
      _containingCellLife.Dispose();
    }

    public void PluginEscapeKeyPressed() {
      _escapeKeyHandler.EscKeyPressed();
    }

    public void OnMouseDown() {
      // Asks for selection only when the cell is not already selected, sending the cell's id
      // through the dispatcher's InvokeAsync.
      if (!_cell.IsSelected) {
        _dispatcher.InvokeAsync(() => { 
          _messenger.Send(new RequestCellSelectedMessage(_cell.CellInfo.Id)); 
        });
      }
    }

    public Task Play(PlayParameter playParam) {
      // With no playable capability, Play and Pause return a completed task. UnPause, Seek,
      // AdjustSpeed and JumpToLive dereference _playable directly, so they need it to be set.
      return _playable?.PlaybackManager.Play(playParam, true, true) ?? Task.CompletedTask;
    }

    public Task Pause() {
      return _playable?.PlaybackManager.Pause(true) ?? Task.CompletedTask;
    }

    public Task UnPause() {
      // The ?? Task.CompletedTask covers the playback manager returning a null task.
      return _playable.PlaybackManager.Play(true) ?? Task.CompletedTask;
    }

    public Task Seek(DateTime startTime) {
      return _playable.PlaybackManager.Seek(startTime, true) ?? Task.CompletedTask;
    }

    public Task AdjustSpeed(double speed) {
      return _playable.PlaybackManager.Play(speed, true) ?? Task.CompletedTask;
    }

    public Task JumpToLive() {
      return _playable.PlaybackManager.GoLive(true);
    }

    public void RestoreDockState() {
      // Throws when nothing was saved. Because SetDockParameters saves its arguments again,
      // restoring leaves the saved values unchanged.
      if (_savedDockInfo == DockInfo.Empty) {
        throw new InvalidOperationException("No backed up info exists.");
      }
      SetDockParameters(_savedDockInfo.AnchorPosition, _savedDockInfo.Percentage,
                        _savedDockInfo.MinWidthAndHeight, _savedDockInfo.MaxWidthAndHeight);
    }

    /// <summary>
    /// The percentage is a whole-number percent and is divided by 100. Example: Left, 30, 100, 400
    /// gives width 0.3 of the container, clamped to 100..400, with full height and a minimum height
    /// of 20. Top and Bottom swap the roles of width and height. With no anchor, the location is
    /// ignored, only the limits relax to 20..MaxValue, and the percentages and DockLocation keep
    /// their previous values.
    /// </summary>
    public void SetDockParameters(Option<Dock> anchorPosition, double percentage, int minWidthAndHeight, int maxWidthAndHeight) {
      if (_dockingThings == null) {
        throw new InvalidOperationException($"Can't call {nameof(SetDockParameters)} if no " +
                                            $"dockable container was given in the constructor.");
      }
      // Saved only after the null check, so a throwing call leaves the earlier backup intact.
      _savedDockInfo = new DockInfo(anchorPosition, percentage, minWidthAndHeight, maxWidthAndHeight);
      _dockingThings.IgnoreDockLocation = !anchorPosition.HasValue;
      if (anchorPosition.HasValue) {
        if (anchorPosition.Value == Dock.Left || anchorPosition.Value == Dock.Right) {
          _dockingThings.PluginMinWidth            = minWidthAndHeight;
          _dockingThings.PluginMaxWidth            = maxWidthAndHeight;
          _dockingThings.PluginMinHeight           = 20;
          _dockingThings.PluginMaxHeight           = double.MaxValue;
          _dockingThings.PluginPercentageHeight    = 1;
          _dockingThings.PluginPercentageWidth     = percentage / 100;
        } else {
          _dockingThings.PluginMinWidth            = 20;
          _dockingThings.PluginMaxWidth            = double.MaxValue;
          _dockingThings.PluginMinHeight           = minWidthAndHeight;
          _dockingThings.PluginMaxHeight           = maxWidthAndHeight;
          _dockingThings.PluginPercentageHeight    = percentage / 100;
          _dockingThings.PluginPercentageWidth     = 1;
        }
        _dockingThings.DockLocation              = anchorPosition.Value;
      } else {
          _dockingThings.PluginMinWidth            = 20;
          _dockingThings.PluginMaxWidth            = double.MaxValue;
          _dockingThings.PluginMinHeight           = 20;
          _dockingThings.PluginMaxHeight           = double.MaxValue;
      }
    }

    /// <summary>
    /// ClearSubscriptions and removing the handler may already have run in ShutPluginDown. Both are
    /// safe to repeat, because disposed fields become Disposable.Empty and removing an absent
    /// handler does nothing.
    /// </summary>
    public void Dispose() {
      ClearSubscriptions();

      _userPreferences.PropertyChanged -= UserPreferences_PropertyChanged;
      // This is done, just in case this class is disposed before any plugin.
      _messenger.Unregister(this);
    }

    private void UserPreferences_PropertyChanged(object sender, PropertyChangedEventArgs e) {
      // Only changes to ShowThumbnailsInInfoPanels are forwarded, with the current value read from
      // the preferences.
      if(e.PropertyName.Equals(nameof(ISerPhxUserPreferences.ShowThumbnailsInInfoPanels))) {
        PluginModel?.ThumbnailPreferenceEnabled.OnNext(_userPreferences.ShowThumbnailsInInfoPanels);
      }
    }

    private void ReceiveCenterCameraOnMapMessage(CenterCameraOnMapMessage message) {
      // Maps the message's DataSourceId and CameraNumber into an IPC DataSource and asks the
      // plugin to center on it.
      PluginModel?.CenterOnMap(ConvertToDataSource(message)).RunAsync();
    }

    private void OnDataSourceAddedToScreen(OnScreenDataSource dataSourceAdded) {
      // Add and remove events are dropped while the plugin has not opted in. Sources added during
      // that time are still sent later by the replay when the flag turns on.
      if (!GivePluginDataSourceAddRemoveNotifications) {
        return;
      }
      PluginModel?.DataSourcesShown.OnNext(ConvertToDataSource(dataSourceAdded));
    }

    private void OnDataSourceRemovedFromScreen(OnScreenDataSource dataSourceRemoved) {
      if (!GivePluginDataSourceAddRemoveNotifications) {
        return;
      }
      PluginModel?.DataSourcesRemoved.OnNext(ConvertToDataSource(dataSourceRemoved));
    }

    /// <summary>
    /// OnScreenDataSource supplies only an ID, so both fields receive it. For example, ID "abc"
    /// gives UniqueIdentifier "abc" and Number "abc".
    /// </summary>
    private Dranetia.Phoenix.PluginHost.IPC.Services.DataSource ConvertToDataSource(OnScreenDataSource dataSource) {
      return new Dranetia.Phoenix.PluginHost.IPC.Services.DataSource {
        UniqueIdentifier = dataSource.DataSourceID,
        Number = dataSource.DataSourceID,
      };
    }

    private Dranetia.Phoenix.PluginHost.IPC.Services.DataSource ConvertToDataSource(CenterCameraOnMapMessage message) {
      return new Dranetia.Phoenix.PluginHost.IPC.Services.DataSource {
        UniqueIdentifier = message.DataSourceId,
        Number = message.CameraNumber,
      };
    }

    /// <summary>
    /// Disposes all three subscriptions and resets them to Disposable.Empty, so ShutPluginDown
    /// followed by Dispose disposes nothing twice.
    /// </summary>
    private void ClearSubscriptions() {
      _playbackStateTickSubscription.Dispose();
      _dataSourceAddedSubscription.Dispose();
      _dataSourceRemovedSubscription.Dispose();

      _playbackStateTickSubscription = Disposable.Empty;
      _dataSourceAddedSubscription = Disposable.Empty;
      _dataSourceRemovedSubscription = Disposable.Empty;
    }

    public void LaunchDataSources(List<IDataSourceStartInfo> dataSourcesToLaunch) {

      // The whole choice runs on the dispatcher. Exactly one source goes into the next available
      // cell, and any other count, including zero, opens a new tab window with the full list.
      _dispatcher.Dispatch(() => {
        if (dataSourcesToLaunch.Count == 1) {
          _workspaceManager.LoadCellSourceInNextAvailableCell(dataSourcesToLaunch[0], LaunchContentSourceTriggerType.PLUGIN);
        } else {
          _workspaceManager.OpenNewTabWindow(dataSourcesToLaunch, null, true, LaunchContentSourceTriggerType.PLUGIN, null); // always force separate cells for easier testing
        }
      });
    }

    public void LaunchContent(List<ICellStartInfo> cellContentToLaunch) {
      Log.Debug($"Preparing to load content into {cellContentToLaunch?.Count ?? 0} cells");
      // A single item loads into the next available cell. Otherwise each item is wrapped according
      // to its start-info kind, and any other kind throws NotSupportedException. AddRange
      // enumerates the lazy Select here, so that exception is raised on the calling thread before
      // anything is dispatched.
      if (cellContentToLaunch.Count == 1) {
        _dispatcher.Dispatch(() => {
          _workspaceManager.LoadCellSourceInNextAvailableCell(cellContentToLaunch[0], LaunchContentSourceTriggerType.PLUGIN );
        });
      }
      else {
        var listOfCellStartInfo = new List<IHaveCellStartInfo>();
        listOfCellStartInfo.AddRange(cellContentToLaunch.Select<ICellStartInfo, IHaveCellStartInfo>(x =>
        {
          if (x is IPluginStartInfo) return new HasPluginCellStartInfo(x as IPluginStartInfo);
          if (x is IDataSourceStartInfo) return new HasDatasourceCellStartInfo(x as IDataSourceStartInfo);

          throw new NotSupportedException();
        }));

        // The window is opened through the dispatcher because the workspace manager changes UI.
        _dispatcher.Dispatch(() => {
          _workspaceManager.OpenNewTabWindow(listOfCellStartInfo, null, true, LaunchContentSourceTriggerType.PLUGIN);
        });
      }
    }

    public Task DrawOverlay(DrawOverlayRequest request) {
      // These overlay methods return null instead of a task when the cell has no overlay
      // capability, so callers that await them must allow for null.
      return _videoOverlays?.DrawOverlay(request);
    }

    public Task UpdateOverlay(DrawOverlayRequest request) {
      return _videoOverlays?.UpdateOverlay(request);
    }

    public Task RemoveOverlay(string overlayId) {
      return _videoOverlays?.RemoveOverlay(overlayId);
    }

    public Task RemoveAllOverlays() {
      return _videoOverlays?.RemoveAllOverlays();
    }

    /// <summary>
    /// Only sources in the repository's last request results are searched, and every match is
    /// returned. For example, "12" returns the IDs of all cached results whose Number is 12. Input
    /// that cannot be parsed is logged and yields an empty list.
    /// </summary>
    public List<string> GetDatasourceIdsFromNumber(string numberString) {
      var ids = new List<string>();
      try {
        var number = int.Parse(numberString);
        if (_securityManager.Repository.LastDataSourceRequestResults?.Any() == true) {
          ids.AddRange(_securityManager.Repository.LastDataSourceRequestResults
                                       .Where(x => x.Number == number)
                                       .Select(x => x.ID));
        }
      } catch(Exception e) { Log.WarnException(e); }
      return ids;
    }

    // A datasource matching the provided ID must exist on screen.
    public void SetDataSource(string dataSourceId, DateTime startTimeUtc) {
      // Loads the given source into this cell starting at the given UTC time.
      _cell.LoadDataSourceAtTime(dataSourceId, startTimeUtc);
    }

    // A datasource matching the provided ID must exist on screen.
    public void SetDataSource(string dataSourceId) {
      _cell.LoadDataSourceAtTime(dataSourceId);
    }

    public void ExitJoystickMode() {
      // PTZ is deactivated only when the cell is not selected and is a PluginCellViewModel.
      // Otherwise the call does nothing.
      if (!_cell.IsSelected)
          (_cell as PluginCellViewModel)?.DeactivatePtz();
    }
  }
}
