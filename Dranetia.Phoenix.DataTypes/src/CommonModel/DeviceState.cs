// Kept in the data types assembly so that the server SDK's interfaces and the common library name one type.
namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The state of a device as the toolbox lists it.</summary>
    public enum DeviceState
    {
        Unset,
        None,
        UNKNOWN,
        Unknown,
        Ok,
        Online,
        Offline,
        Connected,
        // One state under each pair of names: a device waiting for its credentials is Authorizing (the name the
        // models give it), and Available/Unavailable are Online/Offline. The other values keep their numbers, which
        // the device-state filter saves as bits.
        Authorizing = 9,
        Authentication = Authorizing,
        NotCommissioned,
        ALL_DEVICE_STATES,
        Unavailable = Offline,
        Available = Online,
        Any = 14,
        NotSpecified,
        InService,
        Active,
        Inactive,
        UNAVAILABLE = Unavailable,
        AVAILABLE = Available,
        ONLINE = Online,
        OFFLINE = Offline
    }
}
