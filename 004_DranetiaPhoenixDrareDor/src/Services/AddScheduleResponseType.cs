using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Schedules;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of adding a schedule.
    /// </summary>
    public enum AddScheduleResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
