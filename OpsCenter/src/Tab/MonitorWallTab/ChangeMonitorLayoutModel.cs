using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.UI.Tab.MonitorWallTab
{
    /// <summary>
    /// A request to change the layout of a monitor: the monitor and the tab definition whose layout it takes.
    /// </summary>
    public class ChangeMonitorLayoutModel
    {
        public MonitorModel Monitor { get; set; }

        public object TabDefinition { get; set; }
    }
}
