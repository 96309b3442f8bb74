namespace Dranetia.Phoenix.UI.Core.Behaviors
{
    /// <summary>
    /// Enums determining the placement for a popup containing a chart in this library.
    /// </summary>
    public enum PopupHorizontalPlacement
    {
        /// <summary>
        /// The Aligned values line the popup edge up with the target edge.
        /// </summary>
        Left,
        Center,
        Right,
        RightAligned,
        LeftAligned
    };
}
