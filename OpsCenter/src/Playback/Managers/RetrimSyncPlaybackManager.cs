/*
 * Replaces previous-clip and next-clip navigation for the retrim tab. When CanChangeRange is true,
 * it seeks to the start or end of Range and pauses again unless it is playing. Otherwise it works
 * against the view model's RetrimClip: it restarts that clip, or it passes navigation to the
 * export view model's previous or next retrim clip command when that command can execute.
 * ViewModel must be set before the clip branches run, because they dereference it.
 */
using System;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.UI.Exports;
using Dranetia.Phoenix.UI.Core.Components.TimelineControl;

namespace Dranetia.Phoenix.UI.Playback.Managers
{
    public class RetrimSyncPlaybackManager : InvestigationSyncPlaybackManager
    {
        private RetrimTabViewModel _viewModel;
        /// <summary>
        /// Example: the clip starts at 10:00:00. A position of 10:00:00.5 is not later than start
        /// plus one second, so previous navigation moves to the prior clip if one exists; at
        /// 10:00:02 the current clip restarts instead.
        /// </summary>
        private static TimeSpan CLIP_START_BUFFER = TimeSpan.FromSeconds(1);

        public RetrimSyncPlaybackManager(IPlaybackScrubberViewModel scrubberViewModel, IClipManager clipManager, ISchedulerFactory schedulerFactory) : base(scrubberViewModel, clipManager, schedulerFactory)
        {
        }

        public RetrimTabViewModel ViewModel
        {
            get
            {
                return _viewModel;
            }
            set
            {
                // A change is raised only when a different reference is assigned.
                if (_viewModel != value)
                {
                    _viewModel = value;
                    NotifyPropertyChanged(nameof(ViewModel));
                }
            }
        }

        public override async Task JumpToPreviousClipAsync(bool giveUserFeedback = false)
        {
            if (giveUserFeedback)
            {
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.Earliest);
            }

            if (CanChangeRange)
            {
                await Seek(Range.Start);
                // After the seek, Pause(false) is issued without feedback unless the mode is
                // already Play.
                if (CurrentVcrMode != VcrMode.Play)
                {
                    await Pause(false);
                }
            }
            else if (Position > _viewModel.RetrimClip.Start.Add(CLIP_START_BUFFER))
            {
                await Seek(_viewModel.RetrimClip.Start);
                await Play(false);
            }
            else if (_viewModel.ExportViewModel.PreviousRetrimClipCommand.CanExecute(_viewModel.RetrimClip))
            {
                // This branch does no seek and no play; the export command does the navigation.
                _viewModel.ExportViewModel.PreviousRetrimClipCommand.Execute(_viewModel.RetrimClip);
            }
            else
            {
                // With no previous clip available, the current clip restarts from its start and
                // plays, the same as the buffer case above.
                await Seek(_viewModel.RetrimClip.Start);
                await Play(false);
            }
        }

        public override async Task JumpToNextClipAsync(bool giveUserFeedback = false)
        {
            if (giveUserFeedback)
            {
                FirePlaybackCommandFeedbackChangedEvent(PlaybackCommandFeedback.Latest);
            }

            if (CanChangeRange)
            {
                await Seek(Range.End);
                if (CurrentVcrMode != VcrMode.Play)
                {
                    await Pause(false);
                }
            }
            else if (_viewModel.ExportViewModel.NextRetrimClipCommand.CanExecute(_viewModel.RetrimClip))
            {
                _viewModel.ExportViewModel.NextRetrimClipCommand.Execute(_viewModel.RetrimClip);
            }
            else
            {
                // With no next clip available, playback moves to the end of the current clip and
                // pauses unless it is already playing.
                await Seek(_viewModel.RetrimClip.End);
                if (CurrentVcrMode != VcrMode.Play)
                {
                    await Pause(false);
                }
            }
        }
    }
}
