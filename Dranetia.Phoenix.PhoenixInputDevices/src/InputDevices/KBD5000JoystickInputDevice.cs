using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The joystick of the KBD5000 control desk as an input device; the scheduler factory is the one its PTZ motion is to be paced with (the manager's device types name the Spacemouse and the G-series keyboards only).
  /// </summary>
  public class KBD5000JoystickInputDevice : UsbHidInputDevice
  {
    private readonly ISchedulerFactory _schedulerFactory;

    public KBD5000JoystickInputDevice(IInputDeviceManager deviceManager, IKBD5000Joystick device, ISchedulerFactory schedulerFactory) : base(deviceManager, device, "KBD5000 joystick")
    {
      _schedulerFactory = schedulerFactory;
    }
  }
}
