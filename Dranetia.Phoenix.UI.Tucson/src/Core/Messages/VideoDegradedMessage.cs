/*
 * Reports a change in a video's quality, taking its stream id from the VideoInfo's video id.
 */
namespace Dranetia.Phoenix.UI.Tucson.Core.Messages
{
    public class VideoDegradedMessage : StreamMessageBase
    {
        public VideoDegradedMessage(VideoInfo videoInfo, VideoQuality videoQuality) :
            base(videoInfo.VideoId)
        {
            VideoInfo = videoInfo;
            CurrentVideoQuality = videoQuality;
        }

        public VideoInfo VideoInfo { get; private set; }

        public VideoQuality CurrentVideoQuality { get; private set; }

        /// <summary>
        /// The aliases share values with the originals, so Undecodable equals Terminated and
        /// Recovered equals Restored in comparisons and switches.
        /// </summary>
        public enum VideoQuality
        {
            Primary,
            Secondary,
            IFrameOnly,
            FullFrame,
            Terminated,
            Restored,
            Unknown,

            // The names the client's cells use.
            Undecodable = Terminated,
            Recovered = Restored
        }
    }
}
