using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>The tab's own keyboard shortcuts, run from the global key bindings.</summary>
    public partial class TabViewModel
    {
        /// <summary>
        /// Builds the tab's shortcut set: the PTZ, PTZ home and escape keys, run from the tab view's key bindings (the
        /// commands get the gestures) and from the gestures the windows hand on.
        /// </summary>
        private void BuildShortcuts()
        {
            _keyShortcutActions = new HashSet<KeyShortcutAction>
            {
                new KeyShortcutAction(GlobalKeyGestures.ActivatePtz, ActivateCommand),
                new KeyShortcutAction(GlobalKeyGestures.ActivateDigitalPtz, ActivateAltCommand),
                new KeyShortcutAction(GlobalKeyGestures.PtzHome, HomeCommand),
                new KeyShortcutAction(GlobalKeyGestures.Escape, EscapeCommand),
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

            var action = KeyShortcutActions.FirstOrDefault(a => a.Matches(message.Gesture));
            if (action != null && action.TryExecute())
            {
                message.Handled = true;
            }
        }
    }
}
