namespace Dranetia.Phoenix.DrareDor.Tabs.Rules.Triggers
{
    /// <summary>The kinds a monitor event source is filtered by in the source selection window.</summary>
    public enum MonitorType
    {
        Monitor
    }
}
