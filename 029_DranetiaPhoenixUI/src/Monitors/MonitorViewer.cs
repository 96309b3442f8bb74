using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Monitors
{
    /// <summary>
    /// Shows what a monitor of the video wall displays.
    /// </summary>
    public class MonitorViewer : UserControl
    {
    }
}
