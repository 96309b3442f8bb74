// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The kind of an access point.</summary>
    public enum AccessPointType
    {
        Unknown,
        Door,
        DoorWithReader,
        Gate,
        DOOR = Door,
        DOOR_WITH_READER = DoorWithReader,
        GATE = Gate
    }
}
