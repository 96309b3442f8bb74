using System;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The Logitech G710 keyboard (G1 to G6) as an input device. Tells the manager when the keyboard connects and disconnects (GSeriesKeyboard12, which sets how many
  /// G keys the shortcuts may use) and follows the input mode. Its G-key reports are read by the device library, which
  /// this build does not hold, so the keyboard gives no key of its own here.
  /// </summary>
  public class G710InputDevice : GSeriesInputDeviceBase, IDisposable
  {
    private IG710Keyboard _keyboard;

    public G710InputDevice(IInputDeviceManager deviceManager, IG710Keyboard keyboard) : base(deviceManager)
    {
      _keyboard = keyboard;
      _keyboard.OnConnected += KeyboardOnConnected;
      _keyboard.OnDisconnected += KeyboardOnDisconnected;
      _keyboard.Connect();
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
      if (_keyboard == null)
      {
        return;
      }

      _keyboard.OnConnected -= KeyboardOnConnected;
      _keyboard.OnDisconnected -= KeyboardOnDisconnected;
      (_keyboard as IDisposable)?.Dispose();
      _keyboard = null;
    }

    private void KeyboardOnConnected()
    {
      Log.Info("Logitech G710 keyboard connected.");
      DeviceManager.Connected(DeviceTypeId.GSeriesKeyboard12);
    }

    private void KeyboardOnDisconnected()
    {
      Log.Info("Logitech G710 keyboard disconnected.");
      DeviceManager.Disconnected(DeviceTypeId.GSeriesKeyboard12);
    }
  }
}
