namespace Dranetia.Phoenix.UI.Tucson.Core.Immersive
{
    /// <summary>
    /// None is treated the same as Top when only the Top sub cell shows immersive video.
    /// </summary>
    public enum SubCell
    {
        None,
        Top,
        Bottom
    }
}
