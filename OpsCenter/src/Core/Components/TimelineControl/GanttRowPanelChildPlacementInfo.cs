using System;
using System.Windows;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Where a child of a GanttRowPanel goes: its bounds in the row and the time span they show.
    /// </summary>
    public class GanttRowPanelChildPlacementInfo
    {
        public GanttRowPanelChildPlacementInfo(Rect bounds, DateTime startDate, DateTime endDate)
        {
            Bounds = bounds;
            StartDate = startDate;
            EndDate = endDate;
        }

        public Rect Bounds { get; }

        public DateTime StartDate { get; }

        public DateTime EndDate { get; }
    }
}
