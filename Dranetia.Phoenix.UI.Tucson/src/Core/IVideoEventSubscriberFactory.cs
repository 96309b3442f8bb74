using System;
using elnoVex.utils;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Keeps one subscriber per decoder; Get returns the subscriber that already exists for a
    /// decoder.
    /// </summary>
    public interface IVideoEventSubscriberFactory : IDisposable
    {
        /// <summary>
        /// Creates a new instrumented subscriber for this decoder
        /// </summary>
        /// <param name="decoder">the legacy decoder</param>
        /// <returns></returns>
        IVideoEventSubscriber Create(DecoderBase decoder);

        /// <summary>
        /// Creates a new instrumented subscriber for this decoder associated with its paired audio decoder
        /// </summary>
        /// <param name="decoder">the legacy decoder</param>
        /// <param name="audioDecoder">a paired audio decoder object for the provided decoder</param>
        /// <returns></returns>
        IVideoEventSubscriber Create(DecoderBase decoder, AudioDecoder audioDecoder);

        /// <summary>
        /// disposes of the subscriber for that particular decoder
        /// </summary>
        /// <param name="decoder">the decoder for which we've previously establised a subscriber</param>
        void Remove(DecoderBase decoder);

        /// <summary>
        /// Returns the subscriber registered for this decoder.
        /// </summary>
        IVideoEventSubscriber Get(DecoderBase decoder);
    }
}
