/*
 * Zooms the camera in or out by one timed step per mouse-wheel event, toward a point given in
 * fractions of the view. That point is the view center unless a subclass overrides GetCenterPoint.
 * A flag drops wheel events that arrive while a zoom step is still being awaited.
 */
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Mouse.Capabilities
{
    public class MouseWheelZoomCapability : BaseMousePtzCapability
    {
        /// <summary>
        /// A configured delay of 0 falls back to 250 ms.
        /// </summary>
        private static readonly System.TimeSpan MouseWheelZoomDuration = System.TimeSpan.FromMilliseconds(Properties.Settings.Default.MouseWheelZoomDelay == 0 ? 250 : Properties.Settings.Default.MouseWheelZoomDelay);

        private bool _mouseWheelZoomInProgress;

        /// <summary>
        /// Uses fractional coordinates, so (0.5, 0.5) is the middle of the view.
        /// </summary>
        protected static readonly Point DEFAULT_POINT = new Point(0.5, 0.5);

        public MouseWheelZoomCapability(ICanMousePtz mousePtzAble) : base(mousePtzAble)
        {
        }

        protected virtual Point GetCenterPoint(MouseWheelEventArgs eventArgs) => DEFAULT_POINT;

        public override async Task<bool> OnMouseWheel(MouseWheelEventArgs eventArgs)
        {
            if (!_mouseWheelZoomInProgress)
            {
                _mouseWheelZoomInProgress = true;

                if (IsPtzAvailable)
                {
                    var centerPoint = GetCenterPoint(eventArgs);

                    // A zero delta sends nothing.
                    if (eventArgs.Delta > 0)
                    {
                        await DoPtz(p => p.Zoom.ZoomInOnPoint(centerPoint, MouseWheelZoomDuration),
                            UserPlaybackAction.PtzZoomingIn, true);
                    }
                    else if (eventArgs.Delta < 0)
                    {
                        await DoPtz(p => p.Zoom.ZoomOutOnPoint(centerPoint, MouseWheelZoomDuration), 
                            UserPlaybackAction.PtzZoomingOut, true);
                    }
                }

                _mouseWheelZoomInProgress = false;
            }

            // Always reports the event as unhandled, even after zooming.
            return false;
        }
    }
}
