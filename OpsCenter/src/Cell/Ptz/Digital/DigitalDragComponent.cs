/*
 * Implements drag for digital PTZ by moving the crop center opposite to the pointer's motion. Drag
 * subtracts the end point from the start point (both in percentages). ChangeCenterBy offsets the
 * base class's current center by that delta and updates the crop bounds. The slide flag is not
 * used, and the returned task is already complete.
 */
using System;
using System.Threading.Tasks;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive;
using System.Windows;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Tucson.Core.Crop;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public class DigitalDragComponent : DigitalComponentBase, IDragComponent
    {
        #region Constructors

        public DigitalDragComponent(DigitalPtzContext context,
                                    IScheduler scheduler,
                                    Guid parentCellId,
                                    DigitalZoomNotificationManager digitalZoomNotificationManager)
			: base (context, scheduler, parentCellId, digitalZoomNotificationManager)
        {
        }

        #endregion

        #region IDragComponent

        public Task Drag(Point pointPercentagesStart, Point pointPercentagesEnd, bool slide)
        {
            // Example: dragging from X 0.5 to X 0.6 gives -0.1, moving the center 0.1 to the left.
            var deltaStartX = pointPercentagesStart.X - pointPercentagesEnd.X;
            var deltaStartY = pointPercentagesStart.Y - pointPercentagesEnd.Y;

            var deltaPoint = new Point(deltaStartX, deltaStartY);

            return ChangeCenterBy(deltaPoint);
        }

        #endregion

        #region Private Methods

        private Task ChangeCenterBy(Point pointPercentages)
        {
            var center = GetCenter();

            // Point is a struct, so Offset changes only this local copy, which is then passed to
            // UpdateCropBounds.
            center.Offset(pointPercentages.X, pointPercentages.Y);

            UpdateCropBounds(center);

            return Task.CompletedTask;
        }

        #endregion
    }
}
