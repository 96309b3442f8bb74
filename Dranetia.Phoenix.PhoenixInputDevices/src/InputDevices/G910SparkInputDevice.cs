using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The Logitech G910 Spark keyboard (G1 to G9) as an input device (GSeriesKeyboard15).
  /// </summary>
  public class G910SparkInputDevice : GSeriesInputDeviceBase
  {
    public G910SparkInputDevice(IInputDeviceManager deviceManager, IG910SparkKeyboard keyboard) : base(deviceManager, keyboard, "Logitech G910 Spark keyboard", DeviceTypeId.GSeriesKeyboard15)
    {
    }
  }
}
