using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    /// <summary>
    /// What is dropped on a monitor viewer.
    /// </summary>
    public class MonitorViewerDropInfo
    {
    }
}
