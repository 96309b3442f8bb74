using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Members;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of adding a member.
    /// </summary>
    public enum AddMemberResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
