// Stand-in for the video server's client SDK (Dranetia.Serenity): an enum the client code reads.
namespace Dranetia.Serenity.Enums
{
    public enum DeviceState
    {
        Ok,
        Online,
        Authorizing,
        Offline,
        ALL_DEVICE_STATES,
        Authentication,
        UNKNOWN,
        Unknown,
        UNAVAILABLE,
        AVAILABLE,
        None,
        Unset,
        Any,
        NotSpecified,
        Connected,
        InService,
        Active,
        Inactive,
        NotCommissioned,
        ONLINE,
        OFFLINE,
    }
}
