namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>
    /// The configuration of the workstation's VNC server (TightVNC), through which the system shows this
    /// workstation's monitors: its service, the password viewers connect with, its extra ports and the mirror driver.
    /// Passwords travel in the server's own encrypted form.
    /// </summary>
    public interface IVncConfigurationManager
    {
        bool CheckIsVncServiceRunning();

        bool IsViewerPasswordSet();

        /// <summary>
        /// Stores the password (at most 8 characters are used) and returns it in its encrypted form.
        /// </summary>
        byte[] SetClientPassword(string password);

        /// <summary>
        /// The stored password in its encrypted form, or null when none is set.
        /// </summary>
        byte[] GetClientPassword();

        string DecryptPassword(byte[] encryptedPassword);

        /// <summary>
        /// Makes the server's extra-ports setting equal to the expected one, restarting the server when it changed;
        /// false when it could not be set.
        /// </summary>
        bool ReconcileExtraPortsConfiguration(string expectedExtraPortsConfiguration);

        bool UseMirrorDriver { get; set; }
    }
}
