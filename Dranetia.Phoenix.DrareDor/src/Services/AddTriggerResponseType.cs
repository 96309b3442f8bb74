
/*
 * Outcomes of an add trigger request. UNKNOWN is first, so it is the default.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum AddTriggerResponseType
    {
        UNKNOWN,

        ADDED,
        FAILED,
        CANCEL,
    }
}
