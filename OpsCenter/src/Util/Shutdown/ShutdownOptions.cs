namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    /// <summary>
    /// Defines the options for shutting down
    /// </summary>
    public enum ShutdownOptions
    {
        /// <summary>
        /// Closing because the user is logging out.
        /// </summary>
        Logout,
        /// <summary>
        /// Closing because the application is exiting.
        /// </summary>
        Shutdown,
        /// <summary>
        /// Closing because a different workspace is being loaded.
        /// </summary>
        SwitchWorkspace,
        /// <summary>
        /// Closing every window without logging out or exiting.
        /// </summary>
        CloseAllWindows
    }
}
