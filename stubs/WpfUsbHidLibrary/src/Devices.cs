// Plain stand-in for WpfUsbHidLibrary.Devices: the input-report event arguments and the device classes that 029
// registers (Logitech G710, G910 Spark and Spectrum keyboards, KBD5000 keypad, jog and joystick, Spacemouse Pro).
using System;

namespace WpfUsbHidLibrary.Devices
{
    public class DeviceDataEventArgs : EventArgs
    {
        public DeviceDataEventArgs(byte[] data)
        {
            Data = data;
        }

        /// <summary>One input report, its report ID first.</summary>
        public byte[] Data { get; }
    }

    public interface IG710Keyboard : IUsbHidDevice
    {
    }

    public interface IG910SparkKeyboard : IUsbHidDevice
    {
    }

    public interface IG910SpectrumKeyboard : IUsbHidDevice
    {
    }

    public interface IKBD5000Keypad : IUsbHidDevice
    {
    }

    public interface IKBD5000Jog : IUsbHidDevice
    {
    }

    public interface IKBD5000Joystick : IUsbHidDevice
    {
    }

    public class G710Keyboard : UsbHidDevice, IG710Keyboard
    {
    }

    public class G910SparkKeyboard : UsbHidDevice, IG910SparkKeyboard
    {
    }

    public class G910SpectrumKeyboard : UsbHidDevice, IG910SpectrumKeyboard
    {
    }

    public class KBD5000Keypad : UsbHidDevice, IKBD5000Keypad
    {
    }

    public class KBD5000Jog : UsbHidDevice, IKBD5000Jog
    {
    }

    public class KBD5000Joystick : UsbHidDevice, IKBD5000Joystick
    {
    }
}

namespace WpfUsbHidLibrary.Devices.GSeriesKeyboard
{
    /// <summary>The G keys of the G-series keyboards, in order; a keyboard has the keys up to its last one.</summary>
    public enum GKeys
    {
        None,
        GK1,
        GK2,
        GK3,
        GK4,
        GK5,
        GK6,
        GK7,
        GK8,
        GK9
    }

    /// <summary>The memory keys of the G-series keyboards.</summary>
    public enum MKeys
    {
        None,
        M1,
        M2,
        M3,
        MR
    }
}
