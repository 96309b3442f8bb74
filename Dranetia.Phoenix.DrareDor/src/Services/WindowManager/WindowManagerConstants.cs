namespace Dranetia.Phoenix.DrareDor.Services.WindowManager
{
    /// <summary>
    /// Widths of the dialogs that the window manager builds itself.
    /// </summary>
    public static class WindowManagerConstants
    {
        /// <summary>A warning with a "do not show again" checkbox.</summary>
        public const double CheckboxDialogWidth = 450;

        /// <summary>A confirmation listing one line per failed item.</summary>
        public const double BulletedListConfirmationDialogWidth = 600;
    }
}
