/*
 * Wraps a failed gRPC call as an exception that carries the status detail text and a translated
 * status value. The Status constructor copies Detail and maps the library StatusCode through
 * GetGrpcResponseStatus. The parameterless constructor uses an empty detail and UNKNOWN. Both
 * properties have internal setters, so only code in this assembly can change them after
 * construction.
 */
using Grpc.Core;
using System;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    ///     An Exception to report and propogate gRPC errors.
    /// </summary>
    public class GrpcException : Exception
    {
        public string Detail { get; internal set; }
        public GrpcResponseStatus GrpcResponseStatus { get; internal set; }

        public GrpcException()
            : base()
        {
            Detail = string.Empty;
            GrpcResponseStatus = GrpcResponseStatus.UNKNOWN;
        }

        /// <summary>
        /// base() gets no message, so Exception.Message stays the default text and callers read
        /// Detail for the server's text.
        /// </summary>
        public GrpcException(Status status)
            : base()
        {
            Detail = status.Detail;
            GrpcResponseStatus = GetGrpcResponseStatus(status.StatusCode);
        }

        /// <summary>
        /// Maps by case, so StatusCode.NotFound gives NOT_FOUND.
        /// </summary>
        private GrpcResponseStatus GetGrpcResponseStatus(StatusCode statusCode)
        {
            switch (statusCode)
            {
                case StatusCode.OK: return GrpcResponseStatus.OK;
                case StatusCode.Cancelled: return GrpcResponseStatus.CANCELLED;
                case StatusCode.InvalidArgument: return GrpcResponseStatus.INVALID_ARGUMENT;
                case StatusCode.DeadlineExceeded: return GrpcResponseStatus.DEADLINE_EXCEEDED;
                case StatusCode.NotFound: return GrpcResponseStatus.NOT_FOUND;
                case StatusCode.AlreadyExists: return GrpcResponseStatus.ALREADY_EXISTS;
                case StatusCode.PermissionDenied: return GrpcResponseStatus.PERMISSION_DENIED;
                case StatusCode.Unauthenticated: return GrpcResponseStatus.UNAUTHENTICATED;
                case StatusCode.ResourceExhausted: return GrpcResponseStatus.RESOURCE_EXHAUSTED;
                case StatusCode.FailedPrecondition: return GrpcResponseStatus.FAILED_PRECONDITION;
                case StatusCode.Aborted: return GrpcResponseStatus.ABORTED;
                case StatusCode.OutOfRange: return GrpcResponseStatus.OUT_OF_RANGE;
                case StatusCode.Unimplemented: return GrpcResponseStatus.UNIMPLEMENTED;
                case StatusCode.Internal: return GrpcResponseStatus.INTERNAL;
                case StatusCode.Unavailable: return GrpcResponseStatus.UNAVAILABLE;
                case StatusCode.DataLoss: return GrpcResponseStatus.DATA_LOSS;
                // StatusCode.Unknown has no case of its own and lands here along with any unlisted
                // code.
                default: return GrpcResponseStatus.UNKNOWN;
            }
        }
    }
}
