using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Util.Keyboard
{
    /// <summary>
    /// Which modifier keys are held down now.
    /// </summary>
    public static class KeysDown
    {
        public static bool IsShiftKeyHeldDown() =>
            System.Windows.Input.Keyboard.IsKeyDown(Key.LeftShift) || System.Windows.Input.Keyboard.IsKeyDown(Key.RightShift);
    }
}
