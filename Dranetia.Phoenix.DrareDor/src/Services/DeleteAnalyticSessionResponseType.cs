
/*
 * Outcomes of a delete analytic session request.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteAnalyticSessionResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
