using System;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// Publishes stream timestamps to subscribers for each stream id; dispose the returned
    /// subscription to stop receiving updates.
    /// </summary>
    public interface ITimestampProvider : IDisposable
    {
        void Push(StreamTime timestamp);
        IDisposable Subscribe(long streamId, Action<StreamTime> updateAction);

        /// <summary>Like Subscribe, with at most one update per sample interval (the latest).</summary>
        IDisposable Subscribe(long streamId, TimeSpan sampleInterval, Action<StreamTime> updateAction);
    }
}
