/*
 * Outcomes of an add schedule request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddScheduleResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
