using System;
using System.Collections.Concurrent;
using System.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;
using Xunit;

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    public class TimestampProviderTests
    {
        [Fact]
        public void A_subscriber_gets_the_timestamps_of_its_own_stream_only_until_it_unsubscribes()
        {
            using (var hub = new TimestampProvider())
            {
                var received = new BlockingCollection<StreamTime>();
                var subscription = hub.Subscribe(7, received.Add);

                // The subscription starts on the hub's thread, so pushing goes on until it is there.
                StreamTime time = null;
                for (var tries = 0; tries < 100 && time == null; tries++)
                {
                    hub.Push(new StreamTime(8, 1000));
                    hub.Push(new StreamTime(7, 2000));
                    received.TryTake(out time, TimeSpan.FromMilliseconds(50));
                }
                Assert.NotNull(time);
                Assert.Equal(7, time.ID);
                Assert.Equal(2000, time.Time.ToUnixTimeMilliseconds());

                subscription.Dispose();
                Thread.Sleep(100);
                while (received.TryTake(out _)) { }
                hub.Push(new StreamTime(7, 3000));
                Assert.False(received.TryTake(out _, TimeSpan.FromMilliseconds(300)));
            }
        }

        [Fact]
        public void A_sampled_subscriber_gets_the_latest_timestamp_of_each_interval()
        {
            using (var hub = new TimestampProvider())
            {
                var received = new BlockingCollection<StreamTime>();
                using (hub.Subscribe(1, TimeSpan.FromMilliseconds(200), received.Add))
                {
                    for (var ms = 1; ms <= 50; ms++)
                    {
                        hub.Push(new StreamTime(1, ms));
                    }
                    Assert.True(received.TryTake(out var time, TimeSpan.FromSeconds(5)));
                    Assert.Equal(50, time.Time.ToUnixTimeMilliseconds());
                    Assert.False(received.TryTake(out _, TimeSpan.FromMilliseconds(500)));
                }
            }
        }
    }
}
