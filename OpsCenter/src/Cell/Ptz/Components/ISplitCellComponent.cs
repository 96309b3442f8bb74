/*
 * PTZ component for a cell split by a movable divider, testing points against the divider and the
 * PTZ view.
 */
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface ISplitCellComponent : IPtzComponent
    {
        double DividerPosition { get; set; }
        bool IsPointOnDivider(Point cellPoint);
        bool IsPointInPtzableView(Point cellPoint);
        double GetHeightOfBottomSubCell(Size totalViewSize);
    }
}
