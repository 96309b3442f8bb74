/*
 * Outcomes of a delete role request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteRoleResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
