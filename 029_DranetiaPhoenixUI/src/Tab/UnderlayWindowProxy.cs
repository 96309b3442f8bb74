using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// The window under a tab window (video underlay).
    /// </summary>
    public class UnderlayWindowProxy
    {
    }
}
