/*
 * Controls a jpeg-pull streaming session: play it, enter a gap, stop it and supply the URI that
 * frames are pulled from.
 */
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.UI.Tucson.Core.JpegPull
{
    /// <summary>
    /// Instances will handle messages for jpeg-pull streaming.
    /// </summary>
    public interface IJpegPullController : IDisposable
    {
        Task StopSession();

        Task EnterGap();

        Task Play(PlayParameter param);

        Task<string> FramePullUri();

        /// <summary>
        /// Receives an HTTP error raised while pulling a frame.
        /// </summary>
        Task OnErrorDuringFramePull(HttpErrorMessage jpegMessage);
    }
}
