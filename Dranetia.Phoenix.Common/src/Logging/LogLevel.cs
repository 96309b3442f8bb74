namespace Dranetia.Phoenix.Common.Logging
{
    /// <summary>The levels of <see cref="Log"/>, lowest first.</summary>
    public enum LogLevel
    {
        Debug,
        Info,
        Warn,
        Error
    }
}
