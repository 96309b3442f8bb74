/*
 * Alarm input and relay output kinds, plus an internal contract for I/O attached to a device.
 */
using Dranetia.Phoenix.Common.Model;

namespace Dranetia.Phoenix.DrareDor.Models.Interface
{
    public enum DeviceIoType
    {
        UNKNOWN,
        ALARM_INPUT,
        RELAY_OUTPUT
    }

    internal interface IDeviceIo
    {
        DeviceIoType IoType { get; }
        string Id { get; }
        DeviceModel Device { get; set; }
    }

}
