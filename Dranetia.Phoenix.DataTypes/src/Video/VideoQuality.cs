namespace Dranetia.Phoenix.DataTypes.Video
{
    /// <summary>
    /// The stream quality a cell asks for or gets, declared from no video up to full quality, so
    /// that a lower value is a lower quality. The later names are other callers' names for the
    /// same steps (the "performance" steps are the ceilings slow links put on the quality).
    /// </summary>
    public enum VideoQuality
    {
        None,
        NoVideo,
        Terminated,
        VeryBad,
        Bad,
        Stash,
        JpegThumbnail,
        Mjpeg15,
        Mjpeg30,
        JpegStreaming,
        SIF,
        SecondaryStream,
        D1,
        High,
        Full,
        D1Stream = D1,
        SIFStream = SIF,
        MidPerformance = SIF,
        HighPerformance = D1,
        HighestPerformance = High,
        BestQuality = Full
    }

    public static class VideoQualityExtensions
    {
        /// <summary>The lower of the two qualities.</summary>
        public static VideoQuality Lowest(this VideoQuality quality, VideoQuality other)
        {
            return other < quality ? other : quality;
        }
    }
}
