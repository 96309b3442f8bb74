using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    using Dranetia.Phoenix.Common.Windows;
    using Dranetia.Phoenix.UI.Tab.ViewModel;

    /// <summary>
    /// Window queries, placement and bulk closing.
    /// </summary>
    public interface IWindowComponent
    {
        /// <summary>
        /// Activates the top most windows for topmost handling.
        /// </summary>
        void ActivateTopMostWindows();

        /// <summary>
        /// Closes all opened windows and performs a full cleanup on the closed windows.
        /// </summary>
        /// <typeparam name="TWindow">The type of window to close.</typeparam>
        /// <param name="performCleanup">Whether to close pending tasks or not.</param>
        /// <returns>The asynchronous task.</returns>
        Task CloseOpenedWindows<TWindow>(bool performCleanup) where TWindow : Window;

        /// <summary>
        /// Gets a list of all opened windows. Sorted by index from back to front.
        /// AKA sorted by Z-Order from furthest to closest from user.
        /// </summary>
        /// <typeparam name="TWindow">Type of window to retrieve.</typeparam>
        /// <returns>List of all windows of the given type.</returns>
        IList<TWindow> GetOpenedWindows<TWindow>() where TWindow : Window;

        /// <summary>
        /// Gets the windows sorted by z-index. Shortcut method since it is a widely used function.
        /// </summary>
        /// <returns>The opened windows sorted by z-index.</returns>
        IEnumerable<Window> GetSortedWindows();

        /// <summary>
        /// Gets the windows sorted by z-index. Shortcut method since it is a widely used function.
        /// </summary>
        /// <returns>The opened windows sorted by z-index.</returns>
        IEnumerable<TWindow> GetSortedWindows<TWindow>();

        /// <summary>
        /// Gets the rectangle for the requested window.
        /// </summary>
        /// <param name="window">The window to get the rectangle for.</param>
        /// <returns>The rectangle.</returns>
        RectangleF GetWindowRect(Window window);

        /// <summary>
        /// Move and resize the given window.
        /// </summary>
        /// <param name="window">The window to move.</param>
        /// <param name="windowContext">The saved window context for the window.</param>
        void MoveAndResizeWindow(Window window, WindowContext windowContext, bool minimizeIfOffScreen = false);

        /// <summary>
        /// Retrieves the screen of the cursor
        /// </summary>
        /// <returns>The screen of the cursor</returns>
        ScreenWrapper GetCursorScreen();

        /// <summary>
        /// Gets the parent window of Tab view model.
        /// </summary>
        /// <param name="tabViewModel">The tab view model.</param>
        /// <returns>The tab view model.</returns>
        Window GetParentWindowOrNull(TabViewModelBase tabViewModel);
    }
}
