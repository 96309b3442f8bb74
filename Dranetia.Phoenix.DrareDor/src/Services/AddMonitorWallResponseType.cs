/*
 * Outcomes of an add monitor wall request.
 */
using Grpc.Core;
using Dranetia.Phoenix.DrareDor.Tabs.MonitorWalls;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddMonitorWallResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
