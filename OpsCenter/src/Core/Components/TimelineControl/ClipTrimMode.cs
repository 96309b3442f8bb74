namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Enums determining the behavior for a TrimmableClipPresenter.
    /// </summary>
    public enum ClipTrimMode
    {
        /// <summary>
        /// The trim state of a clip presenter.
        /// </summary>
        Normal,
        Toggled,
        Mouseover,
        Resize,
        Move
    };
}
