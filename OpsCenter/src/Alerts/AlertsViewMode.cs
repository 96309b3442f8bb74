namespace Dranetia.Phoenix.UI.Alerts
{
    /// <summary>
    /// Where the alert list shows: its window, the window footer, or one of the two banner windows.
    /// </summary>
    public enum AlertsViewMode
    {
        NORMAL_WINDOW,
        WINDOW_FOOTER,
        ACKNOWLEDGABLE_BANNER_WINDOW,
        DISMISSABLE_BANNER_WINDOW
    }
}
