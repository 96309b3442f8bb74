using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.Schedules;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting a schedule.
    /// </summary>
    public enum DeleteScheduleResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
