using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary;
using WpfUsbHidLibrary.Devices;
using WpfUsbHidLibrary.Devices.GSeriesKeyboard;

namespace Dranetia.Phoenix.PhoenixInputDevices.Devices
{
    /// <summary>
    /// The base of the keyboards with programmable G keys (Logitech G710, G910), whose keys load shortcuts. The device
    /// type tells the manager how many G keys the shortcuts may use; a G key pressed loads the shortcut of its number.
    /// </summary>
    public abstract class GSeriesInputDeviceBase : UsbHidInputDevice
    {
        private GKeys _pressed;

        protected GSeriesInputDeviceBase(IInputDeviceManager deviceManager, IUsbHidDevice keyboard, string name, DeviceTypeId deviceTypeId)
            : base(deviceManager, keyboard, name, deviceTypeId)
        {
            keyboard.DataReceived += KeyboardDataReceived;
        }

        private void KeyboardDataReceived(object sender, DeviceDataEventArgs e)
        {
            var key = GKeyReport.PressedGKey(e.Data);
            if (key != GKeys.None && key != _pressed)
            {
                DeviceManager.LoadShortcut((int)key, this);
            }

            _pressed = key;
        }
    }
}
