using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests;
using Xunit;

namespace OpsCenter.Tests
{
    // The playback manager hands every command to one sequencer: one runs at a time, and a new one supersedes
    // those still waiting.
    public class PlaybackRequestSequencerTests
    {
        [Fact]
        public void Requests_run_one_at_a_time_and_a_newer_request_cancels_the_older_ones()
        {
            var runs = new ConcurrentQueue<string>();
            var gate = new TaskCompletionSource<bool>();
            var first = new GatedRequest("first", runs, gate.Task);
            var second = new GatedRequest("second", runs, Task.FromResult(true));
            var third = new GatedRequest("third", runs, Task.FromResult(true));

            using (var sequencer = new PlaybackRequestSequencer())
            {
                sequencer.QueuePlaybackRequest(first);
                Assert.True(first.Started.Wait(TimeSpan.FromSeconds(10)));
                sequencer.QueuePlaybackRequest(second);
                Task last = sequencer.QueuePlaybackRequest(third);
                Assert.True(first.Token.IsCancellationRequested);
                Assert.False(last.IsCompleted);

                gate.SetResult(true);
                Assert.True(last.Wait(TimeSpan.FromSeconds(10)));
                Assert.True(first.Task.IsCompleted);
                Assert.True(second.Task.IsCanceled);
                Assert.Equal(new[] { "first", "third" }, runs);
            }
        }

        private class GatedRequest : PlaybackRequest
        {
            private readonly string _name;
            private readonly ConcurrentQueue<string> _runs;
            private readonly Task _gate;

            public GatedRequest(string name, ConcurrentQueue<string> runs, Task gate) : base(null)
            {
                _name = name;
                _runs = runs;
                _gate = gate;
            }

            public ManualResetEventSlim Started { get; } = new ManualResetEventSlim();
            public CancellationToken Token { get; private set; }

            protected override async Task RunInternal(CancellationToken token)
            {
                Token = token;
                _runs.Enqueue(_name);
                Started.Set();
                await _gate;
            }
        }
    }
}
