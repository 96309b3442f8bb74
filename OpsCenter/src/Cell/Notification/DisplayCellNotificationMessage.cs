/*
 * Messenger message carrying a notification text, and optionally the Guid of the cell it belongs
 * to, asking for that notification to be shown.
 */
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Dranetia.Phoenix.UI.Cell.Notification
{
    public class DisplayCellNotificationMessage : MessageBase
    {
        public string NotificationText { get; set; }
        public Guid CellId { get; set; }

        /// <summary>
        /// CellId keeps its default value with this constructor.
        /// </summary>
        public DisplayCellNotificationMessage(string notificationText)
        {
            NotificationText = notificationText;
        }

        public DisplayCellNotificationMessage(string notificationText, Guid cellId)
        {
            NotificationText = notificationText;
            CellId = cellId;
        }
    }
}
