using System;

namespace Dranetia.Phoenix.UI.Util.WindowManager
{
    /// <summary>
    /// Handles child window closing and decides when the application should shut down.
    /// </summary>
    public interface IWindowEventsComponent
    {
        /// <summary>
        /// Event handler for when a child window closes. Handles the review closing and shutdown of the app if need be.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="e">The event args.</param>
        void ChildWindow_Closed(object sender, EventArgs e);

        /// <summary>
        /// Shuts down when no windows remain open; returns true if it did.
        /// </summary>
        bool ShutdownIfAllWindowsClosed();
    }
}
