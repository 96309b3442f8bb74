
/*
 * Outcomes of an add rule request.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddRuleResponseType
    {
        ADDED,
        DUPLICATE,
        FAILED,
        CANCEL
    }
}
