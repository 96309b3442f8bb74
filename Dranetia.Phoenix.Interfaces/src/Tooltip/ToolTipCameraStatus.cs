namespace Dranetia.Phoenix.Interfaces.Tooltip
{
    /// <summary>
    /// The state icon of a line in a camera's tooltip (Offline and AVAILABLE are other names of the offline and online states).
    /// </summary>
    public enum ToolTipCameraStatus
    {
        OfflineStatus,
        OnlineStatus,
        Connecting,
        Indicator1Flash,
        Indicator2Flash,
        IndicatorSolidOn,
        Offline = OfflineStatus,
        AVAILABLE = OnlineStatus
    }
}
