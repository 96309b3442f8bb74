/*
 * Outcomes of a delete monitor wall request.
 */
using Grpc.Core;
using Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteMonitorWallResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
