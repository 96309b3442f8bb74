namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Whether a device accepted the credentials it was given.</summary>
    public enum AuthenticationStatus
    {
        Unset,
        None,
        UNKNOWN,
        AUTHORIZED,
        UNAUTHORIZED,
        Incomplete,
        ProvisioningFailed
    }
}
