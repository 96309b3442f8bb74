/*
 * Minimal PTZ controller contract: accepting raw four-axis joystick data.
 */
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    public interface IPtzControllerBase 
    {
        Task HandleJoystickData(int x, int y, int z, int u);
    }
}
