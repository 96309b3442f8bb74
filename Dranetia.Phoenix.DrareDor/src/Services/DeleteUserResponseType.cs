/*
 * Outcomes of a delete user request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteUserResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
