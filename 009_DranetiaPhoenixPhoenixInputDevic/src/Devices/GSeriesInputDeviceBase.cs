using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;

namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>
    /// The base of the keyboards with programmable G keys (Logitech G710, G910), whose keys load shortcuts.
    /// </summary>
    public abstract class GSeriesInputDeviceBase : InputDevice
    {
        protected GSeriesInputDeviceBase(IInputDeviceManager deviceManager)
            : base(deviceManager)
        {
        }
    }
}
