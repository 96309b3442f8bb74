/*
 * PTZ component moving the camera along a drag between two percentage points.
 */
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IDragComponent : IPtzComponent
    {
        Task Drag(Point pointPercentagesStart, Point pointPercentagesEnd, bool slide);
    }
}
