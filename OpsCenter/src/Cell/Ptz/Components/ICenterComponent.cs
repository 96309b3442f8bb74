/*
 * PTZ component that centres the camera on a point given as view percentages, with a video
 * rotation and an adapter supplied through Initialize.
 */
using System;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.Interfaces.Ptz;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface ICenterComponent : IPtzComponent
    {
        bool IsClickToCenterAvailable { get; }
        Task Center(Point pointPercents, CenterOnPointMode mode = CenterOnPointMode.Drag, Action displayIndicatorAction = null);
        VideoRotation Rotation { get; set; }
        void Initialize(IPtzAdapter ptzAdapter);
    }
}
