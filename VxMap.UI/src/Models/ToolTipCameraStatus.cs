namespace VxMap.UI.Models
{
    /// <summary>
    /// Camera state shown in a tooltip; LoadingSpinner covers a status still being fetched.
    /// </summary>
    public enum ToolTipCameraStatus
    {
        StatusOff,
        StatusOn,
        LoadingSpinner,
        Unknown,

        // The names the details panel gives the on/off states.
        True = StatusOn,
        False = StatusOff
    }
}
