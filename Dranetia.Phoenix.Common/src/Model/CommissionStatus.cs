using System;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Whether a device is commissioned on its system; flags, so that a filter can hold several.</summary>
    [Flags]
    public enum CommissionStatus
    {
        Unset = 0,
        None = 0,
        UNKNOWN = 1,
        COMMISSIONED = 2,
        DECOMMISSIONED = 4,
        CommissioningFailed = 8,
        Incomplete = DECOMMISSIONED,
        Commissioned = COMMISSIONED,
        Uncommissioned = DECOMMISSIONED
    }
}
