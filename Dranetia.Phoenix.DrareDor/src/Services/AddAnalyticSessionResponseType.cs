/*
 * Outcomes of an add analytic session request.
 */
using Grpc.Core;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddAnalyticSessionResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
