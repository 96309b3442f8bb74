using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Timetable;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a timetable.
    /// </summary>
    public enum DeleteTimeTableResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
