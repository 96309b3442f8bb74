using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    /// <summary>
    /// ZMQ error message.
    /// </summary>
    /// <remarks>
    /// Back end ZMQ receiver will send this message when VMS cannot handle the request for streaming video.
    /// </remarks>
    public class VideoStreamErrorMessage : StreamMessage
    {
        public StreamErrorType StreamError { get; private set; }

        public VideoInfo VideoInfo { get; private set; }

        /// <summary>
        /// The id comes from videoInfo.VideoId, so a null videoInfo throws before any property is
        /// set.
        /// </summary>
        public VideoStreamErrorMessage(VideoInfo videoInfo, StreamErrorType streamError)
            : base(videoInfo.VideoId)
        {
            StreamError = streamError;
            VideoInfo = videoInfo;
        }
    }
}
