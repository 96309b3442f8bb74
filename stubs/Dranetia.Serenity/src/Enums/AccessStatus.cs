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
    }
}
