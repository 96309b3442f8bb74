using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Util.Keyboard;
using static Dranetia.Phoenix.UI.Messages.ArrowKeyMessage;
using static Dranetia.Phoenix.UI.Messages.KeyMessageBase;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// One instance serves every window passed to RegisterWindow, so all those windows share the
    /// throttling and gesture state below.
    /// </summary>
    public class TopWindowKeyUpDownHelper : DependencyObject, ITopWindowKeyUpDownHelper
    {
        private DateTime lastIrisOrFocusMessageSentTime = DateTime.Now;
        private TimeSpan irisOrFocusRepeatInterval = TimeSpan.FromMilliseconds(500);
        private bool _focusInHappening;
        private bool _focusOutHappening;
        private bool _irisCloseHappening;
        private bool _irisOpenHappening;
        private Key lastIrisOrFocusKeySent;
        private DateTime lastArrowKeyMessageSent = DateTime.Now;
        /// <summary>
        /// Minimum gap between down messages while the same arrow stays held; key autorepeat events
        /// that come in sooner are dropped.
        /// </summary>
        private TimeSpan repeatInterval = TimeSpan.FromMilliseconds(1000);
        /// <summary>
        /// Only KeyDown stores into this, so after a key-up its PressType is still Down.
        /// </summary>
        private ArrowKeyMessage lastArrowKeyMessage;
        /// <summary>
        /// Bit set of arrow directions whose down event was seen and whose up event has not yet
        /// arrived.
        /// </summary>
        private DIRECTION arrowKeysDown;

        public void RegisterWindow(Window window)
        {
            // The handlers are attached as normal bubbling KeyDown/KeyUp handlers, so they only
            // run for key events that a focused child has not already marked handled.
            window.KeyDown += new KeyEventHandler(KeyDown);
            window.KeyUp += new KeyEventHandler(KeyUp);
            // Application.Current is used directly, so this must be called after the WPF
            // Application exists.
            Application.Current.Deactivated += Application_Deactivated;
        }

        public void UnregisterWindow(Window window)
        {
            // Removing a freshly built delegate works because delegate equality compares target
            // and method, so this detaches the handlers added in RegisterWindow.
            window.KeyDown -= new KeyEventHandler(KeyDown);
            window.KeyUp -= new KeyEventHandler(KeyUp);
            Application.Current.Deactivated -= Application_Deactivated;
        }

        /// <summary>
        /// The focused element has an attached property set that will determine whether it handles it's own keyboard events.
        /// This is used when the focused element is within another handled element.
        /// i.e. the eptz cell within the eptz panel and the keyboard controls are captured by the eptz panel.
        /// This will stop those controls from being translated and will allow the keys to be entered in a text box.
        /// </summary>
        public static bool FocusedElementHandlesOwnKeyEvents()
        {
            // If nothing has keyboard focus, or the focused object is not a DependencyObject, the
            // window-level translation goes ahead.
            var focusedElement = Keyboard.FocusedElement as DependencyObject;
            if (focusedElement == null)
            {
                return false;
            }

            // we always want to handle the key events in a TextBoxBase
            if (focusedElement is TextBoxBase || focusedElement is DataGridCell)
            {
                return true;
            }

            // Reads the KeyEventHelper attached property, so any element can opt out of
            // translation without being a text box or grid cell.
            if (KeyEventHelper.GetHandlesOwnKeyEvents(focusedElement))
            {
                return true;
            }

            return false;
        }

        private bool ShouldSendArrowKeyMessage(DIRECTION direction, KeyPressType keyPressType)
        {
            // A held key produces autorepeat KeyDown events; only these repeats are throttled. For
            // example, holding Left sends at 0 ms, drops the repeats at about 30 to 990 ms, then
            // sends again after 1000 ms. A new press after a key-up goes out at once, because
            // KeyUp cleared the direction bit.
            if (arrowKeysDown.HasFlag(direction) &&
                keyPressType == lastArrowKeyMessage?.PressType)
            {
                return DateTime.Now.Subtract(lastArrowKeyMessageSent) > repeatInterval;
            }
            return true;
        }

        private bool ShouldSendIrisOrFocusMessage(Key key)
        {
            if (key == lastIrisOrFocusKeySent)
            {
                return DateTime.Now.Subtract(lastIrisOrFocusMessageSentTime) >
                       irisOrFocusRepeatInterval;
            }
            return true;
        }

        public void KeyDown(object sender, KeyEventArgs e)
        {
            // This check comes first, so text boxes and opted-out elements receive every key,
            // including digits and arrows, untouched.
            if (FocusedElementHandlesOwnKeyEvents())
            {
                return;
            }

            // Only bare keys open the call-up dialog, so Ctrl+digit or Shift+digit continue to the
            // switch below. Marking the event handled stops the key from reaching other handlers.
            if (Keyboard.Modifiers == ModifierKeys.None)
            {
                if (e.Key == Key.Insert || IsKeyADigit(e.Key))
                {
                    Messenger.Default.Send(new ShowCellCallUpDialogMessage(e.Key));
                    e.Handled = true;
                    return;
                }
            }

            // Only the arrow cases set e.Handled. The other cases send messages but let the event
            // keep routing.
            switch (e.Key)
            {
                // arrow keys are handled by the RelayCommands in the view (e.g. CamerasView)
                case Key.Left:
                    // Arrows pressed with a Windows key are left alone so that system
                    // window-snapping shortcuts still work; the held-direction bit is not set
                    // either.
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    // The message is stored and timestamped before sending, so the throttle in
                    // ShouldSendArrowKeyMessage measures from this send.
                    if (ShouldSendArrowKeyMessage(DIRECTION.LEFT, KeyPressType.Down))
                    {
                        lastArrowKeyMessage = new ArrowKeyMessage(DIRECTION.LEFT, KeyPressType.Down);
                        lastArrowKeyMessageSent = DateTime.Now;
                        Messenger.Default.Send(lastArrowKeyMessage);
                    }

                    // The bit is set even when the message was throttled, so later repeats keep
                    // being compared against the interval.
                    arrowKeysDown |= DIRECTION.LEFT;
                    e.Handled = true;
                    break;

                case Key.Right:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    if (ShouldSendArrowKeyMessage(DIRECTION.RIGHT, KeyPressType.Down))
                    {
                        lastArrowKeyMessage = new ArrowKeyMessage(DIRECTION.RIGHT, KeyPressType.Down);
                        lastArrowKeyMessageSent = DateTime.Now;
                        Messenger.Default.Send(lastArrowKeyMessage);
                    }

                    arrowKeysDown |= DIRECTION.RIGHT;
                    e.Handled = true;
                    break;

                case Key.Up:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    if (ShouldSendArrowKeyMessage(DIRECTION.UP, KeyPressType.Down))
                    {
                        lastArrowKeyMessage = new ArrowKeyMessage(DIRECTION.UP, KeyPressType.Down);
                        lastArrowKeyMessageSent = DateTime.Now;
                        Messenger.Default.Send(lastArrowKeyMessage);
                    }

                    arrowKeysDown |= DIRECTION.UP;
                    e.Handled = true;
                    break;

                case Key.Down:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    if (ShouldSendArrowKeyMessage(DIRECTION.DOWN, KeyPressType.Down))
                    {
                        lastArrowKeyMessage = new ArrowKeyMessage(DIRECTION.DOWN, KeyPressType.Down);
                        lastArrowKeyMessageSent = DateTime.Now;
                        Messenger.Default.Send(lastArrowKeyMessage);
                    }

                    arrowKeysDown |= DIRECTION.DOWN;
                    e.Handled = true;
                    break;

                case Key.PageUp:
                case Key.PageDown:
                    // PageUp and PageDown always go out as gestures with no modifier, whatever
                    // modifiers are held.
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key), KeyPressType.Down));
                    break;

                case Key.Add:
                case Key.Subtract:
                    // With NumLock on, numpad plus and minus send nothing here.
                    if (KeysDown.NumlockActive())
                    {
                        break; // fall through to handle numpad controls
                    }
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key), KeyPressType.Down));
                    break;

                case Key.LeftAlt:
                case Key.RightAlt:
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key), KeyPressType.Down));
                    break;

                // When Alt is held, WPF reports Key.System and puts the real key in e.SystemKey,
                // so Alt itself is checked there.
                case Key.System: // these are the keys when both the alt and ctrl and alt keys are down here
                    if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                    {
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.SystemKey), KeyPressType.Down));
                    }
                    break;

                case Key.F:
                    // Without Ctrl, F is ignored. A throttled repeat also skips the flag and time
                    // updates below, so the repeat window still counts from the first send.
                    if (!KeysDown.IsCtrlKeyHeldDown() || !ShouldSendIrisOrFocusMessage(Key.F))
                    {
                        break;
                    }
                    lastIrisOrFocusKeySent = Key.F;
                    lastIrisOrFocusMessageSentTime = DateTime.Now;

                    // Shift picks which gesture is sent and which in-progress flag is set, and
                    // KeyUp later sends the matching up gesture.
                    if (KeysDown.IsShiftKeyHeldDown())
                    {
                        _focusInHappening = true;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key, ModifierKeys.Control | ModifierKeys.Shift), KeyPressType.Down));
                    }
                    else
                    {
                        _focusOutHappening = true;
                        Log.Debug("CTRL+F Down");
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key, ModifierKeys.Control), KeyPressType.Down));
                    }
                    break;
                case Key.I:
                    // Same pattern as Ctrl+F: the Shift form sets the iris-close flag and the
                    // plain Ctrl form sets the iris-open flag.
                    if (!KeysDown.IsCtrlKeyHeldDown() || !ShouldSendIrisOrFocusMessage(Key.I))
                    {
                        break;
                    }
                    lastIrisOrFocusKeySent = Key.I;
                    lastIrisOrFocusMessageSentTime = DateTime.Now;

                    if (KeysDown.IsShiftKeyHeldDown())
                    {
                        _irisCloseHappening = true;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key, ModifierKeys.Control | ModifierKeys.Shift), KeyPressType.Down));
                    }
                    else if (KeysDown.IsCtrlKeyHeldDown())
                    {
                        _irisOpenHappening = true;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key, ModifierKeys.Control), KeyPressType.Down));
                    }

                    break;
            }
        }

        public void KeyUp(object sender, KeyEventArgs e)
        {
            if (FocusedElementHandlesOwnKeyEvents())
            {
                return;
            }

            switch (e.Key)
            {
                // arrow keys are handled by the RelayCommands in the view (e.g. CamerasView)
                case Key.Left:
                    // As on key-down, arrow releases with a Windows key held are ignored, and the
                    // direction bit stays set.
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    // Clearing the bit means the next press of this direction bypasses the
                    // throttle and is sent at once.
                    arrowKeysDown &= ~DIRECTION.LEFT;

                    // Up messages are never throttled and are not stored in lastArrowKeyMessage.
                    Messenger.Default.Send(new ArrowKeyMessage(DIRECTION.LEFT, KeyPressType.Up));
                    e.Handled = true;
                    break;

                case Key.Right:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    arrowKeysDown &= ~DIRECTION.RIGHT;
                    Messenger.Default.Send(new ArrowKeyMessage(DIRECTION.RIGHT, KeyPressType.Up));
                    e.Handled = true;
                    break;

                case Key.Up:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    arrowKeysDown &= ~DIRECTION.UP;

                    Messenger.Default.Send(new ArrowKeyMessage(DIRECTION.UP, KeyPressType.Up));
                    e.Handled = true;
                    break;

                case Key.Down:
                    if (IsWindowKeyDown())
                    {
                        return;
                    }

                    arrowKeysDown &= ~DIRECTION.DOWN;
                    Messenger.Default.Send(new ArrowKeyMessage(DIRECTION.DOWN, KeyPressType.Up));
                    e.Handled = true;
                    break;

                case Key.PageUp:
                case Key.PageDown:
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key), KeyPressType.Up));
                    break;

                case Key.Add:
                case Key.Subtract:
                    if (KeysDown.NumlockActive())
                    {
                        break; // fall through to handle numpad controls
                    }
                    // Unlike the key-down, the up gesture carries Control when Ctrl is held.
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key, KeysDown.IsCtrlKeyHeldDown() ? ModifierKeys.Control : ModifierKeys.None), KeyPressType.Up));
                    break;

                case Key.LeftAlt:
                case Key.RightAlt:
                    Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.Key), KeyPressType.Up));
                    break;

                case Key.System: // these are the keys when both the alt and ctrl and alt keys are down here
                    if (e.SystemKey == Key.LeftAlt || e.SystemKey == Key.RightAlt)
                    {
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(e.SystemKey), KeyPressType.Up));
                    }
                    break;

                
                // Releasing any key of the chord ends the gesture. Only one flag is cleared per
                // release, checked in this order, and its up message is built from the gesture's
                // own key and modifiers, not from e.Key. For example, after Ctrl+Shift+F,
                // releasing Shift first sends the Ctrl+Shift+F up message.
                case Key.I:
                case Key.F:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftShift:
                case Key.RightShift:
                    if (_irisCloseHappening)
                    {
                        _irisCloseHappening = false;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(Key.I, ModifierKeys.Control | ModifierKeys.Shift), KeyPressType.Up));
                    }
                    else if (_irisOpenHappening)
                    {
                        _irisOpenHappening = false;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(Key.I, ModifierKeys.Control), KeyPressType.Up));
                    }
                    else if (_focusOutHappening)
                    {
                        _focusOutHappening = false;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(Key.F, ModifierKeys.Control), KeyPressType.Up));
                    }
                    else if (_focusInHappening)
                    {
                        _focusInHappening = false;
                        Messenger.Default.Send(new GlobalKeybindingCommandMessage(new KeyGesture(Key.F, ModifierKeys.Control | ModifierKeys.Shift), KeyPressType.Up));
                    }
                    break;
            }
        }

        private bool IsWindowKeyDown()
        {
            // Uses the live keyboard state rather than event data, so a Windows key held from
            // before the arrow press is also seen.
            return Keyboard.IsKeyDown(Key.LWin) || Keyboard.IsKeyDown(Key.RWin);
        }


        private bool IsKeyADigit(Key key)
        {
            // && binds tighter than ||, so this is numpad key or top-row digit. It relies on
            // Key.D0 to Key.D9 being consecutive enum values.
            return KeysDown.IsNumericKeyPadKey(key) || key >= Key.D0 && key <= Key.D9;
        }

        public void Application_Deactivated(object sender, EventArgs e)
        {
            // Once the application loses focus, the Alt release goes to another application, so an
            // Alt up message is sent here. It always names LeftAlt, even if RightAlt is the key
            // held.
            if (KeysDown.IsAltKeyHeldDown())
            {
                Messenger.Default.Send(
                    new GlobalKeybindingCommandMessage(new KeyGesture(Key.LeftAlt), KeyPressType.Up));
            }
        }
    }
}
