using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Timetable;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of adding a timetable.
    /// </summary>
    public enum AddTimeTableResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
