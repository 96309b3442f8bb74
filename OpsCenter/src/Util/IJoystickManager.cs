
namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// Handles the interaction and binding of physcial input device communication
    /// to the system interface.
    /// </summary>
    public interface IJoystickManager
    {
        /// <summary>
        /// The curremtly active joystick listener, if any
        /// </summary>
        IJoystickListener JoystickListener { get; }

        /// <summary>
        /// Sets the callback delegate to receive joystick input
        /// </summary>
        /// <param name="joystickListener"></param>
        void SetJoystickListener(IJoystickListener joystickListener);

        /// <summary>
        /// Unsets the joystick listener if the joystick listener param is still set.
        /// </summary>
        /// <param name="joystickListener">The joystick listener to unset.</param>
        void UnsetJoystickListener(IJoystickListener joystickListener);
    }
}
