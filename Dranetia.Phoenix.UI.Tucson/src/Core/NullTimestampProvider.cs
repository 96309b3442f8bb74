/*
 * An ITimestampProvider that discards pushed timestamps and never calls a subscriber's update
 * action. Both Subscribe overloads return Rx's Disposable.Empty, so disposing the subscription has
 * no effect.
 */
using System;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;

// ReSharper disable once CheckNamespace
namespace Dranetia.Phoenix.UI.Tucson.Core
{
    public class NullTimestampProvider : ITimestampProvider
    {
        public void Dispose()
        {
            // Do nothing
        }

        public void Push(StreamTime timestamp)
        {
            // Do nothing
        }

        public IDisposable Subscribe(long streamId, Action<StreamTime> updateAction)
        {
            return System.Reactive.Disposables.Disposable.Empty;
        }

        public IDisposable Subscribe(long streamId, TimeSpan sampleInterval, Action<StreamTime> updateAction)
        {
            return System.Reactive.Disposables.Disposable.Empty;
        }
    }
}
