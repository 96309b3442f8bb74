/*
 * Outcomes of a delete schedule request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteScheduleResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
