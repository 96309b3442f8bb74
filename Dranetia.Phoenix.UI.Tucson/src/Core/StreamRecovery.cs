/*
 * Runs a stream's recovery action after a delay, keeping state and delay in the stream's
 * RecoveryData. AttemptRecovery refuses when the state is Unrecoverable. Otherwise it lets
 * TryIncreaseRecoveryTime adjust the delay, marks the stream Recovering and schedules Recover
 * after RecoveryTime milliseconds. When the timer fires, Recover runs the action only if the state
 * is still Recovering, so a state change in the meantime drops the attempt. A
 * DecoderResponseException from the action is logged and swallowed; other exceptions are not
 * caught here.
 */
using System;
using System.Reactive.Concurrency;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Models;
using Dranetia.Phoenix.UI.Tucson.Exceptions;

namespace Dranetia.Phoenix.UI.Tucson.Core
{
    internal class StreamRecovery
    {
        private readonly StreamModel _stream;

        private readonly IScheduler _scheduler;
        private readonly Action _recoveryAction;

        public StreamRecovery(StreamModel stream, IScheduler scheduler, Action recoveryAction)
        {
            if (stream == null) throw new ArgumentNullException(nameof(stream));
            if (scheduler == null) throw new ArgumentNullException(nameof(scheduler));
            if (recoveryAction == null) throw new ArgumentNullException(nameof(recoveryAction));

            _stream = stream;
            _scheduler = scheduler;
            _recoveryAction = recoveryAction;
        }

        public bool AttemptRecovery()
        {
            // An unrecoverable stream gets no attempt; false tells the caller nothing was
            // scheduled.
            if (_stream.RecoveryData.StreamRecoveryState == StreamRecoveryState.Unrecoverable)
            {
                return false;
            }

            // Done before scheduling, so the delay used below already includes any increase.
            _stream.RecoveryData.TryIncreaseRecoveryTime();
            _stream.RecoveryData.StreamRecoveryState = StreamRecoveryState.Recovering;

            // Schedule the recovery action.
            _scheduler.Schedule(TimeSpan.FromMilliseconds(_stream.RecoveryData.RecoveryTime),
                                Recover);

            // True means a retry was scheduled, not that the stream recovered.
            return true;
        }

        /// <summary>
        /// Runs on the scheduler after the delay. Virtual, so subclasses can change what a recovery
        /// does.
        /// </summary>
        protected virtual void Recover()
        {
            // The state may have changed between scheduling and now; in that case the attempt is
            // logged and skipped without calling the action.
            if (_stream.RecoveryData.StreamRecoveryState != StreamRecoveryState.Recovering)
            {
                Log.Info($"Tried recovering a stream not in recovery. ID={_stream.Id}, " +
                         $"State={_stream.RecoveryData.StreamRecoveryState}, " +
                         $"PlayParam={_stream.LastPlayParameter}, " +
                         $"RecoveryTime={_stream.RecoveryData.RecoveryTime}, " +
                         $"URI={_stream.Uri}");
                return;
            }

            try
            {
                _recoveryAction();
            }
            catch (DecoderResponseException e)
            {
                Log.DebugException("Error while attempting to recover.", e);
            }

            // Logged after a successful action or a handled DecoderResponseException, showing the
            // state as the action left it.
            Log.Info($"Recovery attempted. ID={_stream.Id}, " +
                     $"State={_stream.RecoveryData.StreamRecoveryState}, " +
                     $"PlayParam={_stream.LastPlayParameter}, " +
                     $"RecoveryTime={_stream.RecoveryData.RecoveryTime}, " +
                     $"URI={_stream.Uri}");
        }
    }
}
