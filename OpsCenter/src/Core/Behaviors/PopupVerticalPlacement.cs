namespace Dranetia.Phoenix.UI.Core.Behaviors
{
    /// <summary>
    /// Enums determining the placement for a popup in this library.
    /// </summary>
    public enum PopupVerticalPlacement
    {
        /// <summary>
        /// Vertical placement of a popup relative to its target.
        /// </summary>
        Top,
        Center,
        Bottom
    };
}
