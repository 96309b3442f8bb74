/*
 * Outcomes of a role create or update request.
 */
namespace Dranetia.Phoenix.DrareDor.Models
{
    public enum RoleResponseStatus
    {
        CREATED,
        UPDATED,
        NOT_FOUND,
        FAILED,
        CANCELED
    }
}
