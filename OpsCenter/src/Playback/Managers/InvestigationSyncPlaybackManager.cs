/*
 * Keeps the timeline window (Range) of an investigation playback group aligned with the playback
 * position, and handles jumps to a given time or to the previous or next clip. A one-second timer
 * calls UpdateStartEndRange, which re-centres Range on the position in a way that depends on the
 * VCR mode. A one-minute timer re-fires the range-changed event while playback is within one scope
 * of now. The _inLiveRange and _canCallDateTimeRangeChanged flags are shared between these paths
 * and the Range setter. They stop range-changed events from repeating while playback stays in the
 * recent zone.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;
using Timer = System.Timers.Timer;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class InvestigationSyncPlaybackManager : SyncPlaybackManager
    {
        private const double AUTO_GOLIVE_BUFFER_SECONDS = 60;

        /// <summary>
        /// Created by InitializeTimers and ticks every second to run UpdateStartEndRange; Dispose
        /// sets it to null.
        /// </summary>
        private Timer _updateRangeTimer;
        /// <summary>
        /// Created by InitializeTimers and ticks every minute to re-fire the range-changed event
        /// while playback is recent.
        /// </summary>
        private Timer _dateTimeRangeTimer;

        //
        // This flag is used to indicate that the time range is within
        // real-time plus or minus the latencies (server and client).
        //
        // See UpdateStartEndRange for logic that clears this flag.
        //
        private bool _inLiveRange;
        /// <summary>
        /// Cleared around Range assignments to mute FireDateTimeRangeChangedEvent, and always set
        /// back to true afterwards.
        /// </summary>
        private bool _canCallDateTimeRangeChanged = true;

        public InvestigationSyncPlaybackManager(IPlaybackScrubberViewModel scrubberViewModel, IClipManager clipManager,
                                                ISchedulerFactory schedulerFactory)
            : base(scrubberViewModel, clipManager, schedulerFactory)
        {
            // Runs without being awaited, so the mode switch may not have finished when the
            // constructor returns.
            SetCurrentVcrModeAsync(VcrMode.Investigate).RunAsync();
            Speed = 0;
            // This goes through the override setter below, so a changed value also runs
            // UpdateStartEndRange(true), which returns early unless IsInControl.
            PlaybackScopeInMinutes = 60.0;
        }

        protected override void CurrentVcrModeChanged()
        {
            base.CurrentVcrModeChanged();

            RaisePropertyChanged(() => IsCurrentTimeIndicatorActive);
        }

        public override DateTimeRange Range
        {
            get { return base.Range; }
            set
            {
                // Equal ranges are ignored, so assigning the same range again raises no property
                // or range-changed events.
                if (base.Range != value)
                {
                    // An unspecified DateTimeKind is stamped as UTC, because every range built in
                    // this class comes from UTC times.
                    base.Range = value.SpecifyKindIfUnspecified(DateTimeKind.Utc);
                    RaisePropertyChanged(() => IsCurrentTimeIndicatorActive);

                    if (_canCallDateTimeRangeChanged)
                    {
                        FireDateTimeRangeChangedEvent();
                    }
                }
            }
        }

        /// <summary>
        /// The null checks let this be called repeatedly without adding timers, and let it rebuild
        /// them after Dispose has cleared them.
        /// </summary>
        public override void InitializeTimers()
        {
            base.InitializeTimers();

            if (_dateTimeRangeTimer == null)
            {
                _dateTimeRangeTimer = new Timer(ONE_MINUTE_IN_MILLISECONDS);
                _dateTimeRangeTimer.Elapsed += DateTimeRangeTimer_Elapsed;
                _dateTimeRangeTimer.Start();
            }

            if (_updateRangeTimer == null)
            {
                _updateRangeTimer = new Timer(ONE_SECOND_IN_MILLISECONDS);
                _updateRangeTimer.Elapsed += UpdateRangeTimer_Elapsed;
                _updateRangeTimer.Start();
            }
        }

        /// <summary>
        /// Re-centres the window only when the target enters the outer quarter at either edge. For
        /// example, with a 60-minute range the buffer is 15 minutes: a target 10 minutes after
        /// Start gives a new range of target ±30 minutes (half the scope each side), while a target
        /// in the middle 30 minutes leaves Range alone. It always returns true.
        /// </summary>
        protected override bool UpdateRange(DateTime targetPosition)
        {
            //The position is outside the current range, inspect if it is outside the 25%
            //buffer area of the scope and reassign if necessary, prevents constant recalculating.
            var buffer = TimeSpan.FromTicks(Range.Duration.Ticks / 4);
            if (targetPosition < Range.Start.Add(buffer) ||
                targetPosition > Range.End.Subtract(buffer))
            {
                Range = new DateTimeRange(targetPosition.AddMinutes(-PlaybackScopeInMinutes / 2),
                                                 targetPosition.AddMinutes(PlaybackScopeInMinutes / 2));
            }

            return true;
        }

        public override Task GoLive(bool giveUserFeedback = false)
        {
            var now = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
            // Moves the window onto the current UTC time before the base class switches to live
            // playback.
            UpdateRange(now);
            return base.GoLive(giveUserFeedback);
        }

        /// <summary>
        /// When the range may change, the window is placed by how far the target lies behind now,
        /// with the elapsed time rounded to whole minutes. Example with a 60-minute scope: a target
        /// 90 minutes ago gives target ±30 minutes. A target 20 minutes ago, or one in the future
        /// (negative elapsed time), gives a window from 60 minutes ago up to now.
        /// </summary>
        public override Task JumpToTime(DateTime positionUtc)
        {
            if (CanChangeRange)
            {
                var now = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
                var elapsedTime = (now - positionUtc);
                var sessionDuration = Math.Round(elapsedTime.TotalMinutes, 0, MidpointRounding.AwayFromZero);
                if (sessionDuration > PlaybackScopeInMinutes)
                {
                    var dateTimeStart = positionUtc.AddMinutes(-PlaybackScopeInMinutes / 2);
                    var dateTimeEnd = positionUtc.AddMinutes(PlaybackScopeInMinutes / 2);
                    Range = new DateTimeRange(dateTimeStart, dateTimeEnd);
                }
                else if (sessionDuration <= PlaybackScopeInMinutes)
                {
                    Range = new DateTimeRange(now.AddMinutes(-PlaybackScopeInMinutes), now);
                }
            }

            // The base jump runs whether or not the range was adjusted.
            return base.JumpToTime(positionUtc);
        }

        /// <summary>
        /// Despite the variable name, the event fires when the playback time is less than one scope
        /// behind now, or ahead of it. This keeps listeners refreshing while the window is near
        /// real time.
        /// </summary>
        private void DateTimeRangeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IsInControl)
            {
                return;
            }

            var now = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
            var position = GetCurrentPlaybackTime();
            var isInThePast = (now - position).TotalMinutes < PlaybackScopeInMinutes;
            if (isInThePast && _canCallDateTimeRangeChanged)
            {
                FireDateTimeRangeChangedEvent();
            }
        }

        /// <summary>
        /// Events from System.Timers.Timer can arrive on a thread-pool thread, so this handler and
        /// UpdateStartEndRange may run alongside calls from other threads.
        /// </summary>
        private void UpdateRangeTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!IsInControl)
            {
                return;
            }

            UpdateStartEndRange();
        }

        /// <summary>
        /// The first check repeats the timer handler's guard because the PlaybackScopeInMinutes
        /// setter also calls this method directly, with forceUpdate true.
        /// </summary>
        private void UpdateStartEndRange(bool forceUpdate = false)
        {
            if (!IsInControl)
            {
                return;
            }

            var now = DateTime.SpecifyKind(DateTime.UtcNow, DateTimeKind.Utc);
            var position = GetCurrentPlaybackTime();
            var isOutOfRange = IsPositionOutOfRange(position);
            if (CurrentVcrMode == VcrMode.Live)
            {
                // On the first tick inside the live zone _inLiveRange is still false, so the range
                // change fires its event; on later ticks the flag mutes it.
                _canCallDateTimeRangeChanged = !_inLiveRange;

                // In Live mode the window follows the playback time on every tick, centred on it,
                // whether or not it is out of range.
                Range = new DateTimeRange(position.AddMinutes(-PlaybackScopeInMinutes / 2),
                                          position.AddMinutes(PlaybackScopeInMinutes / 2));

                Position = position;

                _canCallDateTimeRangeChanged = true;
                _inLiveRange = true;
            }
            // In greater investigative range with seek position.
            else if (CurrentVcrMode == VcrMode.Investigate)
            {
                // Investigate mode measures against the Position property (the seek position), not
                // the playback time read above.
                var sequenceTime = Position;

                var timeSinceSequenceTime = now - sequenceTime;

                if (timeSinceSequenceTime.TotalMinutes < PlaybackScopeInMinutes)
                {
                    _canCallDateTimeRangeChanged = !_inLiveRange;

                    // Inside the recent zone the window only moves when the position nears an edge
                    // or an update is forced.
                    if (isOutOfRange || forceUpdate)
                    {
                        var dateTimeRange = new DateTimeRange(sequenceTime.AddMinutes(-PlaybackScopeInMinutes / 2),
                            sequenceTime.AddMinutes(PlaybackScopeInMinutes / 2));
                        if (CanChangeRange)
                        {
                            Range = dateTimeRange;
                        }
                        else
                        {
                            // When the range may not change, listeners get the proposed range
                            // through the restricted event instead.
                            FireDateTimeRangeRestrictedEvent(dateTimeRange);
                        }
                    }

                    _canCallDateTimeRangeChanged = true;
                    _inLiveRange = true;
                    return;
                }

                // position is past the end of the past range?
                var range = new DateTimeRange(sequenceTime.AddMinutes(-PlaybackScopeInMinutes / 2),
                    sequenceTime.AddMinutes(PlaybackScopeInMinutes / 2));
                // Older than one scope: the window is re-centred only when it differs from the
                // proposed one and the position is near an edge. Clearing _inLiveRange means that
                // returning to the recent zone fires the range-changed event again.
                if (Range != range && isOutOfRange)
                {
                    if (CanChangeRange)
                    {
                        Range = range;
                        _inLiveRange = false;
                    }
                    else
                    {
                        FireDateTimeRangeRestrictedEvent(range);
                    }
                }
            }
            else // Any other mode
            {
                // Other modes use the same recent-zone logic as Investigate, but measure against
                // the playback time.
                var timeSinceSequenceTime = now - position;

                if (timeSinceSequenceTime.TotalMinutes < PlaybackScopeInMinutes)
                {
                    // Turn off DateTimeRangeChanged event for the below Range.
                    _canCallDateTimeRangeChanged = !_inLiveRange;

                    if (isOutOfRange || forceUpdate)
                    {
                        Range = new DateTimeRange(position.AddMinutes(-PlaybackScopeInMinutes / 2),
                                                  position.AddMinutes(PlaybackScopeInMinutes / 2));
                    }

                    _canCallDateTimeRangeChanged = true;
                    _inLiveRange = true;
                    return;
                }

                if (Position != position)
                {
                    Log.Debug($"{Position} != {position}");
                    isOutOfRange = IsPositionOutOfRange(position);
                }

                var range2 = new DateTimeRange(position.AddMinutes(-PlaybackScopeInMinutes / 2),
                    position.AddMinutes(PlaybackScopeInMinutes / 2));

                var duration = Range.Duration;
                // True when the window length drifts more than one minute from the scope. For
                // example, after the scope changes from 60 to 30 minutes, a 60-minute range
                // differs by 30 and gets re-centred even with the position mid-window.
                bool rangeOutsideScopeLength = Math.Abs(duration.TotalMinutes - PlaybackScopeInMinutes) > 1.0;
                if (Range != range2 && (isOutOfRange || rangeOutsideScopeLength))
                {
                    if (CanChangeRange)
                    {
                        Range = range2;
                        _inLiveRange = false;
                    }
                    else
                    {
                        FireDateTimeRangeRestrictedEvent(range2);
                    }
                }
            }
        }

        private bool IsPositionOutOfRange(DateTime position)
        {
            // A position counts as out of range when it lies in the outer sixth at either edge,
            // boundaries included. With a 60-minute range the middle 40 minutes count as in range.
            var buffer = TimeSpan.FromTicks(Range.Duration.Ticks / 6);
            var start = Range.Start.Add(buffer);
            var end = Range.End.Subtract(buffer);

            //In the live range we only need 2% buffer on the right side of the indicator.
            if (CurrentVcrMode == VcrMode.Live)
            {
                // In Live mode the right margin shrinks to 2% of the duration: 72 seconds for a
                // 60-minute range. The left margin stays at one sixth.
                end = Range.End.AddTicks((long)(Range.Duration.Ticks * -0.02));
            }

            var isOutOfRange = position <= start || position >= end;

            if (isOutOfRange)
            {
                Log.Debug($"Yes: position={position.ToLocalTime()} Range={Range}");
            }

            return isOutOfRange;
        }

        /// <summary>
        /// Stops and unhooks both timers before the base class is disposed. Setting them to null
        /// lets InitializeTimers create new ones.
        /// </summary>
        public override void Dispose()
        {
            if (_dateTimeRangeTimer != null)
            {
                _dateTimeRangeTimer.Stop();
                _dateTimeRangeTimer.Elapsed -= DateTimeRangeTimer_Elapsed;
                _dateTimeRangeTimer = null;
            }

            if (_updateRangeTimer != null)
            {
                _updateRangeTimer.Stop();
                _updateRangeTimer.Elapsed -= UpdateRangeTimer_Elapsed;
                _updateRangeTimer = null;
            }

            base.Dispose();
        }

        public override double PlaybackScopeInMinutes
        {
            get { return base.PlaybackScopeInMinutes; }
            set
            {
                // A new scope forces UpdateStartEndRange to rebuild the window even when the
                // position is not near an edge.
                if (base.PlaybackScopeInMinutes != value)
                {
                    base.PlaybackScopeInMinutes = value;
                    UpdateStartEndRange(true);
                }
            }
        }

        /// <summary>
        /// Clip bounds are inclusive at both ends. With an ID, only the first cell whose
        /// DataSource.ID matches (case-sensitive) is checked, and the method returns false if no
        /// such cell or view model exists. Without an ID, any cell's clips may match.
        /// </summary>
        public override bool GetClipExistsAtPosition(DateTime position, string dataSourceId = null)
        {
            if (!string.IsNullOrEmpty(dataSourceId))
            {
                var vcvm = SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                    .FirstOrDefault(vcvm2 => vcvm2.DataSource != null && string.Equals(dataSourceId, vcvm2.DataSource.ID));

                return (vcvm != null && vcvm.DataSourceViewModel != null &&
                        vcvm.DataSourceViewModel.Clips.Any(clip => clip.StartTime <= position && clip.EndTime >= position));
            }
            else
            {
                return SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                    .Where(vcvm => vcvm.DataSourceViewModel != null)
                    .Select(vcvm => vcvm.DataSourceViewModel.Clips)
                    .Any(clips => clips.Any(clip => clip.StartTime <= position && clip.EndTime >= position));
            }
        }

        /// <summary>
        /// The local search takes, for each cell, the latest clip starting strictly before
        /// Position, then the latest of those. Only when none is found does it query the clip
        /// manager for cloud clips for every cell with a data source. The chosen clip's StartTime
        /// goes through JumpToTime, so Range is adjusted too.
        /// </summary>
        public override async Task JumpToPreviousClipAsync(bool giveUserFeedback = false)
        {
            if (giveUserFeedback)
            {
                // give user feedback.
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.JumpToPreviousClip);
            }

            //Search through already provided clips for a prev clip
            var previousClip = SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                .Where(vcvm => vcvm.DataSourceViewModel != null)
                .Select(vcvm => vcvm.DataSourceViewModel.Clips)
                .Select(clips => clips.Where(c => c.StartTime < Position).OrderByDescending(c => c.StartTime).FirstOrDefault())
                .Where(c => c != null)
                .OrderByDescending(c => c.StartTime)
                .FirstOrDefault();

            //If nothing is found, perform a data request for previous clips.
            if (previousClip == null)
            {
                previousClip = (await SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                    .Where(vcvm => vcvm.DataSource != null)
                    .SelectAsync(async vcvm => await _clipManager.GetPreviousClipAsync(vcvm.DataSource, Position, ClipType.CloudOnly)))
                    .Where(c => c != null)
                    .OrderByDescending(c => c.StartTime)
                    .FirstOrDefault();
            }

            if (previousClip != null)
            {
                await JumpToTime(previousClip.StartTime);
            }
            else
            {
                Log.Debug("No previous clip found.");
            }
        }

        /// <summary>
        /// This mirrors JumpToPreviousClipAsync. It takes the earliest clip starting strictly after
        /// Position, locally first and then through the clip manager's cloud-only query. Nothing
        /// happens beyond a debug log when neither search finds a clip.
        /// </summary>
        public override async Task JumpToNextClipAsync(bool giveUserFeedback = false)
        {
            if (giveUserFeedback)
            {
                // give user feedback.
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.JumpToNextClip);
            }

            //Search through already provided clips for a next clip
            var nextClip = SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                .Where(vcvm => vcvm.DataSourceViewModel != null)
                .Select(vcvm => vcvm.DataSourceViewModel.Clips)
                .Select(clips => clips.Where(c => c.StartTime > Position).OrderBy(c => c.StartTime).FirstOrDefault())
                .Where(c => c != null)
                .OrderBy(c => c.StartTime)
                .FirstOrDefault();

            //If nothing is found, perform a data request for next clips.
            if (nextClip == null)
            {
                nextClip = (await SyncPlaybackGroup.OfType<VideoCellViewModelBase>()
                    .Where(vcvm => vcvm.DataSource != null)
                    .SelectAsync(async vcvm => await _clipManager.GetNextClipAsync(vcvm.DataSource, Position, ClipType.CloudOnly)))
                    .Where(c => c != null)
                    .OrderBy(c => c.StartTime)
                    .FirstOrDefault();
            }

            if (nextClip != null)
            {
                await JumpToTime(nextClip.StartTime);
            }
            else
            {
                Log.Debug("No next clip found.");
            }
        }
    }
}
