namespace elnoVex
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;

    using Common;
    using Errors;
    using utils;

    /// <summary>
    /// Hands a unit's events to its listener on one thread of its own, in the order they were queued, so the socket's
    /// receive path never waits for a listener. A listener that throws is logged and the next event still goes out.
    /// </summary>
    public class TombstoneEventBroadcaster : IDisposable
    {
        private readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        private readonly LoggerUtil _logger;
        private readonly Thread _thread;

        public TombstoneEventBroadcaster(LoggerUtil logger)
        {
            this._logger = logger;
            this._thread = new Thread(this.Run) { IsBackground = true, Name = "elnoVex events" };
            this._thread.Start();
        }

        public void QueueConnected(TombstoneEventInterface l, IPEndPoint ep) => this.Queue(l, () => l.OnConnected(ep.Address, ep.Port));

        public void QueueDisconnected(TombstoneEventInterface l) => this.Queue(l, l.OnDisconnected);

        public void QueueLocked(TombstoneEventInterface l, IPEndPoint ep) => this.Queue(l, () => l.OnLocked(ep.Address, ep.Port));

        public void QueueUnlocked(TombstoneEventInterface l, IPEndPoint ep) => this.Queue(l, () => l.OnUnlocked(ep.Address, ep.Port));

        public void QueueError(TombstoneEventInterface l, string msg, Error err, uint handle) => this.Queue(l, () => l.OnError(msg, err, handle));

        public void QueueEvent(TombstoneEventInterface l, string msg, Event evt, uint handle) => this.Queue(l, () => l.OnEvent(msg, evt, handle));

        public void QueueVideoEvent(TombstoneEventInterface l, string msg, VideoEvent evt, uint handle) =>
            this.Queue(l, () => l.OnVideoEvent(msg, evt, handle));

        public void QueueVideoCellEvent(TombstoneEventInterface l, string msg, uint handle, VideoCellChange vcc) =>
            this.Queue(l, () => l.OnVideoCellEvent(msg, handle, vcc));

        public void QueueTimestampEvent(TombstoneEventInterface l, uint handle, long timeInMs) => this.Queue(l, () => l.OnTimestamp(handle, timeInMs));

        public void QueueBufferingEvent(TombstoneEventInterface l, uint handle, long timeInMs, int percentFull, bool selfBlocked) =>
            this.Queue(l, () => l.OnBuffering(handle, timeInMs, percentFull, selfBlocked));

        public void QueueLineCounterEvent(TombstoneEventInterface l, uint handle, IList<string> ids) =>
            this.Queue(l, () => l.OnLineCountersChanged(handle, ids));

        public void QueueVxdError(TombstoneEventInterface l, string msg, VxdError err, uint handle) => this.Queue(l, () => l.OnVxdError(msg, err, handle));

        public void QueueVxdRtspError(TombstoneEventInterface l, uint handle, RtspError err) => this.Queue(l, () => l.OnVxdRtspError(handle, err));

        public void QueueVxdHttpError(TombstoneEventInterface l, uint handle, HttpError err) => this.Queue(l, () => l.OnVxdHttpError(handle, err));

        public void QueueVxdStreamError(TombstoneEventInterface l, uint handle, StreamError err) => this.Queue(l, () => l.OnVxdStreamError(handle, err));

        public void QueueVxdFileIOError(TombstoneEventInterface l, uint handle, FileIOError err) => this.Queue(l, () => l.OnVxdFileIOError(handle, err));

        public void QueueAudioEvent(TombstoneEventInterface l, string msg, AudioEvent evt, uint handle) => this.Queue(l, () => l.OnAudioEvent(msg, evt, handle));

        public void QueueVideoElementData(TombstoneEventInterface l, uint msgId, uint handle, uint elementId, uint length, Google.ProtocolBuffers.ByteString data)
        {
            byte[] bytes = data.ToByteArray();
            if (length < bytes.Length)
            {
                Array.Resize(ref bytes, (int)length);
            }

            this.Queue(l, () => l.OnVideoElementData(handle, elementId, bytes));
        }

        public void Dispose() => this._queue.CompleteAdding();

        /// <summary>Events for no listener are dropped.</summary>
        private void Queue(TombstoneEventInterface listener, Action call)
        {
            if (listener != null && !this._queue.IsAddingCompleted)
            {
                this._queue.Add(call);
            }
        }

        private void Run()
        {
            foreach (Action call in this._queue.GetConsumingEnumerable())
            {
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    this._logger?.AddErrorLogEntry($"Event listener failed: {e}");
                }
            }
        }
    }
}
