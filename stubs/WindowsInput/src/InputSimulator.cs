// Stand-in for InputSimulator's WindowsInput.InputSimulator and KeyboardSimulator: key presses sent to the focused
// window through Windows' SendInput (user32), as the real library does; there is no such call off Windows.
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using WindowsInput.Native;

namespace WindowsInput
{
    public interface IInputSimulator
    {
        IKeyboardSimulator Keyboard { get; }
    }

    public interface IKeyboardSimulator
    {
        IKeyboardSimulator KeyDown(VirtualKeyCode keyCode);

        IKeyboardSimulator KeyUp(VirtualKeyCode keyCode);

        IKeyboardSimulator KeyPress(VirtualKeyCode keyCode);

        IKeyboardSimulator ModifiedKeyStroke(VirtualKeyCode modifierKeyCode, VirtualKeyCode keyCode);
    }

    public class InputSimulator : IInputSimulator
    {
        public InputSimulator()
        {
            Keyboard = new KeyboardSimulator(this);
        }

        public IKeyboardSimulator Keyboard { get; }
    }

    public class KeyboardSimulator : IKeyboardSimulator
    {
        private const uint InputKeyboard = 1;
        private const uint KeyEventKeyUp = 0x0002;

        public KeyboardSimulator(IInputSimulator inputSimulator)
        {
            InputSimulator = inputSimulator ?? throw new ArgumentNullException(nameof(inputSimulator));
        }

        public IInputSimulator InputSimulator { get; }

        public IKeyboardSimulator KeyDown(VirtualKeyCode keyCode)
        {
            Send(Key(keyCode, false));
            return this;
        }

        public IKeyboardSimulator KeyUp(VirtualKeyCode keyCode)
        {
            Send(Key(keyCode, true));
            return this;
        }

        public IKeyboardSimulator KeyPress(VirtualKeyCode keyCode)
        {
            Send(Key(keyCode, false), Key(keyCode, true));
            return this;
        }

        /// <summary>Holds the modifier down around one press of the key.</summary>
        public IKeyboardSimulator ModifiedKeyStroke(VirtualKeyCode modifierKeyCode, VirtualKeyCode keyCode)
        {
            Send(Key(modifierKeyCode, false), Key(keyCode, false), Key(keyCode, true), Key(modifierKeyCode, true));
            return this;
        }

        private static Input Key(VirtualKeyCode keyCode, bool up) => new Input
        {
            Type = InputKeyboard,
            Keyboard = new KeyboardInput { VirtualKey = (ushort)keyCode, Flags = up ? KeyEventKeyUp : 0 }
        };

        private static void Send(params Input[] inputs)
        {
            if (SendInput((uint)inputs.Length, inputs, Marshal.SizeOf(typeof(Input))) != inputs.Length)
                throw new Win32Exception(Marshal.GetLastWin32Error());
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern uint SendInput(uint count, Input[] inputs, int size);

        [StructLayout(LayoutKind.Sequential)]
        private struct Input
        {
            public uint Type;
            public KeyboardInput Keyboard;
        }

        /// <summary>Windows' KEYBDINPUT, padded to the size of the largest member of INPUT's union (MOUSEINPUT).</summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct KeyboardInput
        {
            public ushort VirtualKey;
            public ushort ScanCode;
            public uint Flags;
            public uint Time;
            public IntPtr ExtraInfo;
            public uint Padding1;
            public uint Padding2;
        }
    }
}
