using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.UI.Core.Commands;
using Dranetia.Phoenix.UI.Messages;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>The tab's own keyboard shortcuts, run from the global key bindings.</summary>
    public partial class TabViewModel
    {
        /// <summary>Builds the tab's shortcut set (none beyond the global bindings the tab container and window run).</summary>
        private void BuildShortcuts()
        {
            _keyShortcutActions = new HashSet<KeyShortcutAction>();
        }

        private void ReceiveGlobalKeybindingCommandMessage(GlobalKeybindingCommandMessage message)
        {
            if (message?.Gesture == null || message.Handled)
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
