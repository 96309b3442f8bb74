namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>
    /// How a video fills its cell.
    /// </summary>
    public enum VideoAspectRatioMode
    {
        Native,
        Stretch,
        FitWindow,
        FitToArea,
        AutoZoom
    }
}
