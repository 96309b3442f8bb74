// Plain stand-in for WpfUsbHidLibrary.Devices: the input-report event arguments and the device classes that 029
// registers (Logitech G710, G910 Spark and Spectrum keyboards, KBD5000 keypad, jog and joystick, Spacemouse Pro), each
// found by its USB vendor and product id; the KBD5000's id isn't known here, so its three parts are found by the
// product name and the usage of each HID interface (keypad: keyboard or keypad, joystick: joystick, jog: the other).
using System;
using System.Linq;
using HidSharp;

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
        public G710Keyboard()
            : base(0x046D, 0xC24D)
        {
        }
    }

    public class G910SparkKeyboard : UsbHidDevice, IG910SparkKeyboard
    {
        public G910SparkKeyboard()
            : base(0x046D, 0xC32B)
        {
        }
    }

    public class G910SpectrumKeyboard : UsbHidDevice, IG910SpectrumKeyboard
    {
        public G910SpectrumKeyboard()
            : base(0x046D, 0xC335)
        {
        }
    }

    public class KBD5000Keypad : KBD5000Part, IKBD5000Keypad
    {
        protected override bool IsThisPart(uint usage) => usage == Keyboard || usage == Keypad;
    }

    public class KBD5000Jog : KBD5000Part, IKBD5000Jog
    {
        protected override bool IsThisPart(uint usage) => usage != Keyboard && usage != Keypad && usage != Joystick;
    }

    public class KBD5000Joystick : KBD5000Part, IKBD5000Joystick
    {
        protected override bool IsThisPart(uint usage) => usage == Joystick;
    }

    /// <summary>One HID interface of the KBD5000, told apart by its top-level usage (page and id).</summary>
    public abstract class KBD5000Part : UsbHidDevice
    {
        protected const uint Joystick = 0x00010004, Keyboard = 0x00010006, Keypad = 0x00010007;

        protected KBD5000Part()
            : base(0, 0)
        {
        }

        protected abstract bool IsThisPart(uint usage);

        protected override bool IsThisDevice(HidDevice device)
        {
            try
            {
                return device.GetProductName().Contains("KBD5000")
                    && IsThisPart(device.GetReportDescriptor().DeviceItems.First().Usages.GetAllValues().FirstOrDefault());
            }
            catch (Exception e) when (e is System.IO.IOException || e is UnauthorizedAccessException || e is NotSupportedException)
            {
                return false;
            }
        }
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

    /// <summary>
    /// The G keys of a G-series keyboard's report: report ID 3, then the pressed G keys as a little-endian bit mask
    /// (bit 0 is G1); a report with none pressed is the release.
    /// </summary>
    public static class GKeyReport
    {
        public static GKeys PressedGKey(byte[] report)
        {
            if (report == null || report.Length < 2 || report[0] != 3)
                return GKeys.None;
            for (var key = GKeys.GK1; key <= GKeys.GK9; key++)
            {
                var bit = (int)key - 1;
                if (1 + bit / 8 < report.Length && (report[1 + bit / 8] & (1 << (bit % 8))) != 0)
                    return key;
            }
            return GKeys.None;
        }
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
