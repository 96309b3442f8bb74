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
        Authentication,
        Authorizing,
        NotCommissioned,
        ALL_DEVICE_STATES,
        Unavailable,
        Available,
        Any,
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
