/*
 * What closed a tab window: the window close button, the tab close button, or something else.
 */
namespace Dranetia.Phoenix.UI.Tab
{
    public enum TabWindowCloseReason
    {
        WINDOW_CLOSE_BUTTON,
        TAB_CLOSE_BUTTON,
        OTHER
    }
}
