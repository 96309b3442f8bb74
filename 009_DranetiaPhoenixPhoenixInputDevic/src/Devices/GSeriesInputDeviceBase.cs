using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary;

namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>
    /// The base of the keyboards with programmable G keys (Logitech G710, G910), whose keys load shortcuts. The device
    /// type tells the manager how many G keys the shortcuts may use.
    /// </summary>
    public abstract class GSeriesInputDeviceBase : UsbHidInputDevice
    {
        protected GSeriesInputDeviceBase(IInputDeviceManager deviceManager, IUsbHidDevice keyboard, string name, DeviceTypeId deviceTypeId)
            : base(deviceManager, keyboard, name, deviceTypeId)
        {
        }
    }
}
