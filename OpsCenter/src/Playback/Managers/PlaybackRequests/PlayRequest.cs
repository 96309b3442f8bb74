/*
 * Carries out a play as a synchronization sequence across all current playback members. Coming
 * from live, one Play with the requested parameters is sent and nothing more. Otherwise members
 * are paused if needed, and a queue point is sent to line them up at the anchor. For nonzero
 * speed, a finishing Play then starts them. Cancellation is checked between steps, and Abort marks
 * the sequence so that an aborted log line replaces the closing one.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class PlayRequest : PlaybackRequest
    {
        private readonly PlayParameter _param;
        private readonly bool _wasLive;
        private readonly bool _updateInitiated;
        private readonly string _callerName;
        private readonly IPlaybackRequestAbilities _playbackAbilities;
        /// <summary>
        /// Shared by all instances and incremented once per request to number sequences in the log;
        /// as a short it wraps to negative after 32767 in the default unchecked context.
        /// </summary>
        private static short _synchronizationSequenceCounter; 
        private readonly short _sequenceId;
        private bool _isAborted;

        public PlayRequest(PlayParameter param, bool wasLive, bool updateInitiated, string callerName, IPlaybackRequestAbilities playbackAbilities)
            : base(playbackAbilities) 
        {
            _param = param;
            _wasLive = wasLive;
            _updateInitiated = updateInitiated;
            _callerName = callerName;
            _sequenceId = _synchronizationSequenceCounter++;
            _playbackAbilities = playbackAbilities;
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            var members = _playbackAbilities.GetCurrentMembers();
            // Members without a controller are listed as -1.
            var memberIds = string.Join(",", members.Select(m => m.TucsonController?.Id ?? -1));

            if (token.IsCancellationRequested)
            {
                Abort();
                return;
            }

            Log.Debug($"Starting synchronization sequence {_sequenceId} for {memberIds}.");
            try
            {
                await SynchronizationSequence(token, members);

                if (token.IsCancellationRequested)
                {
                    Abort();
                    return;
                }

                if (_wasLive)
                {//playback queue will get started by playback command
                    return;
                }

                var finishingPlay = _param;
                // An update-initiated play is rebuilt with the current UTC time as its timestamp;
                // _param.Anchor is read here after any re-anchoring done in
                // SynchronizationSequence.
                if (_updateInitiated)
                {
                    finishingPlay = new PlayParameter(_param.Speed, _param.Anchor, NodaTime.Instant.FromDateTimeUtc(System.DateTime.UtcNow),
                                                      DecoderOperation.Normal, 1d);
                }
                // At speed zero only the queue point is left in place and no finishing Play is
                // sent.
                if (!_param.Speed.Equals(0))
                {
                    try
                    {
                        await
                        //send finishing play command
                        this.RunPlaybackCommand(member => member.Play(finishingPlay, true).TimeoutAfter(this.Timeout), _callerName);
                    }
                    catch (System.TimeoutException)
                    {
                        // A timed-out finishing play still lets the request end normally.
                        Log.Warn("Finishing play command timed out.");
                    }
                }
            }
            finally
            {
                // An aborted sequence has already logged its abort, so the ending line is skipped.
                if (!_isAborted)
                {
                    Log.Debug($"Ending synchronization sequence {_sequenceId} for {memberIds}.");
                }
            }
        }

        /// <summary>
        /// Marks the sequence aborted so that no ending line is logged for it.
        /// </summary>
        public override void OnCancelled()
        {
            base.OnCancelled();
            Abort();
        }

        private async Task SynchronizationSequence(CancellationToken token, System.Collections.Generic.IReadOnlyList<ICanDoPlayback> members)
        {
            try
            {
                //When synchronizing live in playback, only one play item will be sent thus avoiding stutter.
                //However, when videos are playback back, some will be paused and some won't, in this case, a fake
                //paused condition is sent in order to synchronize time.
                //Also, for videos that are already paused, the queue point is created with 1X speed to ensure video can be played
                if (_wasLive)
                {//send the intended play command
                    await
                        this.RunPlaybackCommand(member => member.Play(_param, true).TimeoutAfter(this.Timeout), "GoIntoPlayback");
                    return;
                }

                if (token.IsCancellationRequested)
                {
                    Abort();
                    return;
                }

                var queueSpeed = _param.Speed;
                //A finalizing play command is sent for speeds greater than zero.
                //Thus, the queue must always have a greater-than-zero speed to actually start playing.
                if (_param.Speed.Equals(0d))
                {
                    queueSpeed = 1d;
                }
                else if(!this.AreAllMembersPaused(members))
                {
                    await this.PauseInternal(false, false, token);
                    _param.Anchor = NodaTime.Instant.FromDateTimeUtc(this._playbackAbilities.Position);
                }

                if (token.IsCancellationRequested)
                {
                    Abort();
                    return;
                }

                // The queue point carries 0 as its first value and queueSpeed as its last, stamped
                // with the current UTC time.
                var queuePoint = new PlayParameter(0,
                                                   _param.Anchor,
                                                   NodaTime.Instant.FromDateTimeUtc(System.DateTime.UtcNow),
                                                   DecoderOperation.Normal,
                                                   queueSpeed);
                await
                    this.RunPlaybackCommand(member => member.Queue(queuePoint).TimeoutAfter(this.Timeout), "Queue");
            }
            catch (System.TimeoutException)
            {
                Log.Warn("Play command(s) timed out.");
            }
            catch (System.OperationCanceledException)
            {
                Log.Warn("Task completion was cancelled. Probably due to an error during a command.");
            }
        }

        /// <summary>
        /// Logs the abort only once; later calls just keep the flag set.
        /// </summary>
        private void Abort()
        {
            if (!this._isAborted)
            {
                Log.Debug($"Aborted synchronization sequence {_sequenceId}.");
            }
            this._isAborted = true;
        }

        /// <summary>
        /// A member without a controller compares null with 0, which is false, so it counts as not
        /// paused; an empty list counts as all paused.
        /// </summary>
        private bool AreAllMembersPaused(System.Collections.Generic.IReadOnlyList<ICanDoPlayback> members)
        {
            return members
                .All(p => p.TucsonController?.PlaybackController.LastRequestedPlayParameter.Speed == 0);
        }
    }
}
