namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>The unit a duration is entered in.</summary>
    public enum TimeUnit
    {
        Seconds,
        Minutes,
        Hours,
        Days
    }
}
