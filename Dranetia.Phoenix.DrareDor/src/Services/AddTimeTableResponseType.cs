/*
 * Outcomes of an add time table request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddTimeTableResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
