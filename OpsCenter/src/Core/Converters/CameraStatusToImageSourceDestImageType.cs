namespace Dranetia.Phoenix.UI.Core.Converters
{
    /// <summary>
    /// Which icon set the camera status converter picks.
    /// </summary>
    public enum CameraStatusToImageSourceDestImageType
    {
        Normal,
        LightIcon
    }
}
