/*
 * Outcomes of a delete member request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteMemberResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
