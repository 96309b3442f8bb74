using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    /// <summary>
    /// A request to change the layout of a monitor.
    /// </summary>
    public class ChangeMonitorLayoutModel
    {
    }
}
