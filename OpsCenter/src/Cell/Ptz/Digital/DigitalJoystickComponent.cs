/*
 * Turns raw joystick axes into digital PTZ moves on the crop window. With x, y and z all zero it
 * stops. Otherwise a z deflection that stays nonzero after conversion to the -2..2 camera range
 * triggers one zoom step in or out through the injected zoom component. A deflection beyond ±500
 * returns right after that zoom step. Remaining input shifts the crop center by half of STEP per
 * call on each deflected axis, tripled past 500, then updates the crop bounds. The u axis is not
 * read.
 */
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.PhoenixInputDevices.Util.Joystick;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public class DigitalJoystickComponent : DigitalComponentBase, IJoystickComponent
    {
        #region Fields

        private readonly IZoomComponent _zoom;
        private const double STEP = .03;

        #endregion

        #region Constructors

        public DigitalJoystickComponent(DigitalPtzContext context, 
                                        IZoomComponent zoom,
                                        IScheduler scheduler,
                                        Guid parentCellId,
                                        DigitalZoomNotificationManager digitalZoomNotificationManager)
			: base (context, scheduler, parentCellId, digitalZoomNotificationManager)
        {
            _zoom = zoom;
        }

        #endregion

        #region IJoystickComponent

        public VideoRotation Rotation
        {
            get
            {
                //Digital joystick only supports rotation of 0
                return VideoRotation.Rotation0;
            }
            set
            {
                //nop
            }
        }

        public Task HandleJoystickData(int x, int y, int z, int u)
        {
            if ((x == 0 && y == 0) && z == 0)
            {
                // Stop comes from the base class; its task is not awaited.
                Stop();
                return Task.CompletedTask;
            }

            const double ZOOM_OUT_THRESHOLD = -500;
            const double ZOOM_IN_THRESHOLD = 500;

            if (z < 0 && JoystickDataBase.ConvertJoystickValueToCameraValue(z, -1000, 1000, -2, 2) != 0)
            {
                _zoom.ZoomOut();
                // A hard zoom push beyond -500 zooms only, skipping pan and tilt for this sample.
                if (z < ZOOM_OUT_THRESHOLD)
                {
                    return Task.CompletedTask;
                }
            }
            else if (z > 0 && JoystickDataBase.ConvertJoystickValueToCameraValue(z, -1000, 1000, -2, 2) != 0)
            {
                _zoom.ZoomIn();
                if (z > ZOOM_IN_THRESHOLD)
                {
                    return Task.CompletedTask;
                }
            }

            var center = GetCenter();
            var stepMultiplierX = 1;
            var stepMultiplierY = 1;

            // The zoom threshold doubles as the pan/tilt speed-up point: |x| = 700 moves 0.015 * 3
            // = 0.045, while |x| = 300 moves 0.015.
            if (Math.Abs(x) > ZOOM_IN_THRESHOLD)
            {
                stepMultiplierX = 3;
            }
            if (Math.Abs(y) > ZOOM_IN_THRESHOLD)
            {
                stepMultiplierY = 3;
            }


            if (x < 0)
            {
                center.X -= (STEP / 2) * stepMultiplierX;
            }
            else if (x > 0)
            {
                center.X += (STEP / 2) * stepMultiplierX;
            }

            // Y is mapped the opposite way to X: negative y increases center.Y and positive y
            // decreases it.
            if (y < 0)
            {
                center.Y += (STEP / 2) * stepMultiplierY;
            }
            else if (y > 0)
            {
                center.Y -= (STEP / 2) * stepMultiplierY;
            }

            UpdateCropBounds(center);

            return Task.CompletedTask;
        }

        #endregion
    }
}
