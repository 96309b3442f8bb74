using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Unity;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.ViewModel;
using WindowsInput;
using WindowsInput.Native;

namespace Dranetia.Phoenix.UI.Playback
{
    /// <summary>
    /// Contains all the state machine handlers for the Jump To Time window operating with
    /// the joystick navigation. The handlers should be very simple, no logic, if possible - 
    /// the intent is that all the navigation is handled by the state machine (in configuration).
    /// 
    /// Handlers simply act as bridge between the joystick input (via state machine) 
    /// and the actual UI elements (inside the Jump To popup).
    /// 
    /// Navigation is handled by sending keys (using the InputSimulator package) at the end of each 
    /// call.
    /// </summary>
    public class JumpToJoystickHandler
    {
        private readonly VideoCellViewModelBase _cellViewModel;
        private readonly CellVcrControlsViewModel _cellVcrControlsViewModel;
        /// <summary>
        /// Each key keeps its own pressed state and repeat timer. Only one key should be held at a
        /// time, which the Move methods enforce.
        /// </summary>
        private readonly KeyManager _upArrow = new KeyManager(VirtualKeyCode.UP);
        private readonly KeyManager _downArrow = new KeyManager(VirtualKeyCode.DOWN);
        private readonly KeyManager _controlLeftArrow = new KeyManager(VirtualKeyCode.CONTROL, VirtualKeyCode.LEFT);
        private readonly KeyManager _controlRightArrow = new KeyManager(VirtualKeyCode.CONTROL, VirtualKeyCode.RIGHT);
        private readonly KeyManager _tabKey = new KeyManager(VirtualKeyCode.TAB);
        private readonly KeyManager _shiftTabKey = new KeyManager(VirtualKeyCode.SHIFT, VirtualKeyCode.TAB);

        public JumpToJoystickHandler(VideoCellViewModelBase cellViewModel, CellVcrControlsViewModel cellVcrControlsViewModel)
        {
            _cellViewModel = cellViewModel;
            _cellVcrControlsViewModel = cellVcrControlsViewModel;
        }

        /// <summary>
        /// Look up the VM for any sync playback controls
        /// </summary>
        /// <returns>SyncPlaybackBarViewModel; null if none found</returns>
        private SyncPlaybackBarViewModel getSyncPlaybackBarViewModel()
        {
            // Both playback bars are found by walking the visual tree of the parent window. With
            // no window, or no bar in it, null is returned.
            if (_cellViewModel.ParentDetail != null && _cellViewModel.ParentDetail.ParentWindow != null)
            {
                SyncPlaybackBarView syncPlaybackBarView = _cellViewModel.ParentDetail.ParentWindow.FindVisualChildren<SyncPlaybackBarView>().FirstOrDefault();
                if (syncPlaybackBarView != null)
                    return syncPlaybackBarView.DataContext as SyncPlaybackBarViewModel;
            }
            return null;
        }

        /// <summary>
        /// Look up the VM for Investigation playback controls
        /// </summary>
        /// <returns>InvestigationPlaybackBarViewModel; null if none found</returns>
        private InvestigationPlaybackBarViewModel getInvestigationPlaybackBarViewModel()
        {
            if (_cellViewModel.ParentDetail != null && _cellViewModel.ParentDetail.ParentWindow != null)
            {
                InvestigationPlaybackBarView investigationPlaybackBarView = _cellViewModel.ParentDetail.ParentWindow.FindVisualChildren<InvestigationPlaybackBarView>().FirstOrDefault();
                if (investigationPlaybackBarView != null)
                    return investigationPlaybackBarView.DataContext as InvestigationPlaybackBarViewModel;
            }
            return null;
        }

        /// <summary>
        /// Look up both Investigation and Sync Playback control VMs
        /// </summary>
        /// <returns>SyncPlaybackBarViewModelBase; null if none found</returns>
        private SyncPlaybackBarViewModelBase getInvestigationOrSyncPlaybackViewModel()
        {
            // The Investigation bar is checked before the sync bar, so if both are present the
            // Investigation one is used.
            SyncPlaybackBarViewModelBase vm = getInvestigationPlaybackBarViewModel();
            if (vm != null)
                return vm;

            vm = getSyncPlaybackBarViewModel();
            if (vm != null)
                return vm;

            return null;
        }
        /// <summary>
        /// Is the popup currently open?
        /// </summary>
        /// <returns>true if open; false if closed</returns>
        public bool IsJumpToTimePopupOpen()
        {
            SyncPlaybackBarViewModelBase vm = getInvestigationOrSyncPlaybackViewModel();
            if (vm != null)
                return vm.VcrControlsViewModel.JumpToTimePopupIsOpen;
            return false;
        }

