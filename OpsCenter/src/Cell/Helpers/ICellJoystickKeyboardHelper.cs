namespace Dranetia.Phoenix.UI.Cell.Helpers
{
    /// <summary>
    /// Holds the logic relating to the Cell's active on keyboard input.
    /// </summary>
    public interface ICellJoystickKeyboardHelper
    {
        /// <summary>
        /// Tells the cell whether it should receive joystick or keyboard input.
        /// </summary>
        void SetWantsJoystickOrKeyboardInput(bool wantsJoystickOrKeyboardInput);
    }
}
