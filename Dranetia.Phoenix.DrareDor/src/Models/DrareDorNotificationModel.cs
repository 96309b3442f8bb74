/*
 * Builds a notification model from a service notification, copying its Id and substituting an
 * empty role list when RoleIds is null.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
	public class DrareDorNotificationModel : NotificationModel
	{
		public DrareDorNotificationModel(ISerNotification serNotification)
		{
			Id = serNotification.Id;
			RoleIds = serNotification.RoleIds ?? new List<string>();
		}
	}
}
