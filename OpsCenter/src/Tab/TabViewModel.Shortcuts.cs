using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;
using static Dranetia.Phoenix.UI.Messages.KeyMessageBase;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>The tab's own keyboard shortcuts, run from the global key bindings.</summary>
    public partial class TabViewModel
    {
        /// <summary>
        /// Builds the tab's shortcut set: the PTZ, PTZ home and escape keys, run from the tab view's key bindings (the
        /// commands get the gestures) and from the gestures the windows hand on; and the keys the top windows' key helper
        /// hands on as they go down and up (zoom, focus, iris, Alt, layout step), which get no key binding.
        /// </summary>
        private void BuildShortcuts()
        {
            _keyShortcutActions = new HashSet<KeyShortcutAction>
            {
                new KeyShortcutAction(GlobalKeyGestures.ActivatePtz, ActivateCommand),
                new KeyShortcutAction(GlobalKeyGestures.ActivateDigitalPtz, ActivateAltCommand),
                new KeyShortcutAction(GlobalKeyGestures.PtzHome, HomeCommand),
                new KeyShortcutAction(GlobalKeyGestures.Escape, EscapeCommand),
                new KeyShortcutAction(new KeyGesture(Key.PageUp), new RelayCommand(PageUpKeyDown), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.PageUp), new RelayCommand(PageUpKeyUp), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.PageDown), new RelayCommand(PageDownKeyDown), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.PageDown), new RelayCommand(PageDownKeyUp), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.F, ModifierKeys.Control | ModifierKeys.Shift), new RelayCommand(ExecuteFocusIn), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.F, ModifierKeys.Control), new RelayCommand(ExecuteFocusOut), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.F, ModifierKeys.Control | ModifierKeys.Shift), new RelayCommand(ExecuteFocusStop), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.F, ModifierKeys.Control), new RelayCommand(ExecuteFocusStop), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.I, ModifierKeys.Control), new RelayCommand(ExecuteIrisOpen), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.I, ModifierKeys.Control | ModifierKeys.Shift), new RelayCommand(ExecuteIrisClose), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.I, ModifierKeys.Control), new RelayCommand(ExecuteIrisStop), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.I, ModifierKeys.Control | ModifierKeys.Shift), new RelayCommand(ExecuteIrisStop), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.LeftAlt), new RelayCommand(ExecuteAltKeyDown), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.RightAlt), new RelayCommand(ExecuteAltKeyDown), KeyPressType.Down),
                new KeyShortcutAction(new KeyGesture(Key.LeftAlt), new RelayCommand(ExecuteAltKeyUp), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.RightAlt), new RelayCommand(ExecuteAltKeyUp), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.Add), new RelayCommand(() => ChangeLayout(Key.Add)), KeyPressType.Up),
                new KeyShortcutAction(new KeyGesture(Key.Subtract), new RelayCommand(() => ChangeLayout(Key.Subtract)), KeyPressType.Up),
            };
            foreach (var action in _keyShortcutActions)
            {
                (action.Command as IKeyBindingCommand)?.InputGestures.Add(action.Gesture);
            }
        }

        private void ReceiveGlobalKeybindingCommandMessage(GlobalKeybindingCommandMessage message)
        {
            if (message?.Gesture == null || message.Handled || FindSelected() == null)
            {
                return;
            }

            var action = KeyShortcutActions.FirstOrDefault(a => a.Matches(message.Gesture, message.PressType));
            if (action != null && action.TryExecute())
            {
                message.Handled = true;
            }
        }
    }
}
