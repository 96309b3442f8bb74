using System;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Whether a device accepted the credentials it was given; flags, so that a filter can hold several.</summary>
    [Flags]
    public enum AuthenticationStatus
    {
        Unset = 0,
        None = 0,
        UNKNOWN = 1,
        AUTHORIZED = 2,
        UNAUTHORIZED = 4,
        ProvisioningFailed = 8,
        Incomplete = UNAUTHORIZED,
        Authorized = AUTHORIZED,
        Unauthorized = UNAUTHORIZED
    }
}
