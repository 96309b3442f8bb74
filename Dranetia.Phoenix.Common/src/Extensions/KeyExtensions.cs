using System.Windows.Input;

namespace Dranetia.Phoenix.Common.Extensions
{
    /// <summary>Which modifier keys are held down now.</summary>
    public static class KeyExtensions
    {
        public static bool IsControlKeyDown() => (Keyboard.Modifiers & ModifierKeys.Control) != 0;

        public static bool IsShiftKeyDown() => (Keyboard.Modifiers & ModifierKeys.Shift) != 0;

        public static bool IsAltKeyDown() => (Keyboard.Modifiers & ModifierKeys.Alt) != 0;
    }
}
