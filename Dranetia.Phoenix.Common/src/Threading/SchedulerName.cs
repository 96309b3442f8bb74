namespace Dranetia.Phoenix.Common.Threading
{
    /// <summary>The long-lived schedulers that several parts share by name.</summary>
    public enum SchedulerName
    {
        TaskScheduler
    }
}
