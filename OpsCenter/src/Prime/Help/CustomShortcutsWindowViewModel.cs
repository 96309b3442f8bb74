using System.Collections.Generic;
using System.Linq;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Prime.Help
{
    /// <summary>The custom shortcuts window: the workspaces and saved tabs that carry a keyboard shortcut, by shortcut.</summary>
    public class CustomShortcutsWindowViewModel
    {
        public CustomShortcutsWindowViewModel(IWorkspaceManager workspaceManager)
        {
            Shortcuts = workspaceManager.WorkspaceDefinitions.Select(w => new KeyValuePair<string, string>(w.KeyboardShortcut, w.Name))
                .Concat(workspaceManager.TabDefinitions.Select(t => new KeyValuePair<string, string>(t.KeyboardShortcut, t.Name)))
                .Where(shortcut => !string.IsNullOrEmpty(shortcut.Key))
                .OrderBy(shortcut => shortcut.Key)
                .ToList();
        }

        /// <summary>Each shortcut (Key) with the name of its workspace or tab (Value).</summary>
        public IList<KeyValuePair<string, string>> Shortcuts { get; }
    }
}
