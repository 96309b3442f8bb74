// Stand-in for the video server's client SDK (Dranetia.Serenity): the states an access point (door, gate) reports.
namespace Dranetia.Serenity.Enums
{
    public enum AccessStatus
    {
        UNKNOWN,
        CLOSED,
        OPEN,
        LOCKED,
        UNLOCKED,
        FORCED,
        PROPPED,
        FAULT,
        Unknown = UNKNOWN,
        Closed = CLOSED,
        Opened = OPEN,
        Locked = LOCKED,
        Unlocked = UNLOCKED,
        Forced = FORCED,
        Propped = PROPPED,
        Faulted = FAULT,
    }
}
