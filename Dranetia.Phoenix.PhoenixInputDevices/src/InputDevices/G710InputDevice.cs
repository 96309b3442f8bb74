using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The Logitech G710 keyboard (G1 to G6) as an input device (GSeriesKeyboard12).
  /// </summary>
  public class G710InputDevice : GSeriesInputDeviceBase
  {
    public G710InputDevice(IInputDeviceManager deviceManager, IG710Keyboard keyboard) : base(deviceManager, keyboard, "Logitech G710 keyboard", DeviceTypeId.GSeriesKeyboard12)
    {
    }
  }
}
