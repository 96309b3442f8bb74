/*
 * Digital PTZ component with no members of its own. It hands the shared context, scheduler, parent
 * cell id and notification manager to DigitalComponentBase.
 */
using System;
using System.Reactive.Concurrency;
using System.Windows;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
	internal class DigitalCropBoundsComponent : DigitalComponentBase
    {
        public DigitalCropBoundsComponent(DigitalPtzContext context, 
                                          IScheduler scheduler,
                                          Guid parentCellId,
                                          DigitalZoomNotificationManager digitalZoomNotificationManager)
			: base (context, scheduler, parentCellId, digitalZoomNotificationManager)
		{
		}
	}
}
