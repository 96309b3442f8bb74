using System.Windows;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Tracks window stacking order.
    /// </summary>
    public interface IWindowZIndexComponent
    {
        /// <summary>
        /// Monitor the z-index changes on the specified window.
        /// </summary>
        /// <param name="window">The window to monitor.</param>
        void MonitorWindowZIndexChanges(Window window);

        /// <summary>
        /// Gets the window count.
        /// </summary>
        /// <returns>The amount of opened windows.</returns>
        int GetWindowCount();
    }
}
