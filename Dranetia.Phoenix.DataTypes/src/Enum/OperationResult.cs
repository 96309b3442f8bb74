namespace Dranetia.Phoenix.DataTypes.Enum
{
    /// <summary>
    /// The outcome of a request to the server.
    /// </summary>
    public enum OperationResult
    {
        None,
        Success,
        Created,
        Failure
    }
}
