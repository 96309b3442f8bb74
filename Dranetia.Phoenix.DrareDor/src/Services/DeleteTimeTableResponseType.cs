/*
 * Outcomes of a delete time table request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteTimeTableResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
