using Grpc.Core;
using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.AnalyticsSessions;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of adding an analytic session.
    /// </summary>
    public enum AddAnalyticSessionResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
