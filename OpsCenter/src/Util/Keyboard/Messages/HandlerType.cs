/*
 * Keyboard handler kinds: open a saved tab or saved workspace.
 */
namespace Dranetia.Phoenix.UI.Util.Keyboard.Messages
{
    public enum HandlerType
    {
        OpenSavedTab,
        OpenSavedWorkspace
    }
}
