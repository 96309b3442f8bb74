namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>How often a scheduled item repeats.</summary>
    public enum RecurrenceType
    {
        None,
        Daily,
        Weekly,
        WEEKLY = Weekly,
        Monthly
    }
}
