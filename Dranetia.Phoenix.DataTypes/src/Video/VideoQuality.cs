namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>
    /// The stream quality a cell asks for or gets (D1Stream and SIFStream are other names of D1 and SIF).
    /// </summary>
    public enum VideoQuality
    {
        None,
        Full,
        High,
        D1,
        SIF,
        SecondaryStream,
        Mjpeg30,
        Mjpeg15,
        JpegStreaming,
        JpegThumbnail,
        NoVideo,
        Stash,
        BestQuality,
        HighPerformance,
        MidPerformance,
        HighestPerformance,
        Bad,
        VeryBad,
        Terminated,
        D1Stream = D1,
        SIFStream = SIF
    }
}
