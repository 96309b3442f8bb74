using System;
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    /// <summary>
    /// The state of the keyboard's modifier keys and Num Lock, read from Windows for the whole session, so that it
    /// can be asked from any thread (input devices ask from their own). Where there is no Windows keyboard, no key
    /// is held and Num Lock is off.
    /// </summary>
    public static class KeysDown
    {
        private const int VK_SHIFT = 0x10;
        private const int VK_CONTROL = 0x11;
        private const int VK_MENU = 0x12;
        private const int VK_NUMLOCK = 0x90;

        [DllImport("user32.dll")]
        private static extern short GetAsyncKeyState(int virtualKey);

        [DllImport("user32.dll")]
        private static extern short GetKeyState(int virtualKey);

        public static bool IsShiftKeyHeldDown() => IsHeldDown(VK_SHIFT);

        public static bool IsCtrlKeyHeldDown() => IsHeldDown(VK_CONTROL);

        public static bool IsAltKeyHeldDown() => IsHeldDown(VK_MENU);

        /// <summary>True when Num Lock is toggled on.</summary>
        public static bool NumlockActive()
        {
            try
            {
                return (GetKeyState(VK_NUMLOCK) & 1) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }

        /// <summary>The digit keys of the numeric keypad.</summary>
        public static bool IsNumericKeyPadKey(Key key)
        {
            return key >= Key.NumPad0 && key <= Key.NumPad9;
        }

        private static bool IsHeldDown(int virtualKey)
        {
            try
            {
                return (GetAsyncKeyState(virtualKey) & 0x8000) != 0;
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                return false;
            }
        }
    }
}
