
/*
 * Outcomes of a delete request; this set has no NOT_FOUND.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteResponseType
    {
        DELETED,
        FAILED,
    }
}
