namespace Dranetia.Phoenix.DataTypes.Enum
{
    /// <summary>
    /// The state of a long-running operation.
    /// </summary>
    public enum OperationStatus
    {
        Completed,
        NotStarted,
        Running,
        Cancelled,
        Failed
    }
}
