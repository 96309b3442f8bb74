/*
 * PTZ component for zoom. It offers continuous, stepped, timed, point-centred and absolute-percent
 * zoom, plus Stop. It also holds the current zoom percentage and flags for the camera's zoom
 * abilities, and can schedule or stop zoom updates.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    public interface IZoomComponent : IPtzComponent
    {
        void Initialize(IPtzAdapter ptzAdapter);
        bool ZoomUpdatesEnabled { get; set; }
        int CurrentZoomPercentage { get; set; }
        bool CameraGivesZoomFeedback { get; set; }
        bool CameraCanZoom { get; set; }
        Task ZoomInContinuous();
        Task ZoomOutContinuous();
        Task ZoomToPercent(int zoomPercent);
        Task ZoomIn();
        Task ZoomIn(TimeSpan duration);
        Task ZoomInOnPoint(Point point, TimeSpan duration);
        Task ZoomOut();
        Task ZoomOut(TimeSpan duration);
        Task ZoomOutOnPoint(Point point,  TimeSpan duration);
        Task Stop();
        /// <summary>
        /// Synchronous, as is ScheduleZoomUpdate; both work alongside the ZoomUpdatesEnabled flag.
        /// </summary>
        void StopCurrentZoomUpdate();
        void ScheduleZoomUpdate();
    }
}
