
/*
 * Outcomes of a delete rule request.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteRuleResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
