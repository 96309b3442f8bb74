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
        // One state under each pair of names: Ok, Available and Unavailable are Online and Offline, and a device
        // waiting for its credentials is Authorizing (the names the models give). The other values keep their
        // numbers, which the device-state filter saves as bits.
        Online = 5,
        Ok = Online,
        Offline,
        Connected,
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
