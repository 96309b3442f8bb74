using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Users;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a user.
    /// </summary>
    public enum DeleteUserResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
