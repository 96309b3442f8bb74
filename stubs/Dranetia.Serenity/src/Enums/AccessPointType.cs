// Stand-in for the video server's client SDK (Dranetia.Serenity): the kind of an access point.
namespace Dranetia.Serenity.Enums
{
    public enum AccessPointType
    {
        Unknown,
        Door,
        Gate,
        DoorWithReader,
    }
}
