
namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    /// This class manages ownership of the joystick axis when multiple views could be interested.
    /// </summary>
    public class JoystickManager : IJoystickManager
    {
        /// <summary>
        /// Guards JoystickListener so a set and an unset from different threads cannot interleave.
        /// </summary>
        private object _joystickListenerLock = new object();

        #region IJoystickManager Implementation

        /// <summary>
        /// The IJoystickListener that wishes to own the flights and panels joystick 
        /// </summary>
        public IJoystickListener JoystickListener { get; private set; }

        /// <summary>
        /// Sets the JoystickListener
        /// </summary>
        /// <param name="joystickListener">The JoystickListener to own the flights and panels joystick</param>
        public void SetJoystickListener(IJoystickListener joystickListener)
        {
            // Setting always replaces the current owner; the previous listener is not told it lost
            // ownership.
            lock (_joystickListenerLock)
            {
                JoystickListener = joystickListener;
            }
        }

        /// <summary>
        /// Unsets the JoystickListener to release ownership of the joystick
        /// </summary>
        /// <param name="joystickListener">The JoystickListener to release the flights and panels joystick</param>
        public void UnsetJoystickListener(IJoystickListener joystickListener)
        {
            lock (_joystickListenerLock)
            {
                // Only the current owner can release; an unset from a listener that was already
                // replaced leaves the new owner in place.
                if (JoystickListener == joystickListener)
                {
                    JoystickListener = null;
                }
            }
        }

        #endregion
    }
}
