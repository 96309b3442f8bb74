/*
 * Status names in the order of the standard gRPC status codes, so each implicit value from 0 (OK)
 * to 16 (UNAUTHENTICATED) equals its gRPC code.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum GrpcResponseStatus
    {
        OK,
        CANCELLED,
        UNKNOWN,
        INVALID_ARGUMENT,
        DEADLINE_EXCEEDED,
        NOT_FOUND,
        ALREADY_EXISTS,
        PERMISSION_DENIED,
        RESOURCE_EXHAUSTED,
        FAILED_PRECONDITION,
        ABORTED,
        OUT_OF_RANGE,
        UNIMPLEMENTED,
        INTERNAL,
        UNAVAILABLE,
        DATA_LOSS,
        UNAUTHENTICATED
    }

}
