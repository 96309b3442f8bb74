namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Whether a device is commissioned on its system.</summary>
    public enum CommissionStatus
    {
        Unset,
        None,
        UNKNOWN,
        COMMISSIONED,
        DECOMMISSIONED,
        Incomplete,
        CommissioningFailed
    }
}
