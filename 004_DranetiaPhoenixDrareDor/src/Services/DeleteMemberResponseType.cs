using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Members;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a member.
    /// </summary>
    public enum DeleteMemberResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