        /// <summary>
        /// Releasing every key stops all auto-repeat. Releasing a key that is not down does
        /// nothing.
        /// </summary>
        public void StopMovement()
        {
            _downArrow.KeyUp();
            _upArrow.KeyUp();
            _controlLeftArrow.KeyUp();
            _controlRightArrow.KeyUp();
            _tabKey.KeyUp();
            _shiftTabKey.KeyUp();
        }
        /// <summary>
        /// Launch the popup on joystick Select when it is closed - this is not part of the Vcr Controls
        /// and must be handled specially. When the popup is already open, simply close it.
        /// </summary>
        public void ToggleJumpToTimePopup()
        {
            bool popupIsOpen = false;

            // In synchronized playback the popup belongs to the bar view model, not to the cell's
            // own VCR controls, so the open state is flipped there.
            if (_cellViewModel.CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                // Note: New VcrControl VMs have been added as a temporary work-around. For more information,
                // see comments in CellViewModel.StartSynchronizedPlayback() function
                try
                {
                    SyncPlaybackBarViewModelBase syncPlaybackBarViewModel = getInvestigationOrSyncPlaybackViewModel();
                    if (syncPlaybackBarViewModel != null)
                    {
                        // The toggle runs only when a bar is found. With no bar, popupIsOpen stays
                        // false and no window is activated.
                        syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen = !syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen;
                        popupIsOpen = syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen;
                    }
                }
                catch (Exception exception)
                {
                    Log.DebugException(exception);
                }
            }
            else if (_cellVcrControlsViewModel.JumpToTimePopupIsOpen)
            {
                // The close path leaves popupIsOpen false, so focus is not moved.
                _cellVcrControlsViewModel.CloseJumpToTimeCommand.Execute(null);
            }
            else
            {
                // At this point we know we want to open the JumpToTime dialog
                _cellViewModel.IsCellHoverControlsVisible = true;
                _cellVcrControlsViewModel.ShowJumpToTimePopup();
                popupIsOpen = true;
            }

            if (popupIsOpen)
            {
                // Activation runs through the dispatcher, after the open has been processed, so
                // the simulated keys reach the popup window.
                if (_cellViewModel.ParentDetail?.ParentWindow != null)
                {
                    // put keyboard focus on the popup window when using the Joystick to launch it.
                    _cellViewModel.Dispatcher.InvokeAsync(() => _cellViewModel.ParentDetail.ParentWindow.Activate());
                }
            }
        }

        public void Enter()
        {
            // Note: New VcrControl VMs have been added as a temporary work-around. For more information,
            // see comments in CellViewModel.StartSynchronizedPlayback() function
            if (_cellViewModel.CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                SyncPlaybackBarViewModelBase syncPlaybackBarViewModel = getInvestigationOrSyncPlaybackViewModel();
                if (syncPlaybackBarViewModel != null && syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen)
                {
                    // The popup view model comes from the container, so this handler and the popup
                    // must share the one instance the container resolves.
                    JumpToPopupViewModel vm = ViewModelLocator.Container.Resolve<JumpToPopupViewModel>();
                    // Enter on the current-time button only refreshes the timestamp. Enter
                    // anywhere else jumps to the chosen time and closes the popup.
                    if (vm.IsCurrentTimeButtonKeyboardFocused)
                    {
                        // refresh the timestamp to the current time
                        vm.Timestamp = DateTime.Now;
                    }
                    else
                    {
                        // The popup time is local, and the jump command is given UTC.
                        DateTimeEventArgs timeArgs = new DateTimeEventArgs(vm.Timestamp.ToUniversalTime());

                        syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimeCommand.Execute(timeArgs);
                        syncPlaybackBarViewModel.VcrControlsViewModel.CloseJumpToTimeCommand.Execute(null);
                        // The flag is cleared explicitly after the close command, so the open
                        // state is false even if the command does not reset it.
                        syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen = false;
                    }
                }
            }
            else if (_cellVcrControlsViewModel.JumpToTimePopupIsOpen)
            {
                JumpToPopupViewModel vm = ViewModelLocator.Container.Resolve<JumpToPopupViewModel>();
                if (vm.IsCurrentTimeButtonKeyboardFocused)
                {
                    // refresh the timestamp to the current time
                    vm.Timestamp = DateTime.Now;
                    return;
                }
                DateTimeEventArgs timeArgs = new DateTimeEventArgs(vm.Timestamp.ToUniversalTime());

                _cellVcrControlsViewModel.JumpToTimeCommand.Execute(timeArgs);
                _cellVcrControlsViewModel.CloseJumpToTimeCommand.Execute(null);
            }
        }

        /// <summary>
        /// Can Joystick currently operate the popup?
        /// </summary>
        /// <returns></returns>
        public bool ShouldJumpToTimePopupGetInput()
        {
            if (_cellViewModel.CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                bool popupIsOpen = false;

                // This null check runs only after _cellViewModel has already been used in the line
                // above, so a null cell throws first.
                if (_cellViewModel == null || _cellViewModel.ParentDetail == null || _cellViewModel.ParentDetail.ParentWindow == null)
                {
                    return false;
                }

                // Note: New VcrControl VMs have been added as a temporary work-around. For more information,
                // see comments in CellViewModel.StartSynchronizedPlayback() function
                try
                {
                    SyncPlaybackBarViewModelBase syncPlaybackBarViewModel = getInvestigationOrSyncPlaybackViewModel();
                    if (syncPlaybackBarViewModel != null)
                    {
                        popupIsOpen = syncPlaybackBarViewModel.VcrControlsViewModel.JumpToTimePopupIsOpen;
                    }
                }
                catch (Exception exception)
                {
                    Log.DebugException(exception);
                }

                return popupIsOpen;
            }
            // Outside sync playback this returns true while the cell popup is open, the same
            // as the sync branch, which returns true only while its popup is open.
            return _cellVcrControlsViewModel.JumpToTimePopupIsOpen;
        }

