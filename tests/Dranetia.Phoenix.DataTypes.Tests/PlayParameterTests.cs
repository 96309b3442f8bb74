using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using NodaTime;
using Xunit;

namespace Dranetia.Phoenix.DataTypes.Tests
{
    public class PlayParameterTests
    {
        private class FakeClock : IClock
        {
            private readonly Instant _now;
            public FakeClock(Instant now) { _now = now; }
            public Instant GetCurrentInstant() { return _now; }
        }

        private static readonly Instant Start = Instant.FromUtc(2026, 1, 1, 10, 0);

        [Fact]
        public void Playback_time_moves_from_the_anchor_at_the_speed()
        {
            var clock = new FakeClock(Start + Duration.FromSeconds(10));

            Assert.Equal(Start + Duration.FromSeconds(20), new PlayParameter(2, Start, Start).GetCurrentPlaybackTime(clock));
            Assert.Equal(Start - Duration.FromSeconds(10), new PlayParameter(-1, Start, Start).GetCurrentPlaybackTime(clock));
            Assert.Equal(Start, new PlayParameter(0, Start, Start).GetCurrentPlaybackTime(clock));
        }

        [Fact]
        public void Only_a_step_from_pause_to_pause_needs_no_play_transition()
        {
            var paused = new PlayParameter(0, Start, Start, DecoderOperation.Pause);
            var step = new PlayParameter(0, Start + Duration.FromSeconds(1), Start, DecoderOperation.StepForward);
            var playing = new PlayParameter(1, Start, Start);

            Assert.False(step.IsPlayTransitionNeeded(paused));
            Assert.True(playing.IsPlayTransitionNeeded(paused));
            Assert.True(paused.IsPlayTransitionNeeded(playing));
            Assert.True(new PlayParameter(4, Start, Start).IsPlayTransitionNeeded(playing));
            Assert.True(step.IsPlayTransitionNeeded(null));
        }

        [Fact]
        public void Live_stays_live_through_update_and_recorded_near_now_is_close_to_live()
        {
            var live = PlayParameter.CreateLivePlayParameter(System.TimeSpan.FromSeconds(1));
            var copy = new PlayParameter();
            copy.Update(live);
            var clock = new FakeClock(Start + Duration.FromSeconds(5));

            Assert.True(copy.IsLive());
            Assert.False(new PlayParameter(1, Start, Start).IsLive());
            Assert.True(new PlayParameter(1, Start, Start).IsCloseToLive(clock));
            Assert.False(new PlayParameter(1, Start - Duration.FromMinutes(5), Start).IsCloseToLive(clock));
            Assert.False(new PlayParameter(0, Start, Start).IsCloseToLive(clock));
        }
    }
}
