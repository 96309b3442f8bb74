namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>
    /// The codec of a stream.
    /// </summary>
    public enum VideoEncoding
    {
        Unknown,
        None,
        H264,
        H265,
        MJpeg,
        MPEG2,
        MPEG4
    }
}
