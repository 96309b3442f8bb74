using Dranetia.Phoenix.DrareDor.GrpcClient.Service;
using Dranetia.Phoenix.DrareDor.Tabs.AnalyticsSessions;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Result of deleting an analytic session.
    /// </summary>
    public enum DeleteAnalyticSessionResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
