namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>
    /// How a video is turned for display, in degrees clockwise. The other names are the ones older callers use for the same angles.
    /// </summary>
    public enum VideoRotation
    {
        None = 0,
        Rotate90 = 90,
        Rotate180 = 180,
        Rotate270 = 270,
        NoRotation = None,
        RotateNone = None,
        Rotation0 = None,
        Rotation_0 = None,
        Angle0 = None,
        Rotation90 = Rotate90,
        Rotation_90 = Rotate90,
        Angle90 = Rotate90,
        Rotation180 = Rotate180,
        Angle180 = Rotate180,
        Rotation270 = Rotate270,
        Rotation_270 = Rotate270,
        Angle270 = Rotate270
    }
}
