namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The state of an access point (door or gate) as the toolbox shows it.</summary>
    public enum AccessStatus
    {
        Unknown,
        Closed,
        Open,
        Locked,
        Unlocked,
        Forced,
        Propped,
        Fault,
        Opened = Open,
        Faulted = Fault
    }
}
