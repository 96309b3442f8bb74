using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Where a plug-in window was docked.
    /// </summary>
    public class DockInfo
    {
    }
}
