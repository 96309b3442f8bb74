using System;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// A decoder event or result for one video: the video, the code and the decoder's message.
    /// </summary>
    public class VideoEventArgs<T> : EventArgs
    {
        public VideoEventArgs(VideoInfo videoInfo, T data, string message)
        {
            VideoInfo = videoInfo;
            Data = data;
            Message = message;
        }

        public VideoInfo VideoInfo { get; }

        public T Data { get; }

        public string Message { get; }
    }
}
