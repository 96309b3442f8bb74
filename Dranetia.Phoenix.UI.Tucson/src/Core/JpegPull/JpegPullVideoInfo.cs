/*
 * Builds a VideoInfo for a JPEG pull stream from only the play parameter, the URI and the message
 * receiver. Every other base constructor argument is fixed to a constant, including Region.Empty,
 * VideoConfiguration.Default and a new NullVideoCellChangeReceiver, so each instance differs only
 * in those three inputs.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using Dranetia.Phoenix.UI.Tucson.Transport;
using DataTypeExtensions = Dranetia.Phoenix.DataTypes.Extensions;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    public class JpegPullVideoInfo : VideoInfo
    {
        public JpegPullVideoInfo(PlayParameter playParam, string uri, IReceiveStreamMessages messageReceiver)
            : base(
                0,
                0,
                playParam,
                uri,
                null,
                null,
                Region.Empty,
                0,
                false,
                VideoConfiguration.Default,
                messageReceiver,
                new NullVideoCellChangeReceiver(),
                null,
                0,
                true,
                false,
                100,
                false,
                false,
                false,
                false,
                false,
                1500)
        {
        }
    }
}
