namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Why a database backup ended in its state.</summary>
    public enum BackupStatusReason
    {
        UNKNOWN,
        None,
        InsufficientSpace,
        PathNotFound,
        AccessDenied,
        Error
    }
}
