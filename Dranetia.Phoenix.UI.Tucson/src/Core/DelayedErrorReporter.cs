using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core.Messages;
using System;
using System.Collections.Concurrent;
using System.Reactive.Concurrency;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    /// <summary>
    /// This class is used to send error message to Video Channel client and delays some error in case some events could happen such as play signal
    /// is sent after this error. 
    /// </summary>
    public class DelayedErrorReporter
    {
        /// <summary>
        /// Each pending error is held for this long before being sent, which gives a play event the
        /// chance to cancel it.
        /// </summary>
        private readonly TimeSpan _reportDelay;
        private readonly IScheduler _scheduler;
        /// <summary>
        /// At most one pending report per video id; the value cancels that report's scheduled send.
        /// </summary>
        private readonly ConcurrentDictionary<int, IDisposable> _errorDictionary;

        /// <summary>
        /// Initailize a new instance for DelayedErrorReporter class.
        /// </summary>
        /// <param name="reportDelay">Error reporting delay period. During the delay period, the error might be cancelled. If the error
        /// is not cancelled, once the delay is done, the error will be sent to client.</param>
        /// <param name="scheduler">The Scheduler used by this reporter.</param>
        public DelayedErrorReporter(TimeSpan reportDelay, IScheduler scheduler)
        {
            _reportDelay = reportDelay;
            _scheduler = scheduler;
            _errorDictionary = new ConcurrentDictionary<int, IDisposable>();
        }

        /// <summary>
        /// Report an error. Error is delayed for a while based on the parameters passed into this class as constructor parameters.
        /// </summary>
        /// <param name="info">Video Information</param>
        /// <param name="errorMessage">Error message to send</param>
        public void StartReport(VideoInfo info, BasicStreamErrorMessage errorMessage)
        {
            var delayedCancellation = SendDelayed(info, errorMessage);
            // The state is set even when an earlier report for the same video is being replaced.
            info.RecoveryData.StreamRecoveryState = StreamRecoveryState.PotentialFailureDetected;
            // A second report for the same video cancels the first timer, so only the newest
            // message can be sent.
            _errorDictionary.AddOrUpdate(info.VideoId, delayedCancellation, (videoId, oldDelayedCancellation) =>
            {
                oldDelayedCancellation.Dispose();
                return delayedCancellation;
            });
        }

        /// <summary>
        /// Cancel a error reporting. This will stop sending an error to client for this given video.
        /// </summary>
        /// <param name="info">Video information.</param>
        public void CancelReport(VideoInfo info)
        {
            RemoveErrorReport(info);
        }
        private IDisposable SendDelayed(VideoInfo info, BasicStreamErrorMessage message)
        {
            // The scheduled action removes its own entry first, so a later StartReport for the
            // same video is not disposed by this one.
            return Scheduler.ScheduleAsync(_scheduler, _reportDelay, async (s, t) =>
            {
                RemoveErrorReport(info);
                // Nothing is sent if the video started playing during the delay.
                if (t.IsCancellationRequested || info.IsPlaying)
                {
                    return;
                }

                // Skips the send when the receiver no longer accepts messages for this video, for
                // example after it moved on.
                if (!info.MessageReceiver.IsValidMessageRecipient(info.VideoId))
                {
                    return;
                }

                Log.Debug($"Network error report sent for video {info.VideoId}.");

                await info.MessageReceiver.OnError(message);
            });
        }

        private void RemoveErrorReport(VideoInfo info)
        {
            // TryRemove makes removal and disposal happen once even when a cancel and a fired
            // timer race.
            if (_errorDictionary.TryRemove(info.VideoId, out IDisposable prevDisposable))
            {
                prevDisposable.Dispose();
            }
        }
    }
}
