/*
 * PTZ component that takes four joystick axis values and carries the video rotation.
 */
using Dranetia.Phoenix.DataTypes.Video;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IJoystickComponent : IPtzComponent
    {
        VideoRotation Rotation { get; set; }
        Task HandleJoystickData(int x, int y, int z, int u);
    }
}
