

/*
 * Outcomes of a delete database backup request.
 */
namespace Dranetia.Phoenix.DrareDor.Services
{
    public enum DeleteDbBackupResponseType
    {
        DELETED,
        FAILED,
        NOT_FOUND
    }
}
