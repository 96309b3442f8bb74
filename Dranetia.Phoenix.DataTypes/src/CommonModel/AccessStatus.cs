// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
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
        UNKNOWN = Unknown,
        CLOSED = Closed,
        OPEN = Open,
        LOCKED = Locked,
        UNLOCKED = Unlocked,
        FORCED = Forced,
        PROPPED = Propped,
        FAULT = Fault
    }
}
