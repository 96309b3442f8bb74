using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The keypad of the KBD5000 control desk as an input device. Follows the input mode and logs when the device connects and disconnects (the manager's
  /// device types name the Spacemouse and the G-series keyboards only). Its reports are read by the device library,
  /// which this build does not hold, so the device gives no input of its own here.
  /// </summary>
  public class KBD5000KeypadInputDevice : InputDevice, IDisposable
  {
    private IKBD5000Keypad _device;

    public KBD5000KeypadInputDevice(IInputDeviceManager deviceManager, IKBD5000Keypad device) : base(deviceManager)
    {
      _device = device;
      _device.OnConnected += DeviceOnConnected;
      _device.OnDisconnected += DeviceOnDisconnected;
      _device.Connect();
    }

    public override void Mode(InputDeviceMode inputDeviceMode)
    {
      CurrentMode = inputDeviceMode;
    }

    public override void Shutdown()
    {
      Dispose();
    }

    public void Dispose()
    {
      if (_device == null)
      {
        return;
      }

      _device.OnConnected -= DeviceOnConnected;
      _device.OnDisconnected -= DeviceOnDisconnected;
      (_device as IDisposable)?.Dispose();
      _device = null;
    }

    private void DeviceOnConnected()
    {
      Log.Info("KBD5000 keypad connected.");
    }

    private void DeviceOnDisconnected()
    {
      Log.Info("KBD5000 keypad disconnected.");
    }
  }
}
