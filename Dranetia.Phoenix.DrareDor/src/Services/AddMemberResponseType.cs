/*
 * Outcomes of an add member request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddMemberResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
