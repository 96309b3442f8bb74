/*
 * Drives playback for a group of cells as a shared state machine that tracks position, speed, VCR
 * mode and a rebuffering block. Every user command (play, skip, step, seek, go live, pause)
 * updates this state first and then wraps a request object in optional decorators before queuing
 * it on one sequencer owned by the manager. A timer refreshes Position from the first member that
 * has playback permission, at a rate scaled by Speed. A one-second lock set by seeks stops that
 * timer from overwriting a newly chosen position. A rebuffering block starts with StartBuffering
 * and is released once every member reports full buffering, or by any new command.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Timers;
using GalaSoft.MvvmLight.Command;
using Humanizer;
using NodaTime;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Devices;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Cell.Playback;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests;
using Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests.Decorators;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public abstract class PlaybackManagerCore : SeObservableObject, IDisposable, IPlaybackRequestAbilities
    {
        /// <summary>
        /// Frame stepping is offered only when at least one group member streams one of these
        /// pipeline types.
        /// </summary>
        private static readonly IList<PipelineType> PIPELINES_THAT_CAN_STEP = new[] { PipelineType.Unknown, PipelineType.H264, PipelineType.H265 };
        /// <summary>
        /// Read once from settings and used by DecrementSpeed to keep a reverse anchor at least
        /// this far behind now.
        /// </summary>
        private static readonly TimeSpan MIN_ANCHOR_DISTANCE_FROM_NOW = Properties.Settings.Default.MinDistanceToNowInSeconds.Seconds();
        private const int ALLOWED_VARIANCE_AT_1X_IN_SECONDS = 10;
        /// <summary>
        /// Used as minutes in SkipSeconds: now minus target is at most -28 minutes only when the
        /// target lies 28 or more minutes ahead of now.
        /// </summary>
        private const int TIME_DIFFERENCE = -28;
        protected const double ONE_SECOND_IN_MILLISECONDS = 1000.0;
        protected const double ONE_MINUTE_IN_MILLISECONDS = 60000.0;

        private double _speed = 1;
        private Timer _pullPositionTimer;
        /// <summary>
        /// Created as an ObservableCollection so that changes to membership recompute
        /// AllowFrameStepping.
        /// </summary>
        protected readonly IList<ICanDoPlayback> _playbackGroup;

        /// <summary>
        /// Shared queue for every playback request this manager issues; it is disposed together
        /// with the manager.
        /// </summary>
        private readonly PlaybackRequestSequencer _playbackRequestSequencer;

        private bool _isInControl;
        private bool _allowFrameStepping = true;

        private DateTime _position;
        private VcrMode _currentVcrMode;

        // Buffering state
        private Instant _bufferingAnchor;
        /// <summary>
        /// Speed captured when rebuffering starts, so that QueueRequest and ResumeRequest carry the
        /// same value.
        /// </summary>
        private double _bufferingResumeSpeed;

        protected string _key;

        public event PositionChangedHandler PositionChangedEvent;
        public event VcrModeChangedHandler VcrModeChangedEvent;
        public event JumpedToTimeHandler JumpedToTimeEvent;
        public event PlaybackCommandFeedbackChangedHandler PlaybackCommandFeedbackChanged;

        /// <summary>
        /// The timer is started here, before IsInControl is set. Until that property is true, each
        /// timer tick returns early.
        /// </summary>
        public PlaybackManagerCore()
        {
            _position = DateTime.UtcNow;

            _playbackGroup = new ObservableCollection<ICanDoPlayback>();
            ((ObservableCollection<ICanDoPlayback>)_playbackGroup).CollectionChanged += PlaybackGroupCollectionChanged;

            _playbackRequestSequencer = new PlaybackRequestSequencer();

            InitializeTimers();

            IsInControl = true;
            // The manager starts out live, so CurrentPlayParameter describes live playback until
            // the first play request replaces it.
            CurrentPlayParameter = PlayParameter.CreateLivePlayParameter(Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default.LiveBuffer);
            PullPositionTimerLock = null;
        }

        public bool SuspendCommands { get; private set; }
        /// <summary>
        /// While this holds a time that has not yet passed, timer ticks leave Position alone. Seek
        /// and JumpToTime set it to now plus one second.
        /// </summary>
        public DateTime? PullPositionTimerLock { get; set; }
        public abstract void OnPlaybackCommandExecuting();

        /// <summary>
        /// The null check makes this idempotent. Once Dispose has cleared the timer, a further call
        /// creates and starts a new one.
        /// </summary>
        public virtual void InitializeTimers()
        {
            if (_pullPositionTimer == null)
            {
                // Starts at one tick per second. The Speed setter later rescales the interval.
                _pullPositionTimer = new Timer(ONE_SECOND_IN_MILLISECONDS);
                _pullPositionTimer.Elapsed += PullPositionTimer_Elapsed;
                _pullPositionTimer.Start();
            }
        }

        /// <summary>
        /// The flag is not counted. Disposing any returned handle clears it, even while other
        /// handles are still live.
        /// </summary>
        public IDisposable StartSuspendCommands()
        {
            SuspendCommands = true;
            return Disposable.Create(() =>
                                        {
                                            SuspendCommands = false;
                                        });
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread, so Position and its change
        /// notifications can be updated off the UI thread.
        /// </summary>
        protected virtual void PullPositionTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (PullPositionTimerLock != null)
            {
                //return lock if the position should still be locked
                //otherwise fall through and update
                if (DateTime.UtcNow <= (DateTime) PullPositionTimerLock)
                {
                    return;
                }
            }

            if (!IsInControl)
            {
                return;
            }

            // When playing, the position comes from the streamer. When stopped at speed 0 and
            // live, it simply follows the wall clock. When paused in playback, it stays where it
            // is.
            if (Speed != 0 && IsInControl)
            {
                Position = GetCurrentPlaybackTime();
            }
            else if (CurrentVcrMode == VcrMode.NotSet)
            {
                Position = DateTime.UtcNow;
            }
        }

        public PlayParameter CurrentPlayParameter { get; set; }

        /// <summary>
        /// Builds a forward play parameter from the current Speed. It uses the given position, or
        /// Position when none is given, then queues it.
        /// </summary>
        private Task RunPlay(bool wasLive, DateTime? position = null)
        {
            var newPosition = position ?? Position;

            var param = new PlayParameter(Speed, newPosition, DateTime.UtcNow, DecoderOperation.Forward, 1);

            return RunPlay(wasLive, param, true);
        }

        private Task RunPlay(bool wasLive, PlayParameter param, bool updateInitiated, [CallerMemberName] string callerName = "Unknown")
        {
            // Any new play command ends a pending rebuffering block before its own request is
            // queued.
            CancelRebuffering();
            // A copy is stored, so later changes to the caller's parameter do not change the
            // recorded current state.
            CurrentPlayParameter = param.MakeCopy();
            OnPlaybackCommandExecuting();

            IPlaybackRequest playbackRequest = new PlayRequest(param, wasLive, updateInitiated, callerName, this);
            // The loading-indicator decorator wraps the play request, so the indicator covers the
            // whole request as it runs on the sequencer.
            playbackRequest = new ShowLoadingIndicator(playbackRequest, this);
            return _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }

        /// <summary>
        /// Base hook that accepts every target. The skip methods ignore its result.
        /// </summary>
        protected virtual bool UpdateRange(DateTime targetPosition)
        {
            return true;
        }

        #region Play
        /// <summary>
        /// Moves 30 seconds back from Position. From live, it first switches to 1x Play mode so the
        /// skip becomes a play from the earlier time.
        /// </summary>
        public virtual async Task SkipBack(bool giveUserFeedback = false)
        {
            var oldPosition = Position;
            var isLive = (CurrentVcrMode == VcrMode.NotSet);

            DateTime targetPosition = DateTime.SpecifyKind(oldPosition.AddSeconds(-30), DateTimeKind.Utc);
            UpdateRange(targetPosition);
            Position = targetPosition;

            if (isLive)
            {
                Speed = 1;
                await SetCurrentVcrModeAsync(VcrMode.Play);
            }

            if (giveUserFeedback)
            {
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.PlayBack30);
            }

            await RunPlay(isLive);
        }

        /// <summary>
        /// Example: Position 10:00:00, now 10:00:10. A skip of +30 gives 10:00:30, which is later
        /// than now, so the manager goes live. A skip of -30 gives 09:59:30 and replays from there
        /// in the current mode.
        /// </summary>
        public virtual Task SkipSeconds(int seconds, bool giveUserFeedback = false)
        {
            var currentUtcTime = DateTime.UtcNow;
            var oldPosition = Position;

            DateTime targetPosition = DateTime.SpecifyKind(oldPosition.AddSeconds(seconds), DateTimeKind.Utc);

            // If the new time is far ahead of now, go to live
            if ((currentUtcTime - targetPosition) <= TimeSpan.FromMinutes(TIME_DIFFERENCE))
            {
                Position = currentUtcTime;
                return GoLive(true);
            }

            UpdateRange(targetPosition);
            Position = targetPosition;

            // Any target that is still later than now after UpdateRange is clamped to now and
            // handled as go-live.
            if (Position > currentUtcTime)
            {
                Position = currentUtcTime;
                return GoLive(true);
            }

            if (giveUserFeedback)
            {
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedbackHelper.CalculateJumpCommand(seconds));
            }

            // Update the playback locations.  If we are paused, it will be
            // updated by the RunPlay method.  Otherwise we play from the new position.
            if (CurrentVcrMode == VcrMode.Pause)
            {
                // In Pause mode, RunPlay sends the new position with the current Speed, so the
                // paused state is kept at the new time.
                return RunPlay(false);
            }

            // From live, a forward skip returns to live without feedback, and a backward skip
            // starts 1x playback at the new position.
            if (CurrentVcrMode == VcrMode.NotSet)
            {
                if (seconds > 0)
                    return GoLive(false);
                return Play(1, false);
            }

            return Play(Speed, false);
        }

        public virtual Task SkipMinutes(int minutes, bool giveUserFeedback = false)
        {
            return SkipSeconds(minutes * 60, giveUserFeedback);
        }

        /// <summary>
        /// Returns a completed task without queuing anything when no member supports stepping.
        /// </summary>
        public virtual Task StepBack(bool giveUserFeedback = false)
        {
            if (!AllowFrameStepping)
            {
                return Task.FromResult(Unit.Default);
            }

            CancelRebuffering();
            IPlaybackRequest playbackRequest = new StepBackRequest(this);
            playbackRequest = new ShowLoadingIndicator(playbackRequest, this);

            if (giveUserFeedback)
            {
                // The feedback decorator wraps the loading-indicator decorator, which in turn
                // wraps the step request.
                playbackRequest = new ShowUIFeedback(playbackRequest, PlaybackCommandFeedback.PlayBackFrame, this);
            }

            return _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }

        public virtual Task Play(PlayParameter param, bool giveUserFeedback = false, bool updateInitited = true)
        {
            return PlayInternal(param, giveUserFeedback, updateInitited);
        }

        public virtual Task Play(double speed, bool giveUserFeedback = false)
        {
            // Plays from the current Position at the given speed. A speed of -1, as used by
            // PlayReverse, becomes reverse playback.
            var param = new PlayParameter(speed, Position, DateTime.UtcNow, DecoderOperation.Forward, 1);
            return PlayInternal(param, giveUserFeedback, true);
        }

        public virtual Task PlayReverse(bool giveUserFeedback = false)
        {
            return Play(-1, giveUserFeedback);
        }

        /// <summary>
        /// Picks the VCR mode from the requested speed, updates Speed, optionally reports feedback
        /// and then queues the play request. isLive is read before any mode change, so the request
        /// knows whether playback started from live.
        /// </summary>
        protected async Task PlayInternal(PlayParameter param, bool giveUserFeedback = false, bool updateInitited = true)
        {
            var speed = param.Speed;
            var isLive = (CurrentVcrMode == VcrMode.NotSet);

            if (speed == 1)
            {
                await SetCurrentVcrModeAsync(VcrMode.Play);
            }
            else if (speed == 0 && Speed != 0 && CurrentVcrMode != VcrMode.NotSet)
            {
                await Pause(giveUserFeedback);
                return;
            }
            else if (speed == 0 && CurrentVcrMode == VcrMode.NotSet)
            {
                speed = 1;
                await SetCurrentVcrModeAsync(VcrMode.Play);
            }
            else if (speed < 0)
            {
                //If we are currently reverseing, then set to something
                //and then set back up immediately. This allows us to
                //go from reverse at 1x to forward at 1x seemmless
                if (CurrentVcrMode != VcrMode.Reverse)
                {
                    await SetCurrentVcrModeAsync(VcrMode.Reverse);
                }
                else
                {
                    // SetCurrentVcrModeAsync ignores a mode that is already set. Going through
                    // Pause makes subscribers see a fresh Reverse change.
                    await SetCurrentVcrModeAsync(VcrMode.Pause);
                    await SetCurrentVcrModeAsync(VcrMode.Reverse);
                }
            }
            else if (speed > 0)
            {
                if (CurrentVcrMode != VcrMode.FastForward)
                {
                    await SetCurrentVcrModeAsync(VcrMode.FastForward);
                }
                else
                {
                    // Same toggle as for reverse, so that a change between two fast-forward speeds
                    // still raises a mode change.
                    await SetCurrentVcrModeAsync(VcrMode.Pause);
                    await SetCurrentVcrModeAsync(VcrMode.FastForward);
                }
            }

            // Guarded because the Speed setter always resets the timer interval, cancels
            // rebuffering and raises notifications.
            if (Speed != speed)
            {
                Speed = speed;
            }

            if (giveUserFeedback)
            {
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedbackHelper.CalculatePlayCommand(speed));
            }

            await RunPlay(isLive, param, updateInitited);
        }

        public virtual Task Play(bool giveUserFeedback = false)
        {
            return Play(1, giveUserFeedback);
        }

        public virtual async Task Pause(bool giveUserFeedback = false)
        {
            // Clears a rebuffering block first. Otherwise a later ResumeRequest could restart
            // playback after the user paused.
            CancelRebuffering();
            await SetCurrentVcrModeAsync(VcrMode.Pause);

            IPlaybackRequest playbackRequest = new PauseRequest(this);

            if (giveUserFeedback)
            {
                playbackRequest = new ShowUIFeedback(playbackRequest, PlaybackCommandFeedback.Pause, this);
            }

            await _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }
        #endregion

        #region speed adjustment
        /// <summary>
        /// At 128 the method returns without replaying. Otherwise it plays at the next speed, and
        /// it replays even when that speed is unchanged.
        /// </summary>
        public virtual async Task IncrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false)
        {
            if (Speed == 128)
            {
                return;
            }

            var newSpeed = await GetNextForwardSpeed(includeFractionalSpeeds, cycleAllPlaybackSpeeds);

            if (newSpeed != Speed)
            {
                Speed = newSpeed;
            }

            await Play(Speed, giveUserFeedback);
        }

        /// <summary>
        /// This class's IncrementSpeed just uses this method to encapsulate the "next speed" logic; the Play is done
        /// after this returns.
        /// </summary>
        protected virtual async Task<double> GetNextForwardSpeed(bool includeFractionalSpeeds = false, bool cycleAllPlaybackSpeeds = false)
        {
            // Example without cycling: at -2x the result is 1.0, or 0.125 via the zero case when
            // fractional speeds are allowed.
            var wantedSpeed = Speed;
            if (!cycleAllPlaybackSpeeds && Speed < 0)
            {
                if (includeFractionalSpeeds)
                {
                    wantedSpeed = 0.0;
                }
                else
                {
                    return 1.0;
                }
            }

            if (wantedSpeed != 0.0)
            {
                // A speed not found in PlaybackSpeeds.Speeds gives index -1, and the current speed
                // is returned unchanged.
                int indexOfCurrentSpeed = PlaybackSpeeds.Speeds.IndexOf(wantedSpeed);

                if (indexOfCurrentSpeed >= 0)
                {
                    var i = indexOfCurrentSpeed + 1;

                    if (!includeFractionalSpeeds)
                    {
                        // Skips entries strictly between 0 and 1, so fractional forward speeds are
                        // passed over unless requested.
                        while (i <= PlaybackSpeeds.Speeds.Count - 1 &&
                                PlaybackSpeeds.Speeds[i] > 0 &&
                                PlaybackSpeeds.Speeds[i] < 1)
                        {
                            i++;
                        }
                    }

                    if (i <= PlaybackSpeeds.Speeds.Count - 1)
                    {
                        wantedSpeed = PlaybackSpeeds.Speeds[i];
                    }
                    else
                    {
                        // Past the end of the list the speed stays the same. The
                        // Pause-then-FastForward toggle still raises a mode change for
                        // subscribers.
                        await SetCurrentVcrModeAsync(VcrMode.Pause);
                        await SetCurrentVcrModeAsync(VcrMode.FastForward);

                        return Speed;
                    }
                }
            }
            else if (wantedSpeed == 0)
            {
                // From a stop, or from reverse when fractions are allowed, forward motion resumes
                // at 0.125x or at 1x.
                wantedSpeed = includeFractionalSpeeds ? 0.125 : 1.0;
            }

            return wantedSpeed;
        }

        /// <summary>
        /// At -128 the method returns. Otherwise it sets the next reverse speed, moves the anchor
        /// away from live if needed, and plays.
        /// </summary>
        public virtual async Task DecrementSpeed(bool includeFractionalSpeeds = false, bool giveUserFeedback = false, bool cycleAllPlaybackSpeeds = false)
        {
            if (Speed == -128)
            {
                return;
            }

            var newSpeed = await GetNextReverseSpeed(includeFractionalSpeeds, cycleAllPlaybackSpeeds);

            if (newSpeed != Speed)
            {
                Speed = newSpeed;
            }

            //make sure we aren't hugging the live marker, which would make us seemed stuck
            //live to the server
            if (Math.Abs((DateTime.UtcNow - Position).TotalMilliseconds) < MIN_ANCHOR_DISTANCE_FROM_NOW.TotalMilliseconds)
            {
                var oldPosition = Position;
                Position = DateTime.UtcNow.Subtract(MIN_ANCHOR_DISTANCE_FROM_NOW);
                Log.Warn(String.Format("Corrected too close to live position from {0:o} to {1:o}.", oldPosition, Position));
            }

            await Play(Speed, giveUserFeedback);
        }

        /// <summary>
        /// This class's DecrementSpeed just uses this method to encapsulate the "next speed" logic; the Play is done
        /// after this returns.
        /// </summary>
        protected virtual async Task<double> GetNextReverseSpeed(bool includeFractionalSpeeds = false, bool cycleAllPlaybackSpeeds = false)
        {
            var wantedSpeed = Speed;
            // Without cycling, any forward speed first drops to 0, which then maps to -1x reverse
            // below.
            if (!cycleAllPlaybackSpeeds && Speed > 0)
            {
                wantedSpeed = 0;
            }

            if (wantedSpeed != 0.0)
            {
                int indexOfCurrentSpeed = PlaybackSpeeds.Speeds.IndexOf(wantedSpeed);

                if (indexOfCurrentSpeed >= 0)
                {
                    // Walks down the list toward more negative entries, and skips fractional
                    // positive entries unless fractions are allowed.
                    var i = indexOfCurrentSpeed - 1;

                    if (!includeFractionalSpeeds)
                    {
                        while (i >= 0 &&
                                PlaybackSpeeds.Speeds[i] > 0 &&
                                PlaybackSpeeds.Speeds[i] < 1)
                        {
                            i--;
                        }
                    }

                    if (i >= 0)
                    {
                        wantedSpeed = PlaybackSpeeds.Speeds[i];
                    }
                    else
                    {
                        // Below the first entry the speed is kept, and Pause then Reverse raises a
                        // fresh Reverse mode change.
                        await SetCurrentVcrModeAsync(VcrMode.Pause);
                        await SetCurrentVcrModeAsync(VcrMode.Reverse);

                        return Speed;
                    }
                }
            }
            else if (wantedSpeed == 0)
            {
                wantedSpeed = -1;
            }

            return wantedSpeed;
        }
        #endregion

        /// <summary>
        /// Mirrors StepBack, but builds a StepForwardRequest and reports the forward-frame
        /// feedback.
        /// </summary>
        public Task StepForward(bool giveUserFeedback = false)
        {
            if (!AllowFrameStepping)
            {
                return Task.FromResult(Unit.Default);
            }

            CancelRebuffering();
            IPlaybackRequest playbackRequest = new StepForwardRequest(this);
            playbackRequest = new ShowLoadingIndicator(playbackRequest, this);

            if (giveUserFeedback)
            {
                playbackRequest = new ShowUIFeedback(playbackRequest, PlaybackCommandFeedback.PlayForwardFrame, this);
            }

            return _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }

        /// <summary>
        /// Clears any rebuffering block, then queues a GoLiveRequest, optionally wrapped with Live
        /// feedback.
        /// </summary>
        public virtual Task GoLive(bool giveUserFeedback = false)
        {
            CancelRebuffering();
            IPlaybackRequest playbackRequest = new GoLiveRequest(this);

            if (giveUserFeedback)
            {
                playbackRequest = new ShowUIFeedback(playbackRequest, PlaybackCommandFeedback.Live, this);
            }

            return _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }

        /// <returns>true if utcStamp is within 2 seconds of now (UTC)</returns>
        protected bool IsWithinLiveThreshold(DateTime positionUtc)
        {
            // Any future timestamp gives a negative difference and also counts as live. Example:
            // now 12:00:05, position 12:00:03, difference 2s, which is within tolerance.
            var tolerance = new TimeSpan(0, 0, 2);
            return ((DateTime.UtcNow - positionUtc) <= tolerance);
        }


        /// <summary>
        /// Implements ICanDoPlayback.
        /// Controls doing the basic sequence of pause, set time, tell server, wait for buffer, play
        /// </summary>
        public async Task Seek(DateTime positionUtc, bool autoGoLive = true)
        {
            // If seeking to a time within the live threshold, go live instead
            if (autoGoLive && IsWithinLiveThreshold(positionUtc))
            {
                await GoLive(true);
                return;
            }
            else
            {
                // Blocks the next timer tick from replacing the sought position with the
                // streamer's older playback time.
                PullPositionTimerLock = DateTime.UtcNow.AddSeconds(1);
                var isLive = (CurrentVcrMode == VcrMode.NotSet);
                // From live, Play mode and 1x are set before RunPlay, so the request uses speed 1.
                if (isLive)
                {
                    await SetCurrentVcrModeAsync(VcrMode.Play);
                    Speed = 1;
                }

                Position = positionUtc;
                await RunPlay(isLive, positionUtc);
            }
        }

        /// <summary>
        /// Implements ICanDoPlayback.
        /// Controls doing the basic sequence of pause, set time, tell server, wait for buffer, play
        /// </summary>
        public virtual async Task JumpToTime(DateTime positionUtc)
        {
            // Unlike Seek, this never redirects to live, and it always switches to 1x Play
            // whatever the current mode.
            PullPositionTimerLock = DateTime.UtcNow.AddSeconds(1);
            var isLive = (CurrentVcrMode == VcrMode.NotSet);
            // Subscribers receive the target before Position changes and before the mode switch.
            FireJumpedToTimeEvent(positionUtc);
            Position = positionUtc;
            await SetCurrentVcrModeAsync(VcrMode.Play);
            Speed = 1;
            await RunPlay(isLive, positionUtc);
        }

        protected void FireJumpedToTimeEvent(DateTime jumpedTime)
        {
            if (JumpedToTimeEvent != null)
            {
                JumpedToTimeEvent(jumpedTime);
            }
        }

        // Blocking logic

        public bool IsBlockedForRebuffering
        {
            get
            {
                // An Instant of Unix tick 0 marks the unblocked state. NodaTime's default Instant
                // is the Unix epoch, so the manager starts unblocked.
                return _bufferingAnchor.ToUnixTimeTicks() > 0;
            }
        }

        private void CancelRebuffering()
        {
            // Notifies the property and members only when a block was actually active, so repeated
            // calls are no-ops.
            if (IsBlockedForRebuffering)
            {
                _bufferingAnchor = Instant.FromUnixTimeTicks(0);
                RaisePropertyChanged(() => IsBlockedForRebuffering);

                foreach (var playbackMember in PlaybackGroup)
                {
                    playbackMember.OnBlockedForRebufferingChanged();
                }
            }
        }

        /// <summary>
        /// Ignored when live or already blocked, so each block keeps the first anchor and speed
        /// until it is cleared.
        /// </summary>
        public void StartBuffering(Instant blockedAtTimestamp)
        {
            if (CurrentVcrMode == VcrMode.NotSet || IsBlockedForRebuffering)
            {
                return;
            }

            _bufferingAnchor = blockedAtTimestamp;
            // The speed is taken from CurrentPlayParameter, the last requested play, and not from
            // the Speed property.
            _bufferingResumeSpeed = CurrentPlayParameter.Speed;
            RaisePropertyChanged(() => IsBlockedForRebuffering);

            foreach (var playbackMember in PlaybackGroup)
            {
                playbackMember.OnBlockedForRebufferingChanged();
            }

            IPlaybackRequest playbackRequest = new QueueRequest(_bufferingAnchor, _bufferingResumeSpeed, this);
            // The returned task is not awaited, so this method returns before the queue request
            // runs.
            _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);
        }

        public void BufferingUpdate(ICanDoPlayback videoCellViewModel, int percentBuffered)
        {
            // Updates that arrive while no block is active are ignored.
            if (!IsBlockedForRebuffering)
            {
                return;
            }

            // The arguments are not consulted. The decision rests on every member's own
            // BufferingPercent. An empty group counts as fully buffered.
            var anyStillBuffering = PlaybackGroup.Any(iCanDoPlayback => iCanDoPlayback.BufferingPercent < 100);
            if (!anyStillBuffering)
            {
                // Resume is queued before the block is cleared. The request is built from the
                // anchor and speed while they are still set.
                IPlaybackRequest playbackRequest = new ResumeRequest(_bufferingAnchor, _bufferingResumeSpeed, this);
                _playbackRequestSequencer.QueuePlaybackRequest(playbackRequest);

                // Clearing the block here means later updates for the same block return at the
                // guard above.
                CancelRebuffering();
            }
        }
        #region Seekbar

        protected virtual DateTime GetCurrentPlaybackTime()
        {
            var serverTime = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc); // Default to "system time" in UTC
            // Falls back to the wall clock when no member has playback permission or the first
            // such member has no controller.
            var serverTimeGetter = PlaybackGroup.FirstOrDefault(t => t.PlaybackPermission);
            if (serverTimeGetter != null && serverTimeGetter.TucsonController != null)
            {
                serverTime = serverTimeGetter.TucsonController.PlaybackController.GetCurrentPlaybackTime().ToDateTimeUtc();
            }

            return serverTime;
        }

        /// <summary>
        /// Returns the first IsMaster member. In a multi-member sync manager that is not an
        /// investigation manager, a master cell that is not paused while the manager is paused is
        /// rejected and null is returned.
        /// </summary>
        public ICanDoPlayback GetMasterItem()
        {
            var masterItem = PlaybackGroup.FirstOrDefault(c => c.IsMaster);

            if (masterItem is VideoCellViewModelBase masterCell
                && this is ISyncPlaybackManager
                && !(this is InvestigationSyncPlaybackManager)
                && PlaybackGroup.Count > 1
                && CurrentVcrMode == VcrMode.Pause
                && masterCell.CurrentVcrMode != VcrMode.Pause)
            {
                Log.Debug(
                    $"Ignoring master item {masterItem} due to mismatched mode " +
                    $"(SyncManager={CurrentVcrMode}, item={masterCell.CurrentVcrMode})");
                masterItem = null;
            }

            return masterItem;
        }

        public IList<ICanDoPlayback> PlaybackGroup { get { return _playbackGroup; } }
        #endregion

        public VcrMode CurrentVcrMode
        {
            get { return _currentVcrMode; }
            set
            {
                // The setter cannot await. Callers that need the change and its handlers to finish
                // use SetCurrentVcrModeAsync.
                SetCurrentVcrModeAsync(value).RunAsync();
            }
        }

        /// <summary>
        /// Only a real change proceeds. It updates the field, notifies bindings, raises the event,
        /// awaits any task a handler placed in the args, and then calls the subclass hook.
        /// </summary>
        public async Task SetCurrentVcrModeAsync(VcrMode value)
        {
            if (_currentVcrMode != value)
            {
                _currentVcrMode = value;
                RaisePropertyChanged(() => CurrentVcrMode);
                if (VcrModeChangedEvent != null)
                {
                    var vcrEventArgs = new VcrModeEventArgs(_currentVcrMode);
                    VcrModeChangedEvent(vcrEventArgs);
                    if (vcrEventArgs.TaskToAwait != null)
                        await vcrEventArgs.TaskToAwait;
                }

                CurrentVcrModeChanged();
            }
        }

        protected virtual void CurrentVcrModeChanged()
        {
        }

        /// <summary>
        /// Changing Speed retimes position polling. The timer fires every 1000/|speed| ms with a
        /// floor of 33 ms, and at speed 0 once per second.
        /// </summary>
        public double Speed
        {
            get
            {
                return _speed;
            }
            set
            {
                // Values with a magnitude of 1000 or more are silently ignored, and no
                // notification or cancellation happens.
                if (value >= ONE_SECOND_IN_MILLISECONDS || value <= -ONE_SECOND_IN_MILLISECONDS)
                {
                    return;
                }

                _speed = value;
                if (_speed == 0)
                {
                    if (_pullPositionTimer != null)
                    {
                        _pullPositionTimer.Interval = Math.Abs(ONE_SECOND_IN_MILLISECONDS);
                        _pullPositionTimer.Enabled = true;
                    }
                }
                else
                {
                    if (_pullPositionTimer != null)
                    {
                        // Example: 8x gives 125 ms, 0.125x gives 8000 ms, and 64x gives 15.6 ms,
                        // which is raised to 33 ms.
                        var interval = Math.Abs(ONE_SECOND_IN_MILLISECONDS / _speed);
                        if (interval < 33)
                        {
                            interval = 33;
                        }

                        _pullPositionTimer.Interval = interval;
                        _pullPositionTimer.Enabled = true;
                    }
                }

                // Runs even when the value is unchanged, so any speed assignment ends a
                // rebuffering block.
                CancelRebuffering();
                SpeedChanged();
                RaisePropertyChanged(() => Speed);
            }
        }

        protected virtual void SpeedChanged()
        {
        }

        #region Feedback
        /// <summary>
        /// Raises the feedback event if anyone subscribed, then always calls the subclass hook.
        /// </summary>
        public void FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback playbackCommandFeedback)
        {
            if (PlaybackCommandFeedbackChanged != null)
            {
                PlaybackCommandFeedbackChanged(playbackCommandFeedback);
            }

            CurrentFeedbackChanged(playbackCommandFeedback);
        }

        protected virtual void CurrentFeedbackChanged(PlaybackCommandFeedback playbackCommandFeedback)
        {
        }
        #endregion

        #region Disposable
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The timer is nulled so that the Speed setter's null checks skip it after
                // disposal.
                if (_pullPositionTimer != null)
                {
                    _pullPositionTimer.Dispose();
                    _pullPositionTimer = null;
                }

                _playbackRequestSequencer.Dispose();
            }
        }
        #endregion

        public virtual DateTime Position
        {
            get
            {
                return _position;
            }
            set
            {
                // Notifies only on change. Timer ticks that read the same time raise nothing.
                if (_position != value)
                {
                    _position = value;
                    NotifyPropertyChanged("Position");
                    PositionChanged();
                }
            }
        }

        protected virtual void PositionChanged()
        {
            // While live, position changes update bindings but do not raise PositionChangedEvent.
            if (CurrentVcrMode != VcrMode.NotSet && PositionChangedEvent != null)
            {
                PositionChangedEvent(Position);
            }
        }

        /// <summary>
        /// Gets or sets whether the playback manager is in control of playback.  When not in control,
        /// the timer does not pull the playback position from the streamer.
        /// </summary>
        public virtual bool IsInControl
        {
            get
            {
                return _isInControl;
            }
            // Setting false makes the timer stop refreshing Position, and setting true resumes it
            // on the next tick.
            set
            {
                if (_isInControl != value)
                {
                    _isInControl = value;
                    NotifyPropertyChanged("IsInControl");
                }
            }
        }

        protected virtual void PlaybackGroupCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            UpdateAllowFrameStepping();
        }

        /// <summary>
        /// Recomputed on every membership change. An empty group disables stepping, even though the
        /// field starts out true.
        /// </summary>
        public void UpdateAllowFrameStepping()
        {
            AllowFrameStepping = PlaybackGroup.Any(iCanDoPlayback => PIPELINES_THAT_CAN_STEP.Contains(iCanDoPlayback.StreamType));
        }

        public virtual string Key
        {
            get
            {
                // Lazily fills an empty key from the hash code. Setting null or empty makes the
                // next read regenerate it.
                if (string.IsNullOrEmpty(_key))
                {
                    _key = GetHashCode().ToString();
                }

                return _key;
            }
            set
            {
                _key = value;
            }
        }

        public bool AllowFrameStepping
        {
            get
            {
                return _allowFrameStepping;
            }
            private set
            {
                _allowFrameStepping = value;
                RaisePropertyChanged(() => AllowFrameStepping);
            }
        }

        /// <summary>
        /// Returns a snapshot copy, so later changes to the group do not affect a caller iterating
        /// over it.
        /// </summary>
        public IReadOnlyList<ICanDoPlayback> GetCurrentMembers()
        {
            return PlaybackGroup.ToList();
        }
    }
}
