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
    }
}
