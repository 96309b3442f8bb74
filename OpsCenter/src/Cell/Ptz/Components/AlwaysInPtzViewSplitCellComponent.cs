/*
 * Reports every cell point as inside the PTZ-able view; everything else is inherited.
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public class AlwaysInPtzViewSplitCellComponent : NullSplitCellComponent
    {
        public override bool IsPointInPtzableView(Point cellPoint)
        {
            return true;
        }
    }
}
