/*
 * PTZ component with discrete pan and tilt calls plus Stop, holding the video rotation alongside.
 */
using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IPanTiltComponent : IPtzComponent
    {
        VideoRotation Rotation { get; set; }
        Task PanLeft();
        Task PanRight();
        Task TiltUp();
        Task TiltDown();
        Task Stop();
    }
}
