/*
 * Routes commands from joysticks and keyboards to the UI. It keeps one InputDeviceMode, sends each
 * mode change and each sync-playback mode info to every device in InputDevices, and lets a command
 * act only when the mode fits it. The selected cell drives the mode: SetSelectedCell reads the
 * cell's LastInputMode and status, then listens to its PropertyChanged and swap events so later
 * changes in the cell set the mode again. Messenger messages about the jump-to-time popup and
 * dialogs switch to a temporary mode and later restore the mode saved in _previousMode. Initialize
 * must run before devices are loaded and before most messages are received.
 */
namespace Dranetia.Phoenix.UI.InputDevices
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Disposables;
    using System.Runtime.CompilerServices;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using GalaSoft.MvvmLight.Messaging;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.Common.Units;
    using Dranetia.Phoenix.Interfaces.Units;
    using Dranetia.Phoenix.PhoenixInputDevices.Devices;
    using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
    using Dranetia.Phoenix.UI.Cell;
    using Dranetia.Phoenix.UI.Cell.Playback;
    using Dranetia.Phoenix.UI.Cell.Ptz;
    using Dranetia.Phoenix.UI.Login;
    using Dranetia.Phoenix.UI.Messages;
    using Dranetia.Phoenix.UI.Playback.Managers;
    using Dranetia.Phoenix.UI.Tab;
    using Dranetia.Phoenix.UI.Tab.Capabilities;
    using Dranetia.Phoenix.UI.Tab.Messages;
    using Dranetia.Phoenix.UI.Tab.Navigation;
    using Dranetia.Phoenix.UI.Tab.ViewModel;
    using Dranetia.Phoenix.UI.Util;
    using Dranetia.Phoenix.UI.Util.Keyboard;
    using Dranetia.Serenity.Interfaces.Custom;
    using Dranetia.Phoenix.UI.Prime.User;
    using WindowsInput;
    using WindowsInput.Native;
    using WpfUsbHidLibrary;
    using WpfUsbHidLibrary.Devices.GSeriesKeyboard;

    /// <summary>
    /// Serves both as the command target that devices call and as their host for connect events.
    /// Mode state lives in _currentMode, _previousMode and _selectedCell, and the InputDevices and
    /// CurrentMode setters assign through the base class's Set, passing the property name.
    /// </summary>
    public class InputDeviceManager : Dranetia.Phoenix.Common.NotifyPropertyChangedBase, IInputDeviceManager, IInputDeviceManagerHost
    {
        /// <summary>
        /// Joystick axes span -1000 to 1000. LIMIT covers that whole range, while ZOOM_LIMIT covers
        /// only its non-negative half, 0 to 1000.
        /// </summary>
        public const int MINIMUM_JOYSTICK_VALUE = -1000;

        public static readonly ILimit LIMIT = new Limit(MINIMUM_JOYSTICK_VALUE, MAXIMUM_JOYSTICK_VALUE);
        public const int MAXIMUM_JOYSTICK_VALUE = 1000;
        public static readonly ILimit ZOOM_LIMIT = new Limit(0, MAXIMUM_JOYSTICK_VALUE);
        /// <summary>
        /// Period of the repeat that ScheduleSpeedTick sets up: the playback speed steps once per
        /// second until StopSpeedAutoIncrement disposes the repeat.
        /// </summary>
        public static readonly TimeSpan UPDATE_SPEED_TICK = TimeSpan.FromMilliseconds(1000.0);

        /// <summary>
        /// Starts in NavigationMode, and Initialize also sends NavigationMode to the devices once
        /// they are loaded, so CurrentMode and the devices agree from the start.
        /// </summary>
        private InputDeviceMode _currentMode = InputDeviceMode.NavigationMode;

        /// <summary>
        /// Empty until Initialize replaces it with the provider's devices. Every mode and mode-info
        /// change is sent to each entry.
        /// </summary>
        private IList<IInputDevice> _inputDevices;

        /// <summary>
        /// Mirrors the last JumpToTimePopupChangeMessage. The date-picker commands move the picker
        /// only while this is true.
        /// </summary>
        private bool _jumpToTimePopupIsOpen;

        /// <summary>
        /// Handle of the periodic speed tick. It starts as Disposable.Empty, so
        /// StopSpeedAutoIncrement can dispose it before any tick was ever scheduled.
        /// </summary>
        private IDisposable _scheduledSpeedTickAction = Disposable.Empty;

        private readonly IWorkspaceManager _workspaceManager;

        private readonly IGlobalWindowManager _globalWindowManager;

        private readonly IKeyboardShortcutManager _keyboardShortcutManager;

        private readonly IHelpFilesHelper _helpFilesHelper;

        private readonly IScheduler _scheduler;

        private readonly IMessenger _messenger;

        /// <summary>
        /// Lazy, so the devices are built when Initialize first reads Value, not at construction.
        /// </summary>
        private readonly Lazy<IEnumerable<IInputDevice>> _inputDeviceProvider;

        private readonly INavigationManager _navigationManager;

        private readonly IDispatcher _dispatcher;

        /// <summary>
        /// Two-slot format: {0} takes one of the mode names below and {1} the name of the method
        /// that was refused, as the LogNotIn... helpers fill it.
        /// </summary>
        private readonly string _wrongModeMessage = "Warning. The current mode is not set to {0}. Cannot process {1}.";

        private readonly string _ptzMode = "PTZ Mode";

        private readonly string _navigationMode = "Navigation Mode";

        private readonly string _playbackMode = "Playback Mode";

        private readonly string _cellCallUpMode = "Cell Call Up Mode";

        private readonly string _datePickerMode = "Date Picker Mode";

        /// <summary>
        /// The cell whose state drives the device mode. It is set by SetSelectedCell and cleared on
        /// logoff, and it may be any cell kind, so video-only commands cast it with as and do
        /// nothing on null.
        /// </summary>
        private CellViewModelBase _selectedCell;

        /// <summary>
        /// Mode to return to when a date-picker or dialog period ends. After restoring, it is set
        /// to that temporary mode itself, which blocks a second restore until a new period saves a
        /// mode again.
        /// </summary>
        private InputDeviceMode _previousMode;

        /// <summary>
        /// When set, all log lines from this class go here instead of to the debug log.
        /// </summary>
        private IInputDeviceTestLog _testLog;

        public IList<IInputDevice> InputDevices
        {
            get
            {
                return _inputDevices;
            }

            set
            {
                Set("InputDevices", ref _inputDevices, value);
            }
        }

        public InputDeviceMode CurrentMode
        {
            get
            {
                return _currentMode;
            }

            private set
            {
                Set("CurrentMode", ref _currentMode, value);
            }
        }

        /// <summary>
        /// Read-only from outside; only ReceiveJumpToTimePopupChangeMessage changes the field.
        /// </summary>
        public bool JumpToTimePopupIsOpen => _jumpToTimePopupIsOpen;

        /// <summary>
        /// False when no tab is active, so the navigation commands do nothing then.
        /// </summary>
        private bool IsTabNavigationSupported => _workspaceManager.GetActiveTabViewModel()?.Capabilities.Navigation.IsSupported ?? false;

        public ITabCapabilityNavigation TabCapabilityNavigation => _workspaceManager.GetActiveTabViewModel()?.Capabilities.Navigation;

        /// <summary>
        /// The logoff handler is registered here on the MvvmLight default messenger rather than the
        /// injected one, so it is in place even if Initialize never runs. The other registrations
        /// happen in Initialize on _messenger.
        /// </summary>
        public InputDeviceManager(IWorkspaceManager workspaceManager,
                                  IGlobalWindowManager globalWindowManager,
                                  IKeyboardShortcutManager keyboardShortcutManager,
                                  IHelpFilesHelper helpFilesHelper,
                                  ISchedulerFactory schedulerFactory,
                                  IMessenger messenger,
                                  Lazy<IEnumerable<IInputDevice>> inputDeviceProvider,
                                  INavigationManager navigationManager,
                                  IDispatcher dispatcher)
        {
            _workspaceManager = workspaceManager;
            _globalWindowManager = globalWindowManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _helpFilesHelper = helpFilesHelper;
            // The scheduler from GetUIScheduler is the one the periodic speed tick runs on in
            // ScheduleSpeedTick.
            _scheduler = schedulerFactory.GetUIScheduler();
            _messenger = messenger;
            _inputDeviceProvider = inputDeviceProvider;
            _navigationManager = navigationManager;
            _dispatcher = dispatcher;
            // An empty list means mode changes made before Initialize loop over nothing.
            InputDevices = new List<IInputDevice>();
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<UserLogoffMessage>(this, this.OnUserLoggedOff);
        }

        /// <summary>
        /// Starts device change notification, loads the devices, subscribes to four messages, and
        /// then sends NavigationMode so every device starts in the mode CurrentMode already holds.
        /// </summary>
        public void Initialize()
        {
            DeviceChangeNotifier.Start();
            InputDevices = _inputDeviceProvider.Value.ToList();
            _messenger.Register<JumpToTimePopupChangeMessage>(this, ReceiveJumpToTimePopupChangeMessage);
            _messenger.Register<DialogEnterMessage>(this, ReceiveDialogEnterMessage);

            _messenger.Register<CellSelectedMessage>(this, ReceiveCellSelectedMessage);
            _messenger.Register<SyncPlaybackChangeMessage>(this, HandleSyncPlaybackChangeMessage);

            NavigationMode();
        }

        /// <summary>
        /// Swaps the sink used by LogMessage and its format variants. Passing null returns logging
        /// to the debug log.
        /// </summary>
        public void SetTestLogger(IInputDeviceTestLog testLog)
        {
            _testLog = testLog;
        }

        /// <summary>
        /// CurrentMode is set before the devices are told, so this class's mode guards already see
        /// the new mode while each device is updated.
        /// </summary>
        private void SetModeOnInputDevices(InputDeviceMode mode)
        {
            CurrentMode = mode;
            foreach (var inputDevice in InputDevices)
            {
                inputDevice.Mode(mode);
            }
        }

        /// <summary>
        /// Mode info is a second setting beside the mode, either sync or non-sync playback. It goes
        /// to the devices without touching CurrentMode.
        /// </summary>
        private void SetModeInfoOnInputDevices(InputDeviceModeInfo modeInfo)
        {
            foreach (var inputDevice in InputDevices)
            {
                inputDevice.ModeInfo(modeInfo);
            }
        }

        /// <summary>
        /// Maps a cell's input mode to a device mode. For PtzInputMode the cell's Status chooses:
        /// DigitalPTZ gives DigitalPtzMode and PTZ gives PtzMode. Any other status, or any other
        /// input mode, is only logged, and the mode stays as it was.
        /// </summary>
        private void SetModeFromCellInputMode(CellInputMode cellMode)
        {
            switch (cellMode)
            {
                case CellInputMode.NavigationInputMode:
                    NavigationMode();
                    break;
                case CellInputMode.PlaybackInputMode:
                    PlaybackMode();
                    break;
                case CellInputMode.PtzInputMode:
                    if (_selectedCell.Status == CameraPtzStatus.DigitalPTZ)
                    {
                        DigitalPtzMode();
                    }
                    else if (_selectedCell.Status == CameraPtzStatus.PTZ)
                    {
                        PtzMode();
                    }
                    else
                    {
                        LogMessage("CellInputMode does not match cell Status.");
                    }

                    break;
                default:
                    LogMessage("Invalid Mode.");
                    break;
            }
        }

        private void PtzMode()
        {
            SetModeOnInputDevices(InputDeviceMode.PtzMode);
        }

        private void DigitalPtzMode()
        {
            SetModeOnInputDevices(InputDeviceMode.DigitalPtzMode);
        }

        private void NavigationMode()
        {
            SetModeOnInputDevices(InputDeviceMode.NavigationMode);
        }

        private void PlaybackMode()
        {
            SetModeOnInputDevices(InputDeviceMode.PlaybackMode);
        }

        /// <summary>
        /// CellCallUpMode is used while the call-up dialog is visible, and the PlusCell variant
        /// once a monitor is selected in it; see SelectedCell_PropertyChanged.
        /// </summary>
        private void CallUpMode()
        {
            SetModeOnInputDevices(InputDeviceMode.CellCallUpMode);
        }

        private void CallUpModePlusCell()
        {
            SetModeOnInputDevices(InputDeviceMode.CellCallUpPlusCellMode);
        }

        private void DatePickerMode()
        {
            SetModeOnInputDevices(InputDeviceMode.DatePickerMode);
        }

        private void DialogEnterMode()
        {
            SetModeOnInputDevices(InputDeviceMode.DialogEnterMode);
        }

        /// <summary>
        /// Shuts each device down first, then stops the change notifier that Initialize started.
        /// </summary>
        public void ShutdownAllInputDevices()
        {
            foreach (var inputDevice in InputDevices)
            {
                inputDevice.Shutdown();
            }

            DeviceChangeNotifier.Stop();
        }

        /// <summary>
        /// G-series keyboards set how many G keys the shortcut manager accepts: GSeriesKeyboard12
        /// sets GK6 and GSeriesKeyboard15 sets GK9. Other device types are only logged.
        /// </summary>
        public void Connected(DeviceTypeId deviceTypeId)
        {
            LogMessageFormat1("{0} connected", deviceTypeId);

            if (deviceTypeId == DeviceTypeId.GSeriesKeyboard12)
            {
                _keyboardShortcutManager.MaxKeyboardGkeys = GKeys.GK6;
            }
            else if (deviceTypeId == DeviceTypeId.GSeriesKeyboard15)
            {
                _keyboardShortcutManager.MaxKeyboardGkeys = GKeys.GK9;
            }
        }

        /// <summary>
        /// Either G-series type disconnecting resets the limit to GKeys.None, whichever of the two
        /// was connected.
        /// </summary>
        public void Disconnected(DeviceTypeId deviceTypeId)
        {
            LogMessageFormat1("{0} disconnected", deviceTypeId);

            if (deviceTypeId == DeviceTypeId.GSeriesKeyboard12 ||
                deviceTypeId == DeviceTypeId.GSeriesKeyboard15)
            {
                _keyboardShortcutManager.MaxKeyboardGkeys = GKeys.None;
            }
        }

        /// <summary>
        /// DispatchIfNeeded runs the shortcut load on the application's dispatcher, and runs it
        /// directly when the caller is already on that dispatcher.
        /// </summary>
        public void LoadShortcut(int shortcutNumber, GSeriesInputDeviceBase keyboardBase)
        {
            LogMessageFormat1("Shortcut {0}", shortcutNumber);

            DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { _keyboardShortcutManager.LoadShortcut(shortcutNumber, keyboardBase); });
        }

        public void ChangeLayout(LayoutType layoutType)
        {
            _workspaceManager.GetActiveTabViewModel()?.ChangeLayout(layoutType);
        }

        /// <summary>
        /// This and Snapshot act only when the selected cell is a video cell; for any other cell,
        /// or none, they do nothing.
        /// </summary>
        public void AddBookmark()
        {
            LogMessage("Add Bookmark");
            (_selectedCell as VideoCellViewModelBase)?.ToggleEditBookmarkView();
        }

        public void Snapshot()
        {
            LogMessage("Take Snapshot");
            (_selectedCell as VideoCellViewModelBase)?.Snapshot();
        }

        /// <summary>
        /// Yields a null Task rather than a completed one when the selected cell is not a video
        /// cell. EnterPlayback behaves the same way.
        /// </summary>
        public Task TogglePlayback()
        {
            LogMessage("Toggle Playback");
            return (_selectedCell as VideoCellViewModelBase)?.PlaybackToggleAsync();
        }

        public Task EnterPlayback()
        {
            LogMessage("Enter Playback");
            return (_selectedCell as VideoCellViewModelBase)?.EnterPlaybackAsync();
        }

        /// <summary>
        /// Ignored in either PTZ mode. Otherwise it toggles sync for all playback groups on the
        /// active tab.
        /// </summary>
        public void ToggleSyncPlayback()
        {
            if (CurrentMode == InputDeviceMode.PtzMode || CurrentMode == InputDeviceMode.DigitalPtzMode)
            {
                return;
            }

            LogMessage("Toggle Sync Playback");
            _workspaceManager.GetActiveTabViewModel()?.Capabilities.SyncPlayback.ExecuteToggleSyncAllPlaybackGroupCommand();
        }

        /// <summary>
        /// Whether Alt is held at the moment of the call decides between digital PTZ and PTZ on the
        /// active tab's PTZ capability. Without an active tab nothing happens.
        /// </summary>
        public void Enter()
        {
            LogMessage("Enter");

            var tabViewModel = _workspaceManager.GetActiveTabViewModel();
            if (tabViewModel != null)
            {
                if (KeysDown.IsAltKeyHeldDown())
                {
                    tabViewModel.Capabilities.Ptz.ExecuteActivateDigitalPtzCommand();
                }
                else
                {
                    tabViewModel.Capabilities.Ptz.ExecuteActivatePtzCommand();
                }
            }
        }

        public void Escape()
        {
            LogMessage("Escape");
            // Forwards Escape to the active tab as a key stroke, so the tab's own Escape handling
            // applies.
            _workspaceManager.GetActiveTabViewModel()?.HandleKeyStroke(Key.Escape);
        }

        public void ShowHelp()
        {
            LogMessage("Show Help");
            // Help is opened asynchronously on the application dispatcher, so the device callback
            // returns without waiting for the help window.
            DispatcherWrapper.InvokeAsync(() => _helpFilesHelper.ShowHelpMenuHelp(), System.Windows.Application.Current.Dispatcher);
        }

        public void ShowKeyboardShortcutHelp()
        {
            LogMessage("Show Keyboard Shortcut Doc");
            DispatcherWrapper.InvokeAsync(() => _helpFilesHelper.ShowKeyboardShortcutsHelp(), System.Windows.Application.Current.Dispatcher);
        }

        public void LoadLastViewedCamera()
        {
            LogMessage("Load Last Viewed Camera");
            _selectedCell?.LoadLastViewedCamera();
        }

        public void ShowCellCallUpDialog()
        {
            LogMessage("Show Cell Call Up Dialog");
            // The continuation reads _selectedCell again when the dialog task ends, so if the
            // selection changed meanwhile, the newly selected cell's refresh rate is the one
            // updated.
            _selectedCell?.ShowCellCallUpDialog(Key.None).ContinueWith(t => (_selectedCell as VideoCellViewModelBase)?.UpdateRefreshRate());
        }

        /// <summary>
        /// Steps the active tab's playback capability to its previous data source;
        /// LoadNextCameraInList steps to the next one.
        /// </summary>
        public void LoadPreviousCameraInList()
        {
            LogMessage("LoadPreviousCameraInList");
            _workspaceManager.GetActiveTabViewModel()?.Capabilities.Playback.LoadPreviousDataSource();
        }

        public void LoadNextCameraInList()
        {
            LogMessage("Load Next Camera In List");
            _workspaceManager.GetActiveTabViewModel()?.Capabilities.Playback.LoadNextDataSource();
        }

        /// <summary>
        /// Falls back to the navigation manager's selected cell when _selectedCell is not a video
        /// cell. The popup is toggled on the UI dispatcher.
        /// </summary>
        public void ToggleDatePicker()
        {
            LogMessage("Toggle Date Picker");
            var cell = _selectedCell as VideoCellViewModelBase ?? _navigationManager.SelectedCell.CellViewModel;
            _dispatcher.Dispatch(() => cell?.JumpToJoystickHandler.ToggleJumpToTimePopup());
        }

        /// <summary>
        /// A maximized cell is restored; otherwise devices ask to go back to navigation.
        /// </summary>
        public void ExitFullscreenOrToggleNavigationInputMode()
        {
            if (_selectedCell != null && _selectedCell.IsMaximizedCellActivated)
            {
                ToggleFullscreen();
                return;
            }

            WantNavigationMode();
        }

        /// <summary>
        /// Switches PTZ on the selected video cell on or off; with Alt held, digital PTZ.
        /// </summary>
        public void TogglePtzInputMode(bool isAltHeldDown)
        {
            LogMessage("Toggle PTZ Input Mode");
            var cell = _selectedCell as VideoCellViewModelBase;
            if (cell == null)
            {
                return;
            }

            // The cell is captured before dispatching, so the command reaches the cell that was
            // selected at call time even if the selection changes before the dispatch runs.
            _dispatcher.Dispatch(() =>
            {
                if (isAltHeldDown)
                {
                    cell.ExecuteActivateDigitalPtzCommand();
                }
                else
                {
                    cell.ExecuteActivatePtzCommand();
                }
            });
        }

        public void ToggleFullscreen()
        {
            LogMessage("Toggle Fullscreen");
            _selectedCell?.ToggleFullscreen();
        }

        /// <summary>
        /// Does nothing in date-picker or PTZ modes. With a selected cell it does not set the mode
        /// itself: it clears the cell's input flag and sets the cell's LastInputMode, and when the
        /// cell raises PropertyChanged for LastInputMode, SelectedCell_PropertyChanged sets
        /// NavigationMode. Only when no cell is selected is NavigationMode set directly.
        /// </summary>
        public void WantNavigationMode()
        {
            if (CurrentMode == InputDeviceMode.DatePickerMode ||
                CurrentMode == InputDeviceMode.PtzMode ||
                CurrentMode == InputDeviceMode.DigitalPtzMode)
            {
                return;
            }

            if (_selectedCell != null)
            {
                try
                {
                    // A cell whose last input mode is PTZ is left untouched.
                    if (_selectedCell.LastInputMode == CellInputMode.PtzInputMode)
                    {
                        return;
                    }

                    if (_selectedCell.WantsJoystickOrKeyboardInput)
                    {
                        _selectedCell.WantsJoystickOrKeyboardInput = false;
                    }

                    _selectedCell.LastInputMode = CellInputMode.NavigationInputMode;
                }
                catch (NullReferenceException e)
                {
                    Common.Logging.Log.Error("The cell has become null.", e);
                }
            }
            else
            {
                NavigationMode();
            }
        }

        private void LogNotInPtzMessage(string methodName)
        {
            LogMessageFormat2(_wrongModeMessage, _ptzMode, methodName);
        }


        /// <summary>
        /// True for both PtzMode and DigitalPtzMode; the PTZ commands, HandleData and
        /// SetModeInfoFromCell test it.
        /// </summary>
        private bool IsAPtzMode()
        {
            if (CurrentMode == InputDeviceMode.PtzMode || CurrentMode == InputDeviceMode.DigitalPtzMode)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This is async void, so exceptions from HandleJoystickData are not returned to the device
        /// caller. Axis values go to CurrentPtzController's controller, not to _selectedCell, and
        /// nothing is sent while that controller is null.
        /// </summary>
        public async void HandleData(int x, int y, int z, int u)
        {
            if (!IsAPtzMode())
            {
                LogNotInPtzMessage("HandleData");
                return;
            }

            if (CurrentPtzController.PtzController != null)
            {
                await CurrentPtzController.PtzController.HandleJoystickData(x, y, z, u);
            }
        }

        /// <summary>
        /// Each focus, iris and home command wraps its action in DoPtz and hands the task to
        /// RunAsync instead of returning it. CallerMemberName gives DoPtz the public method's name
        /// for the log, for example DecreaseFocus.
        /// </summary>
        public void DecreaseFocus()
        {
            var method = DoPtz(async p => await p.Focus.FocusOut());
            method.RunAsync();
        }

        public void IncreaseFocus()
        {
            var method = DoPtz(async p => await p.Focus.FocusIn());
            method.RunAsync();
        }

        public void StopFocus()
        {
            var method = DoPtz(async p => await p.Focus.Stop());
            method.RunAsync();
        }

        public void OpenIris()
        {
            var method = DoPtz(async p => await p.Iris.Open());
            method.RunAsync();
        }

        public void CloseIris()
        {
            var method = DoPtz(async p => await p.Iris.Close());
            method.RunAsync();
        }

        public void StopIris()
        {
            var method = DoPtz(async p => await p.Iris.Stop());
            method.RunAsync();
        }

        public void PtzHome()
        {
            var method = DoPtz(async p =>
            {
                await p.GoToHome();
                return;
            });

            method.RunAsync();
        }

        /// <summary>
        /// Mode guard for PTZ commands: outside both PTZ modes it logs the caller and returns
        /// without acting. A selected cell that is not ICanPtz gets nothing. A cell without a
        /// controller gets NullPtzController.Instance, so the action itself never tests for null.
        /// </summary>
        private async Task DoPtz(Func<IPtzController, Task> ptzAction, [CallerMemberName] string name = "UnknownPtzAction")
        {
            if (!IsAPtzMode())
            {
                LogNotInPtzMessage(name);
                return;
            }

            LogMessage(name);
            if (_selectedCell is ICanPtz selectedCell)
            {
                await ptzAction(selectedCell.PtzController ?? NullPtzController.Instance);
            }
        }

        private void LogNotInPlaybackMessage(string methodName)
        {
            LogMessageFormat2(_wrongModeMessage, _playbackMode, methodName);
        }

        /// <summary>
        /// Core of the playback commands. In order it checks the mode, logs, requires a video cell
        /// that is in playback and accepts device input, stops any speed repeat, runs the action
        /// with the cell's current playback manager, and reports the action to the collaboration
        /// watcher. Because the repeat is stopped first, every new command cancels a running speed
        /// tick; SpeedForward and SpeedReverse schedule their own tick inside the action, after
        /// that stop.
        /// </summary>
        private async Task DoPlayback(Func<VideoCellViewModelBase, IPlaybackManager, Task> action, string logMessage = null, [CallerMemberName] string memberName = "Unknown")
        {
            if (CurrentMode != InputDeviceMode.PlaybackMode)
            {
                LogNotInPlaybackMessage(memberName);
                return;
            }

            LogMessage(logMessage ?? memberName);

            if (!(_selectedCell is VideoCellViewModelBase videoCell))
            {
                return;
            }

            // check that the cell is in playback mode. Otherwise we will crash when doing the action.
            // or check that the cell is allowed to receive joystick inpute, even in playback mode, otherwise any joystick or keyboard event is sent to the cell.
            if (!videoCell.IsPlaybackMode() || !videoCell.WantsJoystickOrKeyboardInput)
            {
                return;
            }

            StopSpeedAutoIncrement();
            await action(videoCell, videoCell.GetCurrentPlaybackManager());
            videoCell.CollaborationWatcher.OnCollaborationAction(nameof(DoPlayback));
        }

        /// <summary>
        /// Overload for actions that need only the playback manager. It passes memberName on, so
        /// the log still names the public caller, for example StepForward.
        /// </summary>
        private Task DoPlayback(Func<IPlaybackManager, Task> action, string logMessage = null, [CallerMemberName] string memberName = "Unknown")
        {
            return DoPlayback(async (videoCell, playbackManager) => await action(playbackManager), logMessage, memberName);
        }

        public Task StepForward()
        {
            return DoPlayback(async playbackManager => await playbackManager.UICommands.StepForwardCommand.ExecuteAsync(true));
        }

        public Task StepBack()
        {
            return DoPlayback(async playbackManager => await playbackManager.UICommands.StepBackCommand.ExecuteAsync(true));
        }

        /// <summary>
        /// The tick is scheduled before the first step. Example: a call at t=0 steps the speed
        /// once, then IncreaseFastForwardSpeed steps it again at about 1 s, 2 s, and so on, until
        /// StopSpeedAutoIncrement or a later playback command. Holding Shift includes fractional
        /// speeds.
        /// </summary>
        public Task SpeedForward()
        {
            return DoPlayback(async (videoCell, playbackManager) =>
            {
                ScheduleSpeedTick(videoCell, IncreaseFastForwardSpeed);
                await playbackManager.IncrementSpeed(includeFractionalSpeeds: KeysDown.IsShiftKeyHeldDown());
            });
        }

        /// <summary>
        /// Mirrors SpeedForward, using DecrementSpeed and IncreaseFastReverseSpeed.
        /// </summary>
        public Task SpeedReverse()
        {
            return DoPlayback(async (videoCell, playbackManager) =>
            {
                ScheduleSpeedTick(videoCell, IncreaseFastReverseSpeed);
                await playbackManager.DecrementSpeed(includeFractionalSpeeds: KeysDown.IsShiftKeyHeldDown());
            });
        }

        // The IPlaybackModeInput form that devices call: the speed steps read Shift themselves and
        // always step on until StopSpeedAutoIncrement.
        public Task SpeedForward(bool isShiftKeyDown, bool autoIncrement) => SpeedForward();

        public Task SpeedReverse(bool isShiftKeyDown, bool autoIncrement) => SpeedReverse();

        /// <summary>
        /// Called at the start of each playback action, by Play and Live, and by the tick itself
        /// once the cell leaves playback.
        /// </summary>
        public void StopSpeedAutoIncrement()
        {
            _scheduledSpeedTickAction.Dispose();
        }

        public Task Pause()
        {
            return DoPlayback(async playbackManager => await playbackManager.Pause());
        }

        public Task Play()
        {
            return Play(1);
        }

        /// <summary>
        /// CheckCellStateForPlayback and StopSpeedAutoIncrement run before DoPlayback's mode guard.
        /// So even a refused Play stops the speed repeat, and in playback mode it first turns on
        /// the input flag that DoPlayback requires. Speeds that PlaybackSpeeds.IsLegitimateSpeed
        /// rejects are logged and dropped; Play() uses speed 1.
        /// </summary>
        public Task Play(double speed)
        {
            CheckCellStateForPlayback();
            StopSpeedAutoIncrement();

            return DoPlayback(
                async (videoCell, playbackManager) =>
                    {
                        if (!PlaybackSpeeds.IsLegitimateSpeed(speed))
                        {
                            Log.Debug($"Play called with non-supported speed : {speed}.");
                            return;
                        }

                        await playbackManager.Play(speed);
                    },
                $"Play at speed {speed}.");
        }

        /// <summary>
        /// Skips DoPlayback, so it needs playback mode but not a video cell that is in playback and
        /// wants input. A missing cell or manager awaits a completed task instead.
        /// </summary>
        public async Task Live()
        {
            if (CurrentMode != InputDeviceMode.PlaybackMode)
            {
                LogNotInPlaybackMessage(nameof(Live));
                return;
            }

            LogMessage("Live");
            StopSpeedAutoIncrement();

            var videoCell = _selectedCell as VideoCellViewModelBase;
            await (videoCell?.GetCurrentPlaybackManager()?.GoLive(false) ?? Task.FromResult(false));
            videoCell?.CollaborationWatcher.OnCollaborationAction(nameof(Live));
        }

        /// <summary>
        /// Replaces any earlier tick, then runs tickAction every UPDATE_SPEED_TICK on _scheduler
        /// while the captured cell is in playback. The first tick that finds the cell out of
        /// playback stops the repeat.
        /// </summary>
        private void ScheduleSpeedTick(VideoCellViewModelBase videoCell, Action<VideoCellViewModelBase> tickAction)
        {
            StopSpeedAutoIncrement();


            _scheduledSpeedTickAction = _scheduler.SchedulePeriodic(UPDATE_SPEED_TICK,
                                                                    () =>
                                                                        {
                                                                            if (videoCell.IsPlaybackMode())
                                                                            {
                                                                                tickAction(videoCell);
                                                                            }
                                                                            else
                                                                            {
                                                                                StopSpeedAutoIncrement();
                                                                            }
                                                                        });
        }

        /// <summary>
        /// Async void because it serves as the tick action. Exceptions are caught and logged at
        /// debug level, so a failed step does not stop the periodic tick; IncreaseFastReverseSpeed
        /// works the same way.
        /// </summary>
        private async void IncreaseFastForwardSpeed(VideoCellViewModelBase videoCell)
        {
            try
            {
                await videoCell.GetCurrentPlaybackManager().IncrementSpeed(includeFractionalSpeeds: KeysDown.IsShiftKeyHeldDown());
                videoCell.CollaborationWatcher.OnCollaborationAction(nameof(IncreaseFastForwardSpeed));
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        private async void IncreaseFastReverseSpeed(VideoCellViewModelBase videoCell)
        {
            try
            {
                await videoCell.GetCurrentPlaybackManager().DecrementSpeed(includeFractionalSpeeds: KeysDown.IsShiftKeyHeldDown());
                videoCell.CollaborationWatcher.OnCollaborationAction(nameof(IncreaseFastReverseSpeed));
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        /// <summary>
        /// Returns early with a warning when no cell is selected. In playback mode it turns on
        /// WantsJoystickOrKeyboardInput, which DoPlayback checks, so Play can reach a cell that had
        /// been refusing device input.
        /// </summary>
        private void CheckCellStateForPlayback()
        {
            var selectedCell = _selectedCell;

            // make sure the cell is initialized
            if (selectedCell == null)
            {
                Log.Warn("Playback command was issued to an invalid cell");
                return;
            }

            if (CurrentMode == InputDeviceMode.PlaybackMode && !selectedCell.WantsJoystickOrKeyboardInput)
            {
                Log.Info("Allow Joystick or Keyboard input to be sent to cell.");
                selectedCell.WantsJoystickOrKeyboardInput = true;
            }
        }

        private void LogNotInNavigationMessage(string methodName)
        {
            LogMessageFormat2(_wrongModeMessage, _navigationMode, methodName);
        }

        /// <summary>
        /// Each navigation command needs NavigationMode and a tab that supports navigation. The
        /// move runs on the application dispatcher, and TabCapabilityNavigation is read again
        /// inside the dispatched call.
        /// </summary>
        public void NavigateLeft()
        {
            if (CurrentMode != InputDeviceMode.NavigationMode)
            {
                LogNotInNavigationMessage("NavigateLeft");
                return;
            }

            if (IsTabNavigationSupported)
            {

                LogMessage("Navigate Left");
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { TabCapabilityNavigation.NavigateLeft(); });
            }
        }

        public void NavigateRight()
        {
            if (CurrentMode != InputDeviceMode.NavigationMode)
            {
                LogNotInNavigationMessage("NavigateRight");
                return;
            }

            if (IsTabNavigationSupported)
            {
                LogMessage("Navigate Right");
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { TabCapabilityNavigation.NavigateRight(); });
            }
        }

        public void NavigateUp()
        {
            if (CurrentMode != InputDeviceMode.NavigationMode)
            {
                LogNotInNavigationMessage("NavigateUp");
                return;
            }

            if (IsTabNavigationSupported)
            {
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { TabCapabilityNavigation.NavigateUp(); });
            }
        }

        public void NavigateDown()
        {
            if (CurrentMode != InputDeviceMode.NavigationMode)
            {
                LogNotInNavigationMessage("NavigateDown");
                return;
            }

            if (IsTabNavigationSupported)
            {
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { TabCapabilityNavigation.NavigateDown(); });
            }
        }

        /// <summary>
        /// Here a wrong mode only logs; the stop is still dispatched whenever the tab supports
        /// navigation.
        /// </summary>
        public void NavigateStop()
        {
            if (CurrentMode != InputDeviceMode.NavigationMode)
            {
                LogNotInNavigationMessage("NavigateStop");
            }

            if (IsTabNavigationSupported)
            {
                DispatchHelper.DispatchIfNeeded(System.Windows.Application.Current, () => { TabCapabilityNavigation.NavigateStop(); });
            }
        }

        private void LogNotInCellCallUpMessage(string methodName)
        {
            LogMessageFormat2(_wrongModeMessage, _cellCallUpMode, methodName);
        }

        /// <summary>
        /// Guard for the call-up dialog commands: the action runs only in CellCallUpMode or
        /// CellCallUpPlusCellMode, and the caller's name is logged either way.
        /// </summary>
        private void CallUpAction(Action action, [CallerMemberName] string callerName = "")
        {
            if (CurrentMode != InputDeviceMode.CellCallUpMode && CurrentMode != InputDeviceMode.CellCallUpPlusCellMode)
            {
                LogNotInCellCallUpMessage(callerName);
                return;
            }

            LogMessage(callerName);
            action();
        }

        public void GoToPreset()
        {
            CallUpAction(() => { _selectedCell?.GoToPresetFromDialog(string.Empty); });
        }

        /// <summary>
        /// Hides the dialog and then, for video cells, updates the refresh rate, as
        /// ShowCellCallUpDialog does after its dialog task.
        /// </summary>
        public void CloseCellCallUpDialog()
        {
            CallUpAction(() =>
                         {
                             if (_selectedCell != null)
                             {
                                 _selectedCell.HideCellCallUpDialog();
                                 (_selectedCell as VideoCellViewModelBase)?.UpdateRefreshRate();
                             }
                         });
        }

        public void AssignDataSource()
        {
            CallUpAction(() => { _selectedCell?.AssignCameraFromDialog(); });
        }

        public void Backspace()
        {
            CallUpAction(() => { _selectedCell?.CellCallUpDialog?.BackSpace(); });
        }

        public void MonitorSelect()
        {
            CallUpAction(() => { _selectedCell?.CellCallUpDialog?.MonitorSelect(); });
        }

        public void CellSelect()
        {
            CallUpAction(() => { _selectedCell?.CellCallUpDialog?.CellSelect(); });
        }

        public void JumpToTime()
        {
            CallUpAction(() => { _selectedCell?.JumpToTimeFromCallUpDialog(); });
        }


        private void LogNotInDatePickerModeMessage(string methodName)
        {
            LogMessageFormat2(_wrongModeMessage, _datePickerMode, methodName);
        }

        /// <summary>
        /// The popup flag is read before the mode check. Enter is dispatched to the video cell's
        /// jump handler only while the popup is open.
        /// </summary>
        public void DatePickerEnter()
        {
            var isOpen = _jumpToTimePopupIsOpen;

            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerEnter));
                return;
            }

            if (_selectedCell is VideoCellViewModelBase)
            {
                var videoCell = _selectedCell as VideoCellViewModelBase;

                if (isOpen)
                {
                    _dispatcher.Dispatch(() => videoCell.JumpToJoystickHandler.Enter());
                }
            }
        }

        /// <summary>
        /// The date-picker moves run directly, without dispatch, and only while the popup is open.
        /// A cell that is not a video cell makes them no-ops.
        /// </summary>
        public void DatePickerLeft()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerLeft));
                return;
            }

            if (_jumpToTimePopupIsOpen && _selectedCell is VideoCellViewModelBase)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.MoveLeft();
            }
        }

        public void DatePickerRight()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerRight));
                return;
            }

            if (_jumpToTimePopupIsOpen)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.MoveRight();
            }
        }

        public void DatePickerUp()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerUp));
                return;
            }

            if (_jumpToTimePopupIsOpen)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.MoveUp();
            }
        }

        public void DatePickerDown()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerDown));
                return;
            }

            if (_jumpToTimePopupIsOpen)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.MoveDown();
            }
        }

        public void DatePickerStop()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerStop));
                return;
            }

            if (_jumpToTimePopupIsOpen)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.StopMovement();
            }
        }

        /// <summary>
        /// Moves the picker to its previous field. The log line is written even when the popup is
        /// closed; DatePickerJumpRight does the same for the next field.
        /// </summary>
        public void DatePickerJumpLeft()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerJumpLeft));
                return;
            }

            if (_jumpToTimePopupIsOpen && _selectedCell is VideoCellViewModelBase)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.PreviousField();
            }
            LogMessage("Jump Left");
        }

        public void DatePickerJumpRight()
        {
            if (CurrentMode != InputDeviceMode.DatePickerMode)
            {
                LogNotInDatePickerModeMessage(nameof(DatePickerJumpRight));
                return;
            }

            if (_jumpToTimePopupIsOpen && _selectedCell is VideoCellViewModelBase)
            {
                (_selectedCell as VideoCellViewModelBase)?.JumpToJoystickHandler.NextField();
            }
            LogMessage("Jump Right");
        }

        /// <summary>
        /// Sends a Return key press through WindowsInput's InputSimulator to whichever window has
        /// keyboard focus. No mode is checked.
        /// </summary>
        public void DialogEnter()
        {
            var keyboardSimulator = new InputSimulator();
            keyboardSimulator.Keyboard.KeyPress(VirtualKeyCode.RETURN);
        }

        /// <summary>
        /// Opening a dialog saves the current mode and switches to DialogEnterMode; closing
        /// restores the saved mode. Example: in PlaybackMode, an open gives DialogEnterMode with
        /// _previousMode PlaybackMode, and a close returns to PlaybackMode and sets _previousMode
        /// to DialogEnterMode, so a duplicate close does nothing. A second open while already in
        /// DialogEnterMode keeps the first saved mode.
        /// </summary>
        private void ReceiveDialogEnterMessage(DialogEnterMessage message)
        {
            if (message == null)
            {
                return;
            }

            if (message.IsOpen && CurrentMode != InputDeviceMode.DialogEnterMode)
            {
                _previousMode = CurrentMode;
                DialogEnterMode();
            }
            else if (!message.IsOpen && _previousMode != InputDeviceMode.DialogEnterMode && CurrentMode == InputDeviceMode.DialogEnterMode)
            {
                SetModeOnInputDevices(_previousMode);
                _previousMode = InputDeviceMode.DialogEnterMode;
            }
        }

        /// <summary>
        /// Same save-and-restore as for dialogs, applied to the jump-to-time popup and
        /// DatePickerMode. Both share _previousMode, so a dialog opened over an open popup saves
        /// DatePickerMode and returns to it when the dialog closes.
        /// </summary>
        private void ReceiveJumpToTimePopupChangeMessage(JumpToTimePopupChangeMessage jumpToTimePopupChangeMessage)
        {
            if (jumpToTimePopupChangeMessage == null)
            {
                return;
            }

            // The flag is stored before the mode switch, so date-picker commands issued in the new
            // mode already see the popup as open.
            _jumpToTimePopupIsOpen = jumpToTimePopupChangeMessage.IsOpen;
            LogMessageFormat1("Popup Open is {0}", _jumpToTimePopupIsOpen);

            if (_jumpToTimePopupIsOpen && CurrentMode != InputDeviceMode.DatePickerMode)
            {
                _previousMode = CurrentMode;
                DatePickerMode();
            }
            else if (!_jumpToTimePopupIsOpen && _previousMode != InputDeviceMode.DatePickerMode && CurrentMode == InputDeviceMode.DatePickerMode)
            {
                SetModeOnInputDevices(_previousMode);
                _previousMode = InputDeviceMode.DatePickerMode;
            }
        }

        /// <summary>
        /// Picks the cell on the message's tab whose CellDefinition.Index equals the selected
        /// index. No match gives null, which SetSelectedCell only logs.
        /// </summary>
        private void ReceiveCellSelectedMessage(CellSelectedMessage message)
        {
            var cellVM = (message.ActiveTabViewModel.Capabilities.Cells.CellViewModels?.
                          FirstOrDefault(c => c.CellDefinition.Index == message.SelectedCellIndex));

            SetSelectedCell(cellVM);
        }

        private void HandleSyncPlaybackChangeMessage(SyncPlaybackChangeMessage message)
        {
            // Mode info is sent first; then, in sync playback, every device is forced to
            // NavigationMode.
            var modeInfo = message.IsSyncPlaybackActive ? InputDeviceModeInfo.SyncPlaybackMode : InputDeviceModeInfo.NonSyncPlaybackMode;
            SetModeInfoOnInputDevices(modeInfo);

            // When the Save or Revert button of a Tab is clicked, the playback state is changed from playback to navigation.
            // The last cell that had focus was in playback mode and the cell will set the input device mode to playback mode.
            // Since the changes in TabViewModel happen after the cells, the input device mode will be set to playback after the
            // highlight is set to navigation mode. To prevent this problem, the playback change message will have a flag if the
            // active tab is in sync playback.
            if (modeInfo == InputDeviceModeInfo.SyncPlaybackMode)
            {
                this.SetModeOnInputDevices(InputDeviceMode.NavigationMode);
            }
        }

        /// <summary>
        /// Null keeps the current cell. Otherwise the handlers move from the old cell to the new
        /// one. Selecting the same cell again detaches and then reattaches them, so they are never
        /// added twice. The mode and mode info are taken from the new cell before its handlers are
        /// attached.
        /// </summary>
        public void SetSelectedCell(CellViewModelBase cellViewModel)
        {
            if (cellViewModel == null)
            {
                LogMessage("Null Cell");
                return;
            }

            if (_selectedCell != null)
            {
                _selectedCell.PropertyChanged -= SelectedCell_PropertyChanged;
                _selectedCell.SwappedEventHandler -= SelectedCell_SwappedEvent;
            }

            LogMessage("Set Selected Cell");
            _selectedCell = cellViewModel;
            SetModeFromCellInputMode(_selectedCell.LastInputMode);
            SetModeInfoFromCell(_selectedCell);

            _selectedCell.PropertyChanged += SelectedCell_PropertyChanged;
            _selectedCell.SwappedEventHandler += SelectedCell_SwappedEvent;
        }

        /// <summary>
        /// Leaves mode info unchanged in PTZ modes. A video cell that its sync playback manager
        /// reports as a group member gives SyncPlaybackMode; any other cell, including non-video
        /// cells, gives NonSyncPlaybackMode.
        /// </summary>
        private void SetModeInfoFromCell(CellViewModelBase cellViewModel)
        {
            if (IsAPtzMode())
            {
                return;
            }

            var videoCellVm = cellViewModel as VideoCellViewModelBase;

            if (videoCellVm != null && videoCellVm.SyncPlaybackManager != null && videoCellVm.SyncPlaybackManager.IsMemberOfSyncPlaybackGroup(videoCellVm))
            {
                SetModeInfoOnInputDevices(InputDeviceModeInfo.SyncPlaybackMode);
                return;
            }

            SetModeInfoOnInputDevices(InputDeviceModeInfo.NonSyncPlaybackMode);
        }

        /// <summary>
        /// Maps cell property changes to modes. LastInputMode resets both mode and mode info. The
        /// call-up dialog's visibility switches to CellCallUpMode or back to the cell's input mode.
        /// Monitor selection toggles between the two call-up modes. A Status change while the cell
        /// is in PTZ picks PTZ or digital PTZ again. The names are compared as literal strings, so
        /// they must match the cell's property names exactly.
        /// </summary>
        private void SelectedCell_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("LastInputMode"))
            {
                SetModeFromCellInputMode(_selectedCell.LastInputMode);
                SetModeInfoFromCell(_selectedCell);
            }
            else if (e.PropertyName.Equals("IsCellCallUpDialogVisible"))
            {
                if (_selectedCell.IsCellCallUpDialogVisible)
                {
                    CallUpMode();
                }
                else
                {
                    SetModeFromCellInputMode(_selectedCell.LastInputMode);
                }
            }
            else if (e.PropertyName.Equals("IsCellCallUpMonitorSelected"))
            {
                if (_selectedCell.IsCellCallUpMonitorSelected)
                {
                    CallUpModePlusCell();
                }
                else
                {
                    CallUpMode();
                }
            }
            else if (e.PropertyName.Equals("Status") && _selectedCell.IsInPtzMode)
            {
                SetModeFromCellInputMode(_selectedCell.LastInputMode);
            }
        }

        /// <summary>
        /// When the selected cell reports a swap and is no longer selected, the first selected cell
        /// on the active tab becomes the selection. If none is found, null is passed and the old
        /// cell stays selected.
        /// </summary>
        private void SelectedCell_SwappedEvent(object sender, EventArgs e)
        {
            if (!_selectedCell.IsSelected)
            {                
                var selectedCellVM = _workspaceManager.GetActiveTabViewModel()?.Capabilities.Cells.CellViewModels?.
                                                       FirstOrDefault(x => x?.IsSelected ?? false);

                this.SetSelectedCell(selectedCellVM);
            }
        }

        /// <summary>
        /// The handlers are detached from the old cell and then the reference is cleared; the next
        /// SetSelectedCell call attaches them to the new cell.
        /// </summary>
        private void OnUserLoggedOff(UserLogoffMessage msg)
        {
            if (_selectedCell != null)
            {
                _selectedCell.PropertyChanged -= SelectedCell_PropertyChanged;
                _selectedCell.SwappedEventHandler -= SelectedCell_SwappedEvent;
            }

            _selectedCell = null;
        }

        /// <summary>
        /// The three log helpers write to the test log when one is set and to the debug log
        /// otherwise; the number of arguments picks the Format1 or Format2 variant.
        /// </summary>
        private void LogMessageFormat2(string message, object arg0, object arg1)
        {
            if (_testLog != null)
            {
                _testLog.AddCallFormat2(message, arg0, arg1);
            }
            else
            {
                Common.Logging.Log.DebugFormat2(message, arg0, arg1);
            }
        }

        private void LogMessageFormat1(string message, object arg1)
        {
            if (_testLog != null)
            {
                _testLog.AddCallFormat1(message, arg1);
            }
            else
            {
                Common.Logging.Log.DebugFormat1(message, arg1);
            }
        }

        private void LogMessage(string message)
        {
            if (_testLog != null)
            {
                _testLog.AddCall(message);
            }
            else
            {
                Common.Logging.Log.Debug(message);
            }
        }
    }
}
