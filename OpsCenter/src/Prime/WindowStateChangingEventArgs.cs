using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Prime
{
    /// <summary>
    /// Tells that a window's state is about to change, and to what.
    /// </summary>
    public class WindowStateChangingEventArgs : EventArgs
    {
        public WindowStateChangingEventArgs(WindowState newWindowState)
        {
            NewWindowState = newWindowState;
        }

        public WindowState NewWindowState { get; }
    }
}
