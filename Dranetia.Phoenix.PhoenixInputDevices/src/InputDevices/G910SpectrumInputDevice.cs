using Dranetia.Phoenix.PhoenixInputDevices.Devices;
using Dranetia.Phoenix.PhoenixInputDevices.Interfaces;
using WpfUsbHidLibrary.Devices;

namespace Dranetia.Phoenix.PhoenixInputDevices.InputDevices
{
  /// <summary>
  /// The Logitech G910 Spectrum keyboard (G1 to G9) as an input device (GSeriesKeyboard15).
  /// </summary>
  public class G910SpectrumInputDevice : GSeriesInputDeviceBase
  {
    public G910SpectrumInputDevice(IInputDeviceManager deviceManager, IG910SpectrumKeyboard keyboard) : base(deviceManager, keyboard, "Logitech G910 Spectrum keyboard", DeviceTypeId.GSeriesKeyboard15)
    {
    }
  }
}
