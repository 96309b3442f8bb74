namespace Dranetia.Phoenix.Common.Analytics
{
    /// <summary>What a line counter counts.</summary>
    public enum CounterAnalyticType
    {
        None,
        EntryCount,
        ExitCount,
        EntriesExitsCount,
        LineAcross,
        LineAlongOrTurn
    }
}
