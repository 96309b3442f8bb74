namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// interface for interacting with loose tooltips
    /// </summary>
    public interface ITooltip
    {
        /// <summary>
        /// Closes the tooltip
        /// </summary>
        bool CloseTooltip();
    }
}
