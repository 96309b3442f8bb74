/*
 * Abstract base for export playback managers. It holds playback speed, duration and VCR mode as
 * bindable properties, and builds five async transport commands whose work derived classes supply
 * through the abstract Execute methods. It passes media length, end-of-media and seek
 * notifications on to the scrubber view model and to event listeners. Speed decides the mode:
 * UpdateCurrentVcrMode maps PlaybackSpeed to a VcrMode and copies the speed to the scrubber, and
 * it runs on the paused, playing and end-reached notifications. Initialize moves both the manager
 * and the scrubber from the field default of 0 to normal speed 1.
 */
using System.Threading.Tasks;
using Common.Command;

namespace Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager
{
    using Dranetia.Phoenix.Common.Commands;
    using Dranetia.Phoenix.Common.Constants;
    using Dranetia.Phoenix.Common.ViewModel;
    using Dranetia.Phoenix.ExportPlayer.DataTypes;
    using Dranetia.Phoenix.ExportPlayer.ViewModels;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    public abstract class ExportPlaybackManagerBase : CommonViewModelBase, IExportPlaybackManager
    {
        /// <summary>
        /// Read-only speed tables for derived classes. Forward multiples run 2 to 128 and leave out
        /// 1, which is normal play, while the reverse table starts at -1. The fractional tables
        /// hold slow-motion rates in each direction.
        /// </summary>
        protected static readonly IList<double> FASTFORWARD_SPEEDS = new ReadOnlyCollection<double>(new List<double>() { 2, 4, 8, 16, 32, 64, 128 });
        protected static readonly IList<double> FASTFORWARD_FRACTIONAL_SPEEDS = new ReadOnlyCollection<double>(new List<double>() { 0.125, 0.25, 0.5 });
        protected static readonly IList<double> FASTREVERSE_SPEEDS = new ReadOnlyCollection<double>(new List<double>() { -1, -2, -4, -8, -16, -32, -64, -128 });
        protected static readonly IList<double> FASTREVERSE_FRACTIONAL_SPEEDS = new ReadOnlyCollection<double>(new List<double>() { -0.125, -0.25, -0.5 });

        public abstract void OnPositionChanged(double position);

        public abstract Task StopPlayer();

        public abstract ExportClipFileInfo CurrentExportClipFileInfo { get; set; }

        /// <summary>
        /// The empty delegate means the event always has an invocation list, so OnEndReached and
        /// OnSeek raise it without a null check even when nothing has subscribed.
        /// </summary>
        public event EventHandler<EndReachedEventArgs> EndReached = delegate { };

        public event EventHandler<DateTime> Seeked = delegate { };

        private double _playbackSpeed;
        private TimeSpan _duration;
        private VcrMode _currentVcrMode;

        /// <summary>
        /// Each command wraps the matching abstract Execute method. The methods are only bound
        /// here, not called, so a derived class's fields may still be unset while this runs.
        /// </summary>
        protected ExportPlaybackManagerBase(Common.Threading.IDispatcher dispatcher)
        {
            ScrubberViewModel = new ExportPlaybackScrubberViewModel(dispatcher);
            FastReverseCommand = new AsyncOneAtATimeCommand(ExecuteFastReverseCommand);
            StepBackwardCommand = new AsyncOneAtATimeCommand(ExecuteStepBackwardCommand);
            PlayPauseCommand = new AsyncOneAtATimeCommand(ExecutePlayPauseCommand);
            StepForwardCommand = new AsyncOneAtATimeCommand(ExecuteStepForwardCommand);
            FastForwardCommand = new AsyncOneAtATimeCommand(ExecuteFastForwardCommand);
        }

        public virtual void Initialize()
        {
            PlaybackSpeed = 1;
            ScrubberViewModel.Speed = 1;
        }

        public virtual void OnStopped()
        {
        }

        public virtual void OnPaused()
        {
            UpdateCurrentVcrMode();
        }

        public virtual void OnPlaying()
        {
            UpdateCurrentVcrMode();
        }

        public ExportPlaybackScrubberViewModel ScrubberViewModel { get; }

        public IAsyncCommand FastReverseCommand { get; }

        public IAsyncCommand StepBackwardCommand { get; }

        public IAsyncCommand PlayPauseCommand { get; }

        public IAsyncCommand StepForwardCommand { get; }

        public IAsyncCommand FastForwardCommand { get; }

        public double PlaybackSpeed
        {
            get { return _playbackSpeed; }
            set { Set(ref _playbackSpeed, value, false); }
        }

        public TimeSpan Duration
        {
            get { return _duration; }
            set { Set(ref _duration, value, false); }
        }

        public VcrMode CurrentVcrMode
        {
            get { return _currentVcrMode; }
            set { Set(ref _currentVcrMode, value, false); }
        }

        /// <summary>
        /// The length is read as ticks and truncated to a long. For example, 600,000,000 with
        /// ClipStart 10:00:00 gives ClipEnd 10:01:00. A repeated report of the same length changes
        /// nothing and leaves the position where it is.
        /// </summary>
        public void OnMediaLengthChanged(double length)
        {
            DateTime clipEnd = ScrubberViewModel.ClipStart.AddTicks((long)length);
            if (ScrubberViewModel.ClipEnd != clipEnd)
            {
                // Update the time line end to be the Clip End
                ScrubberViewModel.ClipEnd = clipEnd;
                // Once the clip end changes, the position goes back to the clip start so that it
                // stays inside the new range.
                ScrubberViewModel.SetPosition(ScrubberViewModel.ClipStart, true);
            }
        }

        protected abstract Task ExecuteStepBackwardCommand();

        protected abstract Task ExecuteFastReverseCommand();

        protected abstract Task ExecutePlayPauseCommand();

        protected abstract Task ExecuteStepForwardCommand();

        protected abstract Task ExecuteFastForwardCommand();

        public virtual void OpenFile(Models.ExportClipModel exportClip)
        {
            
        }

        /// <summary>
        /// The speed is zeroed before UpdateCurrentVcrMode runs, so the mode becomes Pause and the
        /// scrubber shows 0. Listeners still get the rate that was in effect through LastPlaySpeed,
        /// which is 0 when the caller passes none.
        /// </summary>
        public void OnEndReached(double previousRate = 0)
        {
            PlaybackSpeed = 0;
            UpdateCurrentVcrMode();
            EndReached(this, new EndReachedEventArgs { LastPlaySpeed = previousRate });
        }

        public virtual void Dispose()
        {
        }

        /// <summary>
        /// This is virtual, so a derived class can act on a seek before or instead of raising
        /// Seeked.
        /// </summary>
        protected virtual void OnSeek(DateTime seekToTime)
        {
            Seeked(this, seekToTime);
        }

        /// <summary>
        /// Examples: 0 gives Pause, -0.5 or -4 gives FastReverse, 1 gives Play, 4 gives
        /// FastForward. Rates between 0 and 1, such as 0.5, and NaN fall through to the last branch
        /// and also give Pause. The scrubber speed is copied on every path.
        /// </summary>
        protected void UpdateCurrentVcrMode()
        {
            if (PlaybackSpeed == 0)
            {
                CurrentVcrMode = VcrMode.Pause;
            }
            else if (PlaybackSpeed < 0)
            {
                CurrentVcrMode = VcrMode.FastReverse;
            }
            else if (PlaybackSpeed == 1)
            {
                CurrentVcrMode = VcrMode.Play;
            }
            else if (PlaybackSpeed > 1)
            {
                CurrentVcrMode = VcrMode.FastForward;
            }
            else
            {
                CurrentVcrMode = VcrMode.Pause;
            }
            ScrubberViewModel.Speed = PlaybackSpeed;
        }

        public void SeekToStart()
        {
            // SeekToStart does not use ScrubberViewModel.ClipStart. It passes a fixed UTC
            // timestamp through the overridable OnSeek.
            OnSeek(new DateTime(1900, 1, 1, 0, 0, 0, DateTimeKind.Utc));
        }
    }
}
