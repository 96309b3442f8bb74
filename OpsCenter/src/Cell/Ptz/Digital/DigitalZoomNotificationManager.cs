/*
 * Shows and removes digital PTZ failure notices on cells through the MVVM Light default messenger,
 * keeping at most one notice text per cell id. Every SendNotification posts a display message, but
 * only the first text per cell is recorded. DismissNotification posts a removal only for a
 * recorded cell and then forgets it. The record is cleared when the user logs off.
 */
using System;
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.UI.Cell.Notification;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Phoenix.Shared.Util;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Digital
{
    public class DigitalZoomNotificationManager : SeManagerBase
    {
        private readonly Dictionary<Guid, string> _notificationsByCellId = new Dictionary<Guid, string>();

        public DigitalZoomNotificationManager (ISecurityManager securityManager) : base(securityManager)
        {

        }

        public void SendNotification(string notificationText, Guid cellId)
        {
            Messenger.Default.Send(new DisplayCellNotificationMessage(notificationText, cellId));
            // Repeat sends for a cell still post a message but keep the first stored text.
            if (!_notificationsByCellId.ContainsKey(cellId))
            {
                _notificationsByCellId.Add(cellId, notificationText);
            }
        }

        public void DismissNotification(string notificationText, Guid cellId)
        {
            if (_notificationsByCellId.ContainsKey(cellId))
            {
                // The removal carries the caller's text, not the stored one.
                Messenger.Default.Send(new RemoveCellNotificationMessage(notificationText, cellId));
                _notificationsByCellId.Remove(cellId);
            }
        }
        
        protected override void OnUserLoggedOff(UserLogoffMessage msg)
		{
			_notificationsByCellId.Clear();
			base.OnUserLoggedOff(msg);
		}
	}
}
