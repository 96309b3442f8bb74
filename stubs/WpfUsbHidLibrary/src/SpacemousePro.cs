// Plain stand-in for WpfUsbHidLibrary's Spacemouse Pro: the device's calls (LED, re-zero) and the reading of its
// input reports (1 translation, 2 rotation, 3 buttons; little-endian 16-bit axes and a 32-bit button mask).
using System;
using System.Collections.Generic;

namespace WpfUsbHidLibrary.Devices
{
    public interface ISpacemousePro : IUsbHidDevice
    {
        void LedOn();

        void LedOff();

        void Rezero();

        SpacemousePro.SpacemouseData ProcessData(byte[] data);
    }
}

namespace WpfUsbHidLibrary.Devices.SpacemousePro
{
    /// <summary>A namespace of the same name stands beside WpfUsbHidLibrary.Devices, so the class is in it.</summary>
    public class SpacemousePro : UsbHidDevice, ISpacemousePro
    {
        public SpacemousePro()
            : base(0x046D, 0xC62B)
        {
        }

        /// <summary>The button bits of the buttons report that the keys stand for.</summary>
        private static readonly KeyValuePair<int, Keys>[] ButtonBits =
        {
            new KeyValuePair<int, Keys>(22, Keys.Escape),
            new KeyValuePair<int, Keys>(23, Keys.Alt),
            new KeyValuePair<int, Keys>(24, Keys.Shift),
            new KeyValuePair<int, Keys>(25, Keys.Ctrl)
        };

        public bool IsLedOn { get; private set; }

        public void LedOn() => IsLedOn = true;

        public void LedOff() => IsLedOn = false;

        /// <summary>The last axes read from each motion report, and the ones taken as rest (subtracted from each report).</summary>
        private readonly int[,] _last = new int[2, 3], _rest = new int[2, 3];

        /// <summary>Takes the knob's present position as rest.</summary>
        public void Rezero()
        {
            lock (_rest)
                Array.Copy(_last, _rest, _last.Length);
        }

        public SpacemouseData ProcessData(byte[] data)
        {
            if (data == null || data.Length == 0)
                throw new ArgumentException("An input report needs its report ID.", nameof(data));
            var result = new SpacemouseData { reportType = (ReportType)data[0] };
            switch (result.reportType)
            {
                case ReportType.Translation:
                    result.X = Axis(data, 0);
                    result.Y = Axis(data, 1);
                    result.Z = Axis(data, 2);
                    result.updown = result.Z;
                    break;
                case ReportType.Rotation:
                    result.rotationX = Axis(data, 0);
                    result.rotationY = Axis(data, 1);
                    result.Z = Axis(data, 2);
                    break;
                case ReportType.Buttons:
                    var mask = data.Length >= 5 ? BitConverter.ToUInt32(data, 1) : 0;
                    foreach (var bit in ButtonBits)
                        if ((mask & (1u << bit.Key)) != 0)
                            result.PressedKeys.Add(bit.Value);
                    break;
            }
            return result;
        }

        private int Axis(byte[] data, int index)
        {
            var report = data[0] == (byte)ReportType.Translation ? 0 : 1;
            var value = data.Length >= 3 + 2 * index ? BitConverter.ToInt16(data, 1 + 2 * index) : 0;
            lock (_rest)
            {
                _last[report, index] = value;
                return value - _rest[report, index];
            }
        }
    }

    public enum ReportType : byte
    {
        Translation = 1,
        Rotation = 2,
        Buttons = 3
    }

    /// <summary>Keys of the Spacemouse Pro, as bits of the product's joystick button mask.</summary>
    [Flags]
    public enum Keys : uint
    {
        Escape = 0x10,
        Ctrl = 0x20,
        Shift = 0x40,
        Alt = 0x80
    }

    public class SpacemouseData
    {
        public ReportType reportType { get; set; }

        public int X { get; set; }

        public int Y { get; set; }

        public int Z { get; set; }

        public int updown { get; set; }

        public int rotationX { get; set; }

        public int rotationY { get; set; }

        public List<Keys> PressedKeys { get; } = new List<Keys>();
    }
}
