/*
 * Messenger message naming a notification text and the cell it belongs to, asking for that
 * notification to be removed.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Cell.Notification
{
    public class RemoveCellNotificationMessage : MessageBase
    {
        public string NotificationText { get; set; }
        public Guid CellId { get; set; }

        public RemoveCellNotificationMessage(string notificationText, Guid cellId)
        {
            NotificationText = notificationText;
            CellId = cellId;
        }
    }
}
