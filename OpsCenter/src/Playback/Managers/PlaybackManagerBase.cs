/*
 * Keeps a scrubber view model and the playback core in step, and shares playback state with the
 * members of the playback group. When the scrubber changes SeekToPosition, a seek starts at once.
 * While the user drags, seek requests instead go through a single-subscriber observable that is
 * sampled every 500 ms on its own new-thread scheduler. In the other direction, core changes to
 * speed, feedback, VCR mode and position are copied into the scrubber. Playback state is captured
 * as a snapshot with a derived time window, and restoring one sets each field, re-enters the mode,
 * then pushes the snapshot to each group member.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using GalaSoft.MvvmLight.Messaging;
using Humanizer;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab.CollabTab;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public abstract class PlaybackManagerBase : PlaybackManagerCore, IPlaybackManager
    {
        /// <summary>
        /// Sample emits at most once per window, and only if a poke arrived in it, so a drag
        /// producing dozens of position changes yields roughly two seeks per second.
        /// </summary>
        private static readonly TimeSpan SEEK_TIMER_INTERVAL = 500.Milliseconds();
        /// <summary>
        /// Fallback scope for GetPlaybackState when the scrubber reports zero or none is attached.
        /// </summary>
        protected const double DEFAULT_SCOPE_IN_MINUTES = 60;

        /// <summary>
        /// Poked on each SeekToPosition change during a drag; its only consumer is the sampled
        /// subscription built in the constructor.
        /// </summary>
        private readonly SingleSubscriberObservable _seekObservable = new SingleSubscriberObservable();
        private readonly IDisposable _seekSubscription;

        private bool _allowRestorePlaybackState = true;

        /// <summary>
        /// GetPlaybackState treats a Start or End equal to DateTime.MinValue as unset and derives
        /// that bound from Position instead.
        /// </summary>
        private DateTimeRange _range = DateTimeRange.MinValue;
        public event DateTimeRangeChangedHandler DateTimeRangeChangedEvent;
        public event DateTimeRangeRestrictedHandler DateTimeRangeRestrictedEvent;
        private IPlaybackScrubberViewModel _scrubberViewModel;
        private bool _canChangeRange;
        private bool _isCurrentTimeIndicatorActive;

        /// <summary>
        /// Assigning ScrubberViewModel here goes through the setter, which copies Position and live
        /// state and attaches the change handler. UICommands is built after CollaborationWatcher
        /// because it takes it as an argument.
        /// </summary>
        public PlaybackManagerBase(IPlaybackScrubberViewModel scrubberViewModel, ISchedulerFactory schedulerFactory)
        {
            ScrubberViewModel = scrubberViewModel;
            CanChangeRange = true;
            CollaborationWatcher = new BindingCollaborationWatcher();
            UICommands = new PlaybackCommandManager(this, CollaborationWatcher);

            _seekSubscription = SetUpSeekThrottlingSubscription(schedulerFactory);
        }

        /// <summary>
        /// Seek results are ignored; the seek task is started fire-and-forget. The returned
        /// subscription is disposed in Dispose.
        /// </summary>
        private IDisposable SetUpSeekThrottlingSubscription(ISchedulerFactory schedulerFactory)
        {
            var seekScheduler = schedulerFactory.GetNewThreadScheduler("SetUpSeekThrottlingSubscription");

            return _seekObservable
                   .Sample(SEEK_TIMER_INTERVAL)
                   .ObserveOn(seekScheduler)
                   .Subscribe(p => SeekToCurrentPosition().RunAsync());
        }

        /// <summary>
        /// A null UICommands makes the comparison false, so the seek still proceeds; only an
        /// explicit false from the command manager vetoes it. The second Seek argument is true only
        /// when the user is not dragging. Exceptions are logged rather than rethrown because every
        /// caller starts this via RunAsync without awaiting. ChangeOriginator is set only after a
        /// seek completes without throwing.
        /// </summary>
        private async Task SeekToCurrentPosition()
        {
            try
            {
                if (UICommands?.OnPerformingUserPlaybackAction(UserPlaybackAction.Seek) == false) return;

                await Seek(ScrubberViewModel.Position, !ScrubberViewModel.IsDragging);

                CollaborationWatcher.ChangeOriginator = $"{nameof(PlaybackManagerBase)}.{nameof(SeekToCurrentPosition)}";
            }
            catch (Exception ex)
            {
                Log.WarnException(ex);
            }
        }

        public virtual IPlaybackScrubberViewModel ScrubberViewModel
        {
            get { return _scrubberViewModel; }
            set
            {
                // Reference check prevents attaching the handler twice to the same instance, which
                // would make every seek run twice.
                if (_scrubberViewModel != value)
                {
                    // Remove a listener from the old ViewModel, if there is one.
                    if (_scrubberViewModel != null)
                    {
                        _scrubberViewModel.PropertyChanged -= PlaybackScrubberViewModel_PropertyChanged;
                    }

                    _scrubberViewModel = value;

                    if (_scrubberViewModel != null)
                    {
                        // Syncing happens before the handler is attached, so these assignments
                        // cannot echo back into a seek through this class.
                        _scrubberViewModel.Position = Position;
                        _scrubberViewModel.IsLive = CurrentVcrMode == VcrMode.Live;
                        _scrubberViewModel.PropertyChanged += PlaybackScrubberViewModel_PropertyChanged;
                    }

                    NotifyPropertyChanged(nameof(ScrubberViewModel));
                }
            }
        }

        /// <summary>
        /// The value lives on the scrubber: reads give 0 and writes are dropped while no scrubber
        /// is attached.
        /// </summary>
        public virtual double PlaybackScopeInMinutes
        {
            get => ScrubberViewModel?.ScopeInMinutes ?? 0;
            set
            {
                if ((ScrubberViewModel != null) && (ScrubberViewModel.ScopeInMinutes != value))
                {
                    ScrubberViewModel.ScopeInMinutes = value;
                    NotifyPropertyChanged(nameof(PlaybackScopeInMinutes));
                }
            }
        }

        /// <summary>
        /// Only two properties matter. SeekToPosition is throttled while dragging and immediate
        /// otherwise. For IsLive, only a switch to true while not already Live calls GoLive; the
        /// scrubber clearing IsLive is ignored here.
        /// </summary>
        private void PlaybackScrubberViewModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ScrubberViewModel.SeekToPosition):
                    {
                        if (ScrubberViewModel.IsDragging)
                        {
                            _seekObservable.Poke();
                        }
                        else
                        {
                            SeekToCurrentPosition().RunAsync();
                        }

                        break;
                    }
                case nameof(ScrubberViewModel.IsLive):
                    if (ScrubberViewModel.IsLive && CurrentVcrMode != VcrMode.Live)
                    {
                        GoLive(true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Snapshots the current state and shares it with the group before a playback command runs.
        /// </summary>
        public override void OnPlaybackCommandExecuting()
        {
            var playbackState = GetPlaybackState();
            SetCollaborativePlaybackState(playbackState);
        }

        /// <summary>
        /// A failure on one group member is logged and the loop continues with the rest.
        /// </summary>
        private void SetCollaborativePlaybackState(ISerPlaybackState state)
        {
            foreach (var canDoPlayback in PlaybackGroup)
            {
                try
                {
                    canDoPlayback.CollaborativePlaybackState = state;
                }
                catch (Exception ex)
                {
                    Log.WarnException("Could not get playback state.", ex);
                }
            }
        }

        /// <summary>
        /// This hook and the two after it only forward core changes into the scrubber and do
        /// nothing when none is attached.
        /// </summary>
        protected override void SpeedChanged()
        {
            if (ScrubberViewModel != null)
            {
                ScrubberViewModel.Speed = Speed;
            }
        }

        protected override void CurrentFeedbackChanged(PlaybackCommandFeedback playbackCommandFeedback)
        {
            if (ScrubberViewModel != null)
            {
                ScrubberViewModel.CurrentFeedbackChanged(playbackCommandFeedback);
            }
        }

        protected override void CurrentVcrModeChanged()
        {
            if (ScrubberViewModel != null)
            {
                ScrubberViewModel.IsLive = CurrentVcrMode == VcrMode.Live;
            }
        }

        /// <summary>
        /// The handler is removed before the scrubber is disposed; setting the property to null
        /// then removes it again harmlessly and raises a change notification. Unregister drops
        /// every Messenger registration held by this instance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                _seekSubscription.Dispose();

                if (ScrubberViewModel != null)
                {
                    ScrubberViewModel.PropertyChanged -= PlaybackScrubberViewModel_PropertyChanged;
                    ScrubberViewModel.Dispose();
                    ScrubberViewModel = null;
                }

                GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
            }
        }

        protected override void PositionChanged()
        {
            base.PositionChanged();

            // Auto-enter Live mode when sufficiently close to "Live", and at Fast Forward > 1x
            if (CurrentVcrMode != VcrMode.Live && Speed > 1 && IsWithinLiveThreshold(Position))
            {
                GoLive(true);
            }
            
            // Skipped while dragging so core position updates do not pull the scrubber away from
            // where the user is holding it.
            if (ScrubberViewModel != null && !ScrubberViewModel.IsDragging)
            {
                ScrubberViewModel.Position = Position;
            }
        }

        public virtual bool GetClipExistsAtPosition(DateTime position, string dataSourceId)
        {
            return ScrubberViewModel != null && ScrubberViewModel.GetClipExistsAtPosition(position, dataSourceId);
        }

        /// <summary>
        /// Example: Range unset, Position 10:00, scope 0 becomes 60, giving start 09:00 and end
        /// 10:00. If Position is DateTime.MinValue, start stays MinValue, because AddMinutes with a
        /// negative value would throw ArgumentOutOfRangeException.
        /// </summary>
        public virtual ISerPlaybackState GetPlaybackState()
        {
            var timestamp = Position;
            var scope = PlaybackScopeInMinutes == 0 ? DEFAULT_SCOPE_IN_MINUTES : PlaybackScopeInMinutes;
            var startPlayback = Range.Start != DateTime.MinValue
                ? Range.Start
                : (timestamp == DateTime.MinValue ? timestamp : timestamp.AddMinutes(-scope));
            var endPlayback = Range.End != DateTime.MinValue ? Range.End : timestamp;
            var playParameters = CurrentPlayParameter;

            ISerPlaybackState playbackState = new SerPlaybackState(
                                            CurrentVcrMode,
                                            Speed,
                                            Position,
                                            startPlayback,
                                            endPlayback,
                                            scope,
                                            playParameters,
                                            false);
            return playbackState;
        }

        /// <summary>
        /// Returns false without side effects when restores are disabled or the state is null. Any
        /// exception is logged at debug level and also yields false, possibly after some fields
        /// have already been set. Scope, range and position are applied before the mode so the
        /// re-entry commands see them. A VcrMode outside the five handled cases skips the re-entry
        /// step.
        /// </summary>
        public virtual async Task<bool> RestorePlaybackState(ISerPlaybackState playbackState)
        {
            if (!AllowRestorePlaybackState)
            {
                return false;
            }

            var restoreSucceed = false;

            if (playbackState != null)
            {
                try
                {
                    PullPositionTimerLock = DateTime.MaxValue;
                    PlaybackScopeInMinutes = playbackState.PlaybackScopeInMinutes;
                    Range = new DateTimeRange(playbackState.StartRange, playbackState.EndRange);
                    Position = playbackState.Timestamp;

                    await SetCurrentVcrModeAsync(playbackState.VcrMode);
                    Speed = playbackState.Speed;

                    // if restored play parameter is NULL, leave current play parameter alone
                    CurrentPlayParameter = playbackState.PlayParameter ?? CurrentPlayParameter;

                    // Leave and enter mode again to force a reset the current speed.
                    // Which is not the same as "AlreadyAtSpeed."
                    switch (playbackState.VcrMode)
                    {
                        case VcrMode.Pause:
                            await Pause(false);
                            break;
                        case VcrMode.Play:
                            await Play(false);
                            break;
                        case VcrMode.FastReverse:
                        case VcrMode.FastForward:
                            await Play(playbackState.Speed, false);
                            break;
                        case VcrMode.Live:
                            await GoLive(false);
                            break;
                    }

                    // JIRA PX-9176: The commands above update the playback state with default information.
                    // Fix this by waiting until after the playback state is done being restored, and then restoring the playback state
                    SetCollaborativePlaybackState(playbackState);

                    restoreSucceed = true;
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                }
            }

            return restoreSucceed;
        }

        /// <summary>
        /// Defaults to true; when set to false, RestorePlaybackState returns false immediately.
        /// </summary>
        public bool AllowRestorePlaybackState
        {
            get { return _allowRestorePlaybackState; }
            set { _allowRestorePlaybackState = value; }
        }

        /// <summary>
        /// Equality uses Equals, so an equal range raises no notification. The setter does not
        /// raise DateTimeRangeChangedEvent; subclasses call FireDateTimeRangeChangedEvent for that.
        /// </summary>
        public virtual DateTimeRange Range
        {
            get { return _range; }
            set
            {
                if (!_range.Equals(value))
                {
                    _range = value;
                    NotifyPropertyChanged(nameof(Range));
                }
            }
        }

        public virtual bool IsCurrentTimeIndicatorActive
        {
            get { return _isCurrentTimeIndicatorActive; }
            set
            {
                if (_isCurrentTimeIndicatorActive != value)
                {
                    _isCurrentTimeIndicatorActive = value;
                    NotifyPropertyChanged(nameof(IsCurrentTimeIndicatorActive));
                }
            }
        }

        public virtual bool CanChangeRange
        {
            get { return _canChangeRange; }
            set
            {
                if (_canChangeRange != value)
                {
                    _canChangeRange = value;
                    NotifyPropertyChanged(nameof(CanChangeRange));
                }
            }
        }

        /// <summary>
        /// Passes the current Range; no-op without subscribers.
        /// </summary>
        protected void FireDateTimeRangeChangedEvent()
        {
            if (DateTimeRangeChangedEvent != null)
            {
                DateTimeRangeChangedEvent(Range);
            }
        }

        /// <summary>
        /// Handlers receive the current Range first and the requested one second; the requested
        /// range is always logged, even with no subscribers.
        /// </summary>
        protected void FireDateTimeRangeRestrictedEvent(DateTimeRange desiredRange)
        {
            Log.Debug($"desired range = {desiredRange}");
            if (DateTimeRangeRestrictedEvent != null)
            {
                DateTimeRangeRestrictedEvent(Range, desiredRange);
            }
        }

        /// <summary>
        /// Feedback is raised before the jump starts. Without a scrubber, no feedback is given and
        /// a completed task is returned; the next method follows the same pattern.
        /// </summary>
        public virtual Task JumpToPreviousClipAsync(bool giveUserFeedback = false)
        {
            if (ScrubberViewModel != null)
            {
                if (giveUserFeedback)
                {
                    FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.PreviousClip);
                }

                return ScrubberViewModel.JumpToPreviousClipAsync();
            }

            return Task.FromResult(0);
        }

        public virtual Task JumpToNextClipAsync(bool giveUserFeedback = false)
        {
            if (ScrubberViewModel != null)
            {
                if (giveUserFeedback)
                {
                    FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.NextClip);
                }

                return ScrubberViewModel.JumpToNextClipAsync();
            }

            return Task.FromResult(0);
        }

        public BindingCollaborationWatcher CollaborationWatcher { get; }
        public IPlaybackCommands UICommands { get; }

        /// <summary>
        /// False when the playback group is empty.
        /// </summary>
        public bool HasPlaybackPermission => PlaybackGroup.Any(p => p.PlaybackPermission);
    }
}
