namespace Dranetia.Phoenix.UI.Tab.TabMode
{
    /// <summary>
    /// Specified mode by which a sequence should automatically close it's root cell.
    /// </summary>
    public enum AutoCloseMode
    {
        /// <summary>
        /// Default value,
        /// </summary>
        NOT_ENABLED,
        /// <summary>
        /// Use a Timer to trigger closure of a sequence root cell.
        /// </summary>
        TIMER_BASED
    }
}
