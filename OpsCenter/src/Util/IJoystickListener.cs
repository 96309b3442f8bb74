namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// A view that takes the joystick for itself while it is shown (see <see cref="IJoystickManager"/>);
    /// while one is set, the joystick does not steer the selected cell.
    /// </summary>
    public interface IJoystickListener
    {
    }
}
