using System;
using System.Net;
using System.Windows;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// What the decoder reports about one video stream: size, frame rate, source and transport.
    /// </summary>
    public class VideoDetail : StreamDetail
    {
        private const float DEFAULT_FRAME_RATE = 30;

        public static VideoDetail Default => new VideoDetail();

        public VideoDetail() : base(DEFAULT_FRAME_RATE)
        {
            Resolution = Size.Empty;
        }

        public VideoDetail(Size videoSize, float frameRate, long lastFrameTime, Uri url, global::Dranetia.Phoenix.DataTypes.Streaming.Transport transport,
            IPAddress multicastGroup, int clientPortMin, int clientPortMax, VideoEncoding encoding, string encodingProfile)
            : base(frameRate, lastFrameTime)
        {
            Resolution = videoSize;
            Url = url;
            Transport = transport;
            MulticastGroup = multicastGroup;
            ClientPortMin = clientPortMin;
            ClientPortMax = clientPortMax;
            Encoding = encoding;
            EncodingProfile = encodingProfile;
        }

        public Size Resolution { get; internal set; }

        public Uri Url { get; internal set; }

        public global::Dranetia.Phoenix.DataTypes.Streaming.Transport Transport { get; internal set; }

        public IPAddress MulticastGroup { get; internal set; }

        public int ClientPortMin { get; internal set; }

        public int ClientPortMax { get; internal set; }

        public VideoEncoding Encoding { get; internal set; }

        public string EncodingProfile { get; internal set; }
    }
}
