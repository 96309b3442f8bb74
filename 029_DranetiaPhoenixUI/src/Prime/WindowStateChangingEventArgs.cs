using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Prime
{
    /// <summary>
    /// Tells that a window's state is about to change.
    /// </summary>
    public class WindowStateChangingEventArgs : EventArgs
    {
    }
}
