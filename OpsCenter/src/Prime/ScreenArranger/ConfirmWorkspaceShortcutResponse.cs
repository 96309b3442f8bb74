/*
 * Holds the result of confirming a workspace keyboard shortcut: the affected workspace and whether
 * it was confirmed.
 */
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    public class ConfirmWorkspaceShortcutResponse
    {
        public WorkspaceDefinitionModel OverwrittenWorkspace { get; set; }

        public bool IsConfirmed { get; set; }
    }
}
