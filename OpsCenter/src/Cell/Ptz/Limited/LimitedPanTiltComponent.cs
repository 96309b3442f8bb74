/*
 * Stands in as the pan/tilt component for a cell whose video source offers no PTZ control. Every
 * pan, tilt and stop request posts the same "PTZ unavailable" notice for this cell on the default
 * messenger. It then hands back an already finished task, so callers that await it continue at
 * once.
 */
using GalaSoft.MvvmLight.Messaging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Ptz.Components;
using Dranetia.Phoenix.UI.Cell.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Limited
{
    public class LimitedPanTiltComponent : IPanTiltComponent
    {
        private readonly Guid _cellId;

        public LimitedPanTiltComponent(Guid cellId)
        {
            _cellId = cellId;
            ErrorConditions = new List<PtzErrorCondition>();
        }

        /// <summary>
        /// Never raised, because no command is actually executed.
        /// </summary>
        public event EventHandler CommandExecuted;
        /// <summary>
        /// Kept for the controller to add conditions to, even though these commands never throw.
        /// </summary>
        public IList<PtzErrorCondition> ErrorConditions { get; private set; }
        public VideoRotation Rotation { get; set; }

        public Task PanLeft()
        {
            return LimitedTaskResult();
        }

        public Task PanRight()
        {
            return LimitedTaskResult();
        }

        public Task TiltDown()
        {
            return LimitedTaskResult();
        }

        public Task TiltUp()
        {
            return LimitedTaskResult();
        }

        public Task Stop()
        {
            return LimitedTaskResult();
        }

        /// <summary>
        /// Sends the notice again on every call, so each repeated request shows it anew. The
        /// message carries the cell id given to the constructor, which ties the notice to that
        /// cell.
        /// </summary>
        private Task LimitedTaskResult()
        {
            Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.MJPEGSource_PtzUnavailableMessage, _cellId));
            return Task.CompletedTask;
        }
    }
}
