namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The state of an alarm input.</summary>
    public enum AlarmState
    {
        Unknown,
        Normal,
        Active,
        Alarm
    }
}
