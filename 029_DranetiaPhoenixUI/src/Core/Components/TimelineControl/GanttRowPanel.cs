using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// A panel that lays out its children on a time row.
    /// </summary>
    public class GanttRowPanel : Panel
    {
    }
}
