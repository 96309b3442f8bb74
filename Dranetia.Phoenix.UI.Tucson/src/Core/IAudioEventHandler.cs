/*
 * A disposable receiver for one audio decoder's error and audio-event callbacks, each carrying a
 * message, a code and a handle.
 */
using System;
using elnoVex.utils;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public interface IAudioEventHandler : IDisposable
    {
        AudioDecoder Decoder { get; }

        void OnVxdError(string msg, VxdError error, UInt32 handle);

        void OnAudioEvent(string msg, AudioEvent eventId, UInt32 handle);
    }
}
