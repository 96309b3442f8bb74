using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Roles;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a role.
    /// </summary>
    public enum DeleteRoleResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
