namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>When a counting line raises its event: each time the count is reached, or when it is reached within a time window.</summary>
    public enum CounterGenerateEventType
    {
        IntervalTime,
        TimePeriod
    }
}
