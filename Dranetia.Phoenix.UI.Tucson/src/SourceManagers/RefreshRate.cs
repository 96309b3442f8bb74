namespace Dranetia.Phoenix.UI.Tucson.SourceManagers
{
    /// <summary>
    /// None means no refresh; the rest rise from Lowest to High.
    /// </summary>
    public enum RefreshRate
    {
        None,
        Lowest,
        Low,
        High,

        // The names the client's cells use for these rates.
        OneSec = Low,
        Medium = Low,
        Max = High,
        Unthrottled = High
    }
}
