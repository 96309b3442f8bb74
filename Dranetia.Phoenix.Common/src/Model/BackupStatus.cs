namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The state of a database backup.</summary>
    public enum BackupStatus
    {
        UNKNOWN,
        InProgress,
        Completed,
        Failed
    }
}
