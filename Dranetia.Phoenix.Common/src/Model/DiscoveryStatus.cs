using System;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>How far the discovery of a device got; flags, so that a filter can hold several.</summary>
    [Flags]
    public enum DiscoveryStatus
    {
        Unset = 0,
        None = 0,
        INITIALIZED = 1,
        FOUND = 2,
        WITH_ERRORS = 4,
        ALL = INITIALIZED | FOUND | WITH_ERRORS
    }
}
