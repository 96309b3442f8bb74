namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Button the user clicked, and whether they chose to hide the dialog from now on.
    /// </summary>
    public enum ConfirmationDialogStatus
    {
        /// <summary>
        /// User has clicked the PROCEED button
        /// </summary>
        PROCEED,

        /// <summary>
        /// User has clicked the CANCEL button
        /// </summary>
        CANCEL,

        /// <summary>
        /// User has clicked the PROCEED button, but has also opted to no longer display the dialog
        /// </summary>
        PROCEED_AND_HIDE,

        /// <summary>
        /// User has clicked the CANCEL button, but has also opted to no longer display the dialog
        /// </summary>
        CANCEL_AND_HIDE,
    }
}
