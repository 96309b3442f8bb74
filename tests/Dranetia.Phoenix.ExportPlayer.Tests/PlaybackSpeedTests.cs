using System;
using System.Reactive.Concurrency;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using NodaTime;
using Xunit;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager;

// One test class at a time: under Mono a class loading the player's WPF-typed members while the other one set up their
// resolution now and then deadlocked the run.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Dranetia.Phoenix.ExportPlayer.Tests
{
    /// <summary>
    /// The export player's VCR: the speed its commands set and the mode that speed shows, with no clip loaded
    /// (the cells' decoders are not called then), from the scrubber's position.
    /// </summary>
    public class PlaybackSpeedTests
    {
        static PlaybackSpeedTests()
        {
            TestSupport.PresentationCoreSignatures.Resolve();
            TestSupport.PresentationFrameworkSignatures.Resolve();
        }

        private readonly MultiUpExportPlaybackManager _manager = NewManager();

        [Fact]
        public async Task VcrCommandsStepTheSpeedAndShowItsMode()
        {
            _manager.ScrubberViewModel.Position = new DateTime(2026, 12, 1, 10, 0, 0, DateTimeKind.Utc);

            await _manager.FastForwardCommand.ExecuteAsync();
            Assert.Equal(2, _manager.PlaybackSpeed);
            Assert.Equal(VcrMode.FastForward, _manager.CurrentVcrMode);

            for (var i = 0; i < 7; i++)
            {
                await _manager.FastForwardCommand.ExecuteAsync();
            }
            Assert.Equal(128, _manager.PlaybackSpeed);

            await _manager.FastReverseCommand.ExecuteAsync();
            Assert.Equal(-1, _manager.PlaybackSpeed);
            Assert.Equal(VcrMode.FastReverse, _manager.CurrentVcrMode);
            await _manager.FastReverseCommand.ExecuteAsync();
            Assert.Equal(-2, _manager.PlaybackSpeed);

            // Play/pause pauses any speed, and resumes at 1x.
            await _manager.PlayPauseCommand.ExecuteAsync();
            Assert.Equal(0, _manager.PlaybackSpeed);
            Assert.Equal(VcrMode.Pause, _manager.CurrentVcrMode);
            await _manager.PlayPauseCommand.ExecuteAsync();
            Assert.Equal(1, _manager.PlaybackSpeed);
            Assert.Equal(VcrMode.Play, _manager.CurrentVcrMode);
            Assert.Equal(1, _manager.ScrubberViewModel.Speed);
        }

        // Built once the static constructor has let Mono resolve the WPF types of the cells' signatures.
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static MultiUpExportPlaybackManager NewManager() =>
            new MultiUpExportPlaybackManager(new ExportCellViewModel[0], new CallersThread(), new UiScheduler(), SystemClock.Instance);

        // No WPF application runs here: work is done at once on the caller's thread.
        private class CallersThread : DispatcherBase
        {
            public CallersThread() : base(null) { }
        }

        private class UiScheduler : ISchedulerFactory
        {
            public IScheduler GetUIScheduler() => CurrentThreadScheduler.Instance;
            public IScheduler GetThreadPoolScheduler() => throw new NotSupportedException();
            public IScheduler GetNewThreadScheduler() => throw new NotSupportedException();
            public IScheduler GetNewThreadScheduler(string name) => throw new NotSupportedException();
            public IScheduler GetEventLoopScheduler() => throw new NotSupportedException();
            public IScheduler GetEventLoopScheduler(string name) => throw new NotSupportedException();
            public IScheduler GetPersistentScheduler() => throw new NotSupportedException();
            public IScheduler GetPersistentScheduler(SchedulerName name) => throw new NotSupportedException();
            public IActionDelayer GetActionDelayer(TimeSpan delay, bool throttleMode = false, bool dispatchOnUiThread = true) => throw new NotSupportedException();
        }
    }
}
