namespace Dranetia.Phoenix.Common.Dialogs
{
    /// <summary>
    /// The kind of outcome a dialog reports; the dialog shows it in its header.
    /// </summary>
    public enum DialogStatus
    {
        None,
        Success,
        Warning,
        Error,
        // The names the configuration app gives its auto-dismissing notices.
        SUCCESS,
        OPENED,
        Accepted,
        Canceled,
        OkButton
    }
}
