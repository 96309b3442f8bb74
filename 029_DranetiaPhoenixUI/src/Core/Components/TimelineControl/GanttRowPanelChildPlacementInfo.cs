using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Where a child of a GanttRowPanel goes.
    /// </summary>
    public class GanttRowPanelChildPlacementInfo
    {
    }
}
