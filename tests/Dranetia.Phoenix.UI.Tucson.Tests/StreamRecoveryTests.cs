using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Models;
using Xunit;

namespace Dranetia.Phoenix.UI.Tucson.Tests
{
    public class StreamRecoveryTests
    {
        [Fact]
        public void A_failed_stream_is_recovered_after_a_delay_that_doubles_up_to_the_cap()
        {
            var scheduler = new HistoricalScheduler();
            var stream = new AudioModel("rtsp://camera/stream", ProtocolType.RTSP);
            var attempts = 0;
            var recovery = new StreamRecovery(stream, scheduler, () => attempts++);

            Assert.True(recovery.AttemptRecovery());
            Assert.Equal(StreamRecoveryState.Recovering, stream.RecoveryData.StreamRecoveryState);
            scheduler.AdvanceBy(TimeSpan.FromMilliseconds(499));
            Assert.Equal(0, attempts);
            scheduler.AdvanceBy(TimeSpan.FromMilliseconds(1));
            Assert.Equal(1, attempts);

            for (var i = 0; i < 20; i++)
            {
                stream.RecoveryData.TryIncreaseRecoveryTime();
            }
            Assert.Equal(128000, stream.RecoveryData.RecoveryTime);
            Assert.False(stream.RecoveryData.TryIncreaseRecoveryTime());

            stream.RecoveryData.ResetRecovery();
            Assert.Equal(250, stream.RecoveryData.RecoveryTime);
            Assert.Equal(StreamRecoveryState.None, stream.RecoveryData.StreamRecoveryState);
        }

        [Fact]
        public void An_unrecoverable_stream_or_one_that_left_recovery_is_not_recovered()
        {
            var scheduler = new HistoricalScheduler();
            var stream = new AudioModel("rtsp://camera/stream", ProtocolType.RTSP);
            var attempts = 0;
            var recovery = new StreamRecovery(stream, scheduler, () => attempts++);

            Assert.True(recovery.AttemptRecovery());
            stream.RecoveryData.StreamRecoveryState = StreamRecoveryState.None;
            scheduler.AdvanceBy(TimeSpan.FromSeconds(1));
            Assert.Equal(0, attempts);

            stream.RecoveryData.StreamRecoveryState = StreamRecoveryState.Unrecoverable;
            Assert.False(recovery.AttemptRecovery());
            scheduler.AdvanceBy(TimeSpan.FromMinutes(5));
            Assert.Equal(0, attempts);
        }
    }
}
