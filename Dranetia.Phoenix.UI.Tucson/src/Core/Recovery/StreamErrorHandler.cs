using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Logging;

namespace Dranetia.Phoenix.UI.Tucson.Core.Recovery
{
    /// <summary>
    /// Recovers a tile's video after a recoverable stream error: after the stream's back-off delay
    /// (250 ms, doubling up to 128 s) the tile's controller deletes and re-adds the video. A stream
    /// marked unrecoverable, or one that left recovery meanwhile, is left alone.
    /// </summary>
    public class StreamErrorHandler
    {
        private readonly IHaveTucsonController _owner;
        private readonly VideoInfo _info;
        private readonly IScheduler _scheduler;

        public StreamErrorHandler(IHaveTucsonController owner, VideoInfo info, IScheduler scheduler)
        {
            _owner = owner ?? throw new ArgumentNullException(nameof(owner));
            _info = info ?? throw new ArgumentNullException(nameof(info));
            _scheduler = scheduler ?? throw new ArgumentNullException(nameof(scheduler));
        }

        /// <summary>True when a recovery was scheduled.</summary>
        public bool AttemptRecovery()
        {
            var recovery = _info.RecoveryData;
            if (recovery.StreamRecoveryState == StreamRecoveryState.Unrecoverable)
            {
                return false;
            }

            recovery.TryIncreaseRecoveryTime();
            recovery.StreamRecoveryState = StreamRecoveryState.Recovering;
            _scheduler.Schedule(TimeSpan.FromMilliseconds(recovery.RecoveryTime), Recover);
            return true;
        }

        private async void Recover()
        {
            var controller = _owner.TucsonController;
            if (_info.RecoveryData.StreamRecoveryState != StreamRecoveryState.Recovering || controller == null || controller.IsDisposed)
            {
                return;
            }

            try
            {
                _info.RecoveryData.StreamRecoveryState = StreamRecoveryState.RecoveryAttempted;
                await controller.Reset();
                Log.Info($"Recovery attempted for video {_info.VideoId}, next delay {_info.RecoveryData.RecoveryTime} ms.");
            }
            catch (Exception e)
            {
                Log.DebugException("Error while attempting to recover.", e);
            }
        }
    }
}
