/*
 * Names the access point subtype strings, including a fallback for an unrecognized access point.
 */
namespace Dranetia.Phoenix.DrareDor.Tabs.Maps.Types
{
    public static class AccessPointSubTypes
    {
        public const string DOOR = "Door";
        public const string DOOR_WITH_READER = "DoorWithReader";
        public const string GATE = "Gate";
        public const string UNKNOWN = "UnknownAccessPoint";
    }
}
