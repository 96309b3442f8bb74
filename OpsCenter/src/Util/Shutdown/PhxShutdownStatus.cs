namespace Dranetia.Phoenix.UI.Util.Shutdown
{
    /// <summary>
    /// Identifies the status of shut down process for an object (cell, tab, window, etc)
    /// </summary>
    public enum PhxShutdownStatus
    {
        /// <summary>
        /// No shutdown has begun.
        /// </summary>
        None,
        /// <summary>
        /// Not shutting down: the same as <see cref="None"/>.
        /// </summary>
        Normal = None,
        /// <summary>
        /// Shutdown is in progress.
        /// </summary>
        ShuttingDown,
        /// <summary>
        /// Shutdown is complete.
        /// </summary>
        Shutdown
    }
}
