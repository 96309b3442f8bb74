namespace elnoVex
{
    using System.Collections.Generic;
    using System.Net;

    using Errors;
    using utils;

    /// <summary>
    /// What a unit reports on its own: connection changes, events, errors and stream notices. A listener registers with
    /// <see cref="TombstoneInterface.RegisterEventListener"/>; the calls come on the broadcaster's thread, in order.
    /// </summary>
    public interface TombstoneEventInterface
    {
        void OnConnected(IPAddress ip, int port);

        void OnDisconnected();

        void OnLocked(IPAddress ip, int port);

        void OnUnlocked(IPAddress ip, int port);

        void OnEvent(string msg, Event eventType, uint handle);

        void OnError(string errmsg, Error errorType, uint handle);

        void OnVideoEvent(string message, VideoEvent eventType, uint handle);

        void OnVideoCellEvent(string msg, uint handle, VideoCellChange vcc);

        void OnTimestamp(uint handle, long timeInMs);

        void OnBuffering(uint handle, long timeInMs, int percentFull, bool selfBlocked);

        void OnLineCountersChanged(uint handle, IList<string> changedCounterIds);

        void OnVxdError(string message, VxdError data, uint handle);

        void OnVxdRtspError(uint handle, RtspError error);

        void OnVxdHttpError(uint handle, HttpError error);

        void OnVxdStreamError(uint handle, StreamError error);

        void OnVxdFileIOError(uint handle, FileIOError error);

        void OnVideoElementData(uint streamHandle, uint elementId, byte[] data);

        void OnAudioEvent(string msg, AudioEvent id, uint handle);
    }

    /// <summary>What the library tells its owner about the units it handed out.</summary>
    public interface TucsonEventInterface
    {
        void OnDiscovered(TombstoneInterface tombstoneInterface);

        void OnConnectionLost(TombstoneInterface tombstoneInterface);

        void OnError(string errmsg);
    }
}
