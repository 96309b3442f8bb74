namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The connection state of a configured system.</summary>
    public enum SystemConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        CredentialsFailed,
        Error,
        Unknown
    }
}
