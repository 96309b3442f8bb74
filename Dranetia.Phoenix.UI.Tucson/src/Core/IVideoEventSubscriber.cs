using System;
using System.Threading.Tasks;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Something that subscribes to a decoder's tombstone interface events
    /// </summary>
    public interface IVideoEventSubscriber : elnoVex.TombstoneEventInterface, IDisposable
    {
        /// <summary>
        /// The decoder that this instance is wrapping -- this subscriber's events will correspond to events
        /// emitted by this decoder through this interface
        /// </summary>
        DecoderBase Decoder { get; }

        /// <summary>
        /// Audio and export handlers are attached after creation and may stay unset.
        /// </summary>
        IAudioEventHandler AudioEventHandler { get; set; }

        IExportTo ExportDecoder { get; set; }

        /// <summary>
        /// When IVideoView.Add is called and there is no callback from the underlying library to
        /// the OnVideo callback (which would have served as confirmation that video was available
        /// from the decoder),it is necessary to trigger the video status timeout logic.
        /// OnVideoAddError will do so.
        /// </summary>
        /// <param name="info">Information about what caused the timeout</param>
        /// <param name="status">More details about the status of the VxD</param>
        Task OnVideoAddError(VideoInfo info, Status status);
    }
}
