namespace Dranetia.Phoenix.Common.Constants
{
    /// <summary>Where the mission-control window (Prime) sits against a tab window.</summary>
    public enum PrimeDockPosition
    {
        None,
        NONE = None,
        NotDocked,
        Left,
        LEFT = Left,
        Right,
        RIGHT = Right,
        Main,
        Closed,
        Closeable,
        PRIMEDOCK_FLOATING = NotDocked
    }
}
