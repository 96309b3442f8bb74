using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The jog and shuttle wheel of the KBD5000 control desk as an input device (the manager's device types name the Spacemouse and the G-series keyboards only).
  /// </summary>
  public class KBD5000JogInputDevice : UsbHidInputDevice
  {
    public KBD5000JogInputDevice(IInputDeviceManager deviceManager, IKBD5000Jog device) : base(deviceManager, device, "KBD5000 jog wheel")
    {
    }
  }
}
