/*
 * Pans and tilts a digital PTZ crop by fixed steps of 0.03. Each command hands the base class's
 * Schedule a function that maps the current center to a new center, shifted on one axis. Rotation
 * always reads Rotation0 and ignores assignments. Stop is not declared here and is inherited from
 * DigitalComponentBase.
 */
using System;
using System.Reactive.Concurrency;
using System.Threading.Tasks;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public class DigitalPanTiltComponent : DigitalComponentBase, IPanTiltComponent
    {
        #region Fields

        private const double TILT_STEP = .03;
        private const double PAN_STEP = .03;

        #endregion

        #region Constructors

        public DigitalPanTiltComponent(DigitalPtzContext context, 
                                       IScheduler scheduler,
                                       Guid parentCellId,
                                       DigitalZoomNotificationManager digitalZoomNotificationManager)
			: base (context, scheduler, parentCellId, digitalZoomNotificationManager)
		{
		}

        #endregion

        #region IPanTiltComponent

        public VideoRotation Rotation
        {
            get
            {
                return VideoRotation.Rotation0;
            }
            set
            {
                //nop
            }
		}

        public virtual Task PanLeft()
        {
            // Example: a center at (0.50, 0.50) becomes (0.47, 0.50).
            return Schedule(center => new Point(center.X - PAN_STEP, center.Y));
        }

        public virtual Task PanRight()
        {
            return Schedule(center => new Point(center.X + PAN_STEP, center.Y));
        }

        public virtual Task TiltUp()
        {
            // TiltUp subtracts from Y, so smaller Y is upward in these coordinates.
            return Schedule(center => new Point(center.X, center.Y - TILT_STEP));
        }

        public virtual Task TiltDown()
        {
            return Schedule(center => new Point(center.X, center.Y + TILT_STEP));
        }

        #endregion
    }
}
