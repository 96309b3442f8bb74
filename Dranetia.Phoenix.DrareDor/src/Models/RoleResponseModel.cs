/*
 * Carries the outcome of a role request: a status that stays CANCELED unless set, any failed
 * permission ids, the role details and a message.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models
{
    public class RoleResponseModel
    {
        public RoleResponseStatus ResponseStatus { get; set; } = RoleResponseStatus.CANCELED;

        public IList<PermissionId> FailedPermissions { get; set; }

        public DrareDorRoleModel RoleDetails { get; set; }

        public string Message { get; set; }
    }
}
