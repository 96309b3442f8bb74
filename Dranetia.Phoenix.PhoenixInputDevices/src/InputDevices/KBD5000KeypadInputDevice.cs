using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The keypad of the KBD5000 control desk as an input device (the manager's device types name the Spacemouse and the G-series keyboards only).
  /// </summary>
  public class KBD5000KeypadInputDevice : UsbHidInputDevice
  {
    public KBD5000KeypadInputDevice(IInputDeviceManager deviceManager, IKBD5000Keypad device) : base(deviceManager, device, "KBD5000 keypad")
    {
    }
  }
}
