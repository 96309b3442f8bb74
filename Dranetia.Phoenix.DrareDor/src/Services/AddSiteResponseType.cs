/*
 * Outcomes of an add site request.
 */
using Grpc.Core;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;

namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddSiteResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