        public void MoveRight()
        {
            // Releasing every other key first means a change of joystick direction never leaves
            // two keys repeating at once.
            StopMovement();
            _controlRightArrow.KeyDown();
        }

        public void MoveLeft()
        {
            StopMovement();
            _controlLeftArrow.KeyDown();
        }

        public void MoveUp()
        {
            StopMovement();
            _upArrow.KeyDown();
        }

        public void MoveDown()
        {
            StopMovement();
            _downArrow.KeyDown();
        }

        public void NextField()
        {
            StopMovement();
            _tabKey.KeyDown();
        }

        public void PreviousField()
        {
            StopMovement();
            _shiftTabKey.KeyDown();
        }

        public void Cancel()
        {
            // This releases the same keys as StopMovement.
            _upArrow.KeyUp();
            _downArrow.KeyUp();
            _controlLeftArrow.KeyUp();
            _controlRightArrow.KeyUp();
            _tabKey.KeyUp();
            _shiftTabKey.KeyUp();
        }
    }

    /// <summary>
    /// Sends keyboard (key down) events to the window with repeat until the key up event.
    /// </summary>
    internal class KeyManager
    {
        /// <summary>
        /// The first repeat waits 400 ms, then repeats every 100 ms, much like holding a key on a
        /// keyboard.
        /// </summary>
        private static readonly TimeSpan RepeatStartDelay = TimeSpan.FromMilliseconds(400);
        private static readonly TimeSpan DefaultRepeatInterval = TimeSpan.FromMilliseconds(100);

        private readonly VirtualKeyCode _modifierKeyCode;
        private readonly VirtualKeyCode _keyCode;
        private readonly TimeSpan _repeatInterval;
        private bool _isKeyDown;
        private readonly KeyboardSimulator _keyboardSimulator;
        private readonly DispatcherTimer _repeatTimer;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="modifierKeyCode"></param>
        /// <param name="keyCode"></param>
        /// <param name="repeatInterval"></param>
        public KeyManager(VirtualKeyCode modifierKeyCode, VirtualKeyCode keyCode, TimeSpan repeatInterval = default(TimeSpan))
            : this(keyCode, repeatInterval)
        {
            _modifierKeyCode = modifierKeyCode;
        }
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="keyCode"></param>
        /// <param name="repeatInterval"></param>
        public KeyManager(VirtualKeyCode keyCode, TimeSpan repeatInterval = default(TimeSpan))
        {
            _keyCode = keyCode;
            // A zero TimeSpan means "use the default", so a repeat interval of exactly zero cannot
            // be asked for.
            _repeatInterval = repeatInterval == default(TimeSpan) ? DefaultRepeatInterval : repeatInterval;
            _isKeyDown = false;
            _keyboardSimulator = new KeyboardSimulator(new InputSimulator());

            // Ticks run on the dispatcher thread at Input priority, so repeated presses go out in
            // order with real input.
            _repeatTimer = new DispatcherTimer(DispatcherPriority.Input);
            _repeatTimer.Tick += (sender, args) =>
            {
                Log.Debug($"{_keyCode.ToString()} Repeat");
                // After the first tick the interval drops from the start delay to the repeat
                // interval.
                _repeatTimer.Interval = _repeatInterval;
                PressIt();
            };
        }
        public void KeyDown()
        {
            // A second KeyDown while the key is held is ignored, which stops the timer from
            // restarting and the press being sent twice.
            if (_isKeyDown) return;

            Log.Debug($"{_keyCode} KeyDown");
            _isKeyDown = true;
            PressIt();
            _repeatTimer.Interval = RepeatStartDelay;
            _repeatTimer.IsEnabled = true;
            _repeatTimer.Start();
        }

        public void KeyUp()
        {
            if (!_isKeyDown) return;

            Log.Debug($"{_keyCode} KeyUp");
            _isKeyDown = false;
            CancelRepeat();
        }

        private void PressIt()
        {
            // Single-key managers leave the modifier at its default value, and that value is what
            // sends a plain press.
            if (_modifierKeyCode == default(VirtualKeyCode))
            {
                _keyboardSimulator.KeyPress(_keyCode);
            }
            else
            {
                _keyboardSimulator.ModifiedKeyStroke(_modifierKeyCode, _keyCode);
            }
        }
        /// <summary>
        /// Stop the repeat timer
        /// </summary>
        public void CancelRepeat()
        {
            _repeatTimer.Stop();
        }
    }
}
