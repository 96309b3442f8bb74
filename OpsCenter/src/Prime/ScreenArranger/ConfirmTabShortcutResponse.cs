/*
 * Holds the result of confirming a tab keyboard shortcut: the affected tab and whether it was
 * confirmed.
 */
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.Prime.ScreenArranger
{
    public class ConfirmTabShortcutResponse
    {
        public TabDefinitionModel OverwrittenTab { get; set; }

        public bool IsConfirmed { get; set; }
    }
}
