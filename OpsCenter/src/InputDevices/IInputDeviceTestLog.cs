namespace Dranetia.Phoenix.UI.InputDevices
{
    /// <summary>
    /// The interface we try to mock an IInputDevice with
    /// </summary>
    public interface IInputDeviceTestLog
    {

        /// <summary>
        /// Adds the event.
        /// </summary>
        /// <param name="message">Name of the event.</param>
        void AddCall(string message);

        /// <summary>
        /// The suffix gives the number of format arguments.
        /// </summary>
        void AddCallFormat1(string message, object arg0);
        void AddCallFormat2(string message, object arg0, object arg1);
    }
}
