namespace Dranetia.Phoenix.Common.Services.ModalDialog
{
    /// <summary>
    /// What a modal dialog was opened from: a window of the application (it is centred on its owner) or the whole
    /// screen, when no window of the application is there to own it.
    /// </summary>
    public enum ModalDialogShownByType
    {
        Window,
        FullWindow
    }
}
