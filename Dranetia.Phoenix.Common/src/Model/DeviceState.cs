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
        ALL_DEVICE_STATES
    }
}
