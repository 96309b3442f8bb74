/*
 * Outcomes of a DeleteSerDevice request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteSerDeviceResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
