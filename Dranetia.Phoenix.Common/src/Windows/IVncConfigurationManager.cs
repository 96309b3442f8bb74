namespace Dranetia.Phoenix.Common.Windows
{
    /// <summary>The configuration of the local VNC server (TightVNC) that remote maintenance uses.</summary>
    public interface IVncConfigurationManager
    {
        bool CheckIsVncServiceRunning();

        bool IsViewerPasswordSet();

        /// <summary>Stores the password viewers must give and returns it in its stored, encrypted form.</summary>
        byte[] SetClientPassword(string password);

        /// <summary>The stored, encrypted viewer password; empty when none is set.</summary>
        byte[] GetClientPassword();

        string DecryptPassword(byte[] encryptedPassword);

        /// <summary>
        /// Makes the server's extra ports setting equal the expected one, restarting the server when it changes.
        /// True when the setting is in place afterwards.
        /// </summary>
        bool ReconcileExtraPortsConfiguration(string expectedExtraPortConfiguration);

        bool UseMirrorDriver { get; set; }
    }
}
