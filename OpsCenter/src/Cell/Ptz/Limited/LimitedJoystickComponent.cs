/*
 * Handles joystick input for a cell whose camera cannot be steered: each joystick event only posts
 * a PTZ-unavailable notification to that cell and leaves the camera still.
 */
using System;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Cell.Ptz.Serenity;
using Dranetia.Phoenix.Interfaces.Ptz;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Limited
{
    public class LimitedJoystickComponent : SerenityJoystickComponent
    {
        private readonly Guid _cellId;

        public LimitedJoystickComponent(IPtzAdapterProvider ptzAdapterProvider, Guid cellId)
            : base(ptzAdapterProvider, cellId)
        {
            _cellId = cellId;
        }

        public override Task HandleJoystickData(int x, int y, int z, int u)
        {
            // The cell id routes the notification to this cell's display, and the axis values are
            // ignored.
            Messenger.Default.Send(new DisplayCellNotificationMessage(PhoenixStrings.MJPEGSource_PtzUnavailableMessage, _cellId));
            return Task.CompletedTask;
        }
    }
}
