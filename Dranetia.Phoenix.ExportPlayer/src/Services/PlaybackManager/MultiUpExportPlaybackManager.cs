/*
 * Keeps several side-by-side export cells in step by driving every loaded cell's playback
 * controller from one shared scrubber. A clip change in any cell recomputes the combined span
 * (earliest start to latest end) and redraws the scrubber's clip bars. It also gives the cell a
 * play parameter copied from a loaded cell so it joins in step. A periodic task on the UI
 * scheduler moves the scrubber to the playback time of the first loaded cell that has a
 * controller. Drag, drag-stop and seek observables turn scrubber input back into play requests.
 * Clip-change handling and these subscriptions exist only after Initialize, and Dispose or
 * Unsubscribe removes them.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.ExportPlayer.DataTypes;
using Dranetia.Phoenix.ExportPlayer.ViewModels;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.UI.Tucson.Core;
using TimeoutException = System.TimeoutException;

namespace Dranetia.Phoenix.ExportPlayer.Services.PlaybackManager
{
    public class MultiUpExportPlaybackManager : ExportPlaybackManagerBase
    {
        /// <summary>
        /// Keyed by cell Id: one-shot watchers that reset a cell's controller once the scrubber
        /// passes its clip's start. AddOrUpdate disposes a replaced watcher, so each cell has at
        /// most one.
        /// </summary>
        private readonly ConcurrentDictionary<Guid, IDisposable> _startTimeSubscriptions = new ConcurrentDictionary<Guid, IDisposable>();
        private readonly IEnumerable<ExportCellViewModel> _viewModels;
        private readonly IClock _clock;
        private readonly IScheduler _scheduler;

        /// <summary>
        /// Start as Disposable.Empty so Unsubscribe can dispose them before CreateSubscriptions has
        /// assigned real subscriptions.
        /// </summary>
        private IDisposable _dragSubscription = Disposable.Empty;
        private IDisposable _seekSubscription = Disposable.Empty;
        private IDisposable _dragStoppedSubscription = Disposable.Empty;
        private IDisposable _updateScrubberSchedule = Disposable.Empty;

        /// <summary>
        /// Sample emits the latest drag position once per interval, so dragging seeks at most twice
        /// a second.
        /// </summary>
        private static readonly TimeSpan SEEK_TIMER_INTERVAL = TimeSpan.FromMilliseconds(500);
        /// <summary>
        /// Period of UpdateScrubberPosition while the scrubber follows playback.
        /// </summary>
        private static readonly TimeSpan SCRUBBER_UPDATE_PERIOD = TimeSpan.FromMilliseconds(250);
        /// <summary>
        /// Bound on every single controller call made through DoPlayback.
        /// </summary>
        private static readonly TimeSpan PLAYBACK_OPERATION_TIMEOUT = TimeSpan.FromSeconds(5);

        /// <summary>
        /// PlaybackSpeed starts at 1, so the first play/pause command takes the pause branch.
        /// Scrubber updates run on the UI scheduler from the factory.
        /// </summary>
        public MultiUpExportPlaybackManager(IEnumerable<ExportCellViewModel> viewModels, IDispatcher dispatcher, ISchedulerFactory schedulerFactory, IClock clock)
            : base(dispatcher)
        {
            _viewModels = viewModels;
            PlaybackSpeed = 1.0;
            _scheduler = schedulerFactory.GetUIScheduler();
            _clock = clock;
        }

        public bool IsFileOpened
        {
            // Evaluated on each read; true as soon as any one cell has a file loaded.
            get { return _viewModels.Any(viewModel => viewModel.IsFileLoaded); }
        }

        public override Task StopPlayer()
        {
            // Clears every cell, loaded or not, and completes when all clears finish.
            return Task.WhenAll(_viewModels.Select( vm => vm.ClearClip()));
        }

        public override ExportClipFileInfo CurrentExportClipFileInfo { get; set; }

        public override void Dispose()
        {
            base.Dispose();
            Unsubscribe();
        }

        /// <summary>
        /// CreateSubscriptions calls this first, so re-initializing replaces the start watchers,
        /// timer, scrubber subscriptions and ClipChanged handlers rather than adding a second set.
        /// </summary>
        public void Unsubscribe()
        {
            _startTimeSubscriptions.ForEach(kvp =>
            {
                kvp.Value.Dispose();
            });
            _startTimeSubscriptions.Clear();
            _updateScrubberSchedule.Dispose();
            _dragSubscription.Dispose();
            _dragStoppedSubscription.Dispose();
            _seekSubscription.Dispose();

            _viewModels.ForEach(vm => vm.ClipChanged -= MultiUpClipChanged);
        }

        public override void Initialize()
        {
            base.Initialize();
            CreateSubscriptions();
        }

        /// <summary>
        /// Speed 0 means paused. Any nonzero speed, reverse included, leads to a pause, and play
        /// always resumes at 1x rather than at the earlier speed.
        /// </summary>
        protected override async Task ExecutePlayPauseCommand()
        {
            if (PlaybackSpeed == 0)
            {
                await Play(1);
            }
            else
            {
                await Pause();
            }
        }

        protected override Task ExecuteFastForwardCommand()
        {
            // The base class's speed list picks the step after the current speed. Play then
            // restarts every cell at it from the scrubber position.
            var newSpeed = FASTFORWARD_SPEEDS.Next(PlaybackSpeed);
            return Play(newSpeed);
        }

        protected override Task ExecuteFastReverseCommand()
        {
            var newSpeed = FASTREVERSE_SPEEDS.Next(PlaybackSpeed);
            return Play(newSpeed);
        }

        /// <summary>
        /// Drops the cell's old start watcher, then recomputes the span. If the scrubber now lies
        /// outside the span, the timer is stopped, the scrubber snaps to ClipStart, playback
        /// restarts there at the current speed, and the timer restarts. A new clip then gets a play
        /// parameter and a start watcher before the VCR mode, IsFileOpened and scrubber bars
        /// refresh.
        /// </summary>
        private void MultiUpClipChanged(object sender, ClipChangedEventArgs args)
        {
            IDisposable subscription;
            _startTimeSubscriptions.TryRemove(args.CellId, out subscription);
            subscription?.Dispose();

            UpdateDuration();

            if (ScrubberViewModel.Position > ScrubberViewModel.ClipEnd || ScrubberViewModel.Position < ScrubberViewModel.ClipStart)
            {
                // Stopped first so a pending tick cannot overwrite the snapped position with the
                // old controller time.
                _updateScrubberSchedule.Dispose();
                ScrubberViewModel.Position = ScrubberViewModel.ClipStart;
                // Fire-and-forget; Play reads the scrubber position before its first await, so it
                // starts from the ClipStart just set.
                Play(PlaybackSpeed).RunAsync();
                ScheduleScrubberUpdate();
            }

            if (args.NewClipFileInfo != null)
            {
                args.AddPlayParameter = GetPlayParameterForNewClip(args.NewClipFileInfo);
                WatchForClipStart(args.CellId, args.NewClipFileInfo);
            }

            UpdateCurrentVcrMode();

            NotifyPropertyChanged(nameof(IsFileOpened));
            UpdateScrubberClips();
        }

        private void UpdateScrubberClips()
        {
            // Rebuilt from scratch: one bar for each loaded cell's current clip.
            ScrubberViewModel.ClearClipsToDraw();
            var sources =
                GetLoadedViewModels()
                .Select(vm => vm.CurrentClip)
                .ToList();

            foreach (var clip in sources)
            {
                ScrubberViewModel.AddClipToDraw(clip);
            }

            ScrubberViewModel.Redraw();
        }

        private void WatchForClipStart(Guid cellId, ExportClipFileInfo clip)
        {
            var clipStartTime = clip.Metadata.StartTime;
            // A clip that has already started by the scrubber position needs no watcher.
            if (clipStartTime <= ScrubberViewModel.Position)
            {
                return;
            }

            // Fires once (Take(1)) on the first Position change past the clip start. With a clip
            // starting at 10:00:05 and the scrubber at 10:00:00, a tick that sets 10:00:05.25
            // resets that cell's controller once.
            var subscription =
                ScrubberViewModel.PropertyChangedObservable
                .Where(propChangedArgs => propChangedArgs.PropertyName == nameof(ScrubberViewModel.Position) && ScrubberViewModel.Position > clipStartTime)
                .Take(1)
                .Subscribe(propChangedArgs =>
                {
                    // Looked up at fire time because the cell may have been unloaded since the
                    // watcher was made.
                    var viewModel = _viewModels.FirstOrDefault( vm => vm.Id == cellId);
                    if (viewModel == null || !viewModel.IsFileLoaded)
                    {
                        return;
                    }

                    viewModel.TucsonController.Reset();
                });

            _startTimeSubscriptions.AddOrUpdate(cellId, subscription, (id, existingSub) =>
            {
                existingSub.Dispose();
                return subscription;
            });
        }

        /// <summary>
        /// Copies the first loaded cell's last requested parameter so a newly loaded cell plays at
        /// the same speed and timeline. With no such cell, it plays at 1x from the clip's own
        /// start, anchored at the current clock time.
        /// </summary>
        private PlayParameter GetPlayParameterForNewClip(ExportClipFileInfo info)
        {
            var viewToUseForPlayParameter =
                GetLoadedViewModels()
                .FirstOrDefault(vm => vm.TucsonController != null);

            if (viewToUseForPlayParameter == null)
            {
                return new PlayParameter(
                    1,
                    Instant.FromDateTimeUtc(info.Metadata.StartTime),
                    _clock.GetCurrentInstant());
            }

            return viewToUseForPlayParameter.TucsonController.PlaybackController.LastRequestedPlayParameter.MakeCopy();
        }

        private void UpdateDuration()
        {
            // With no file loaded the previous span and Duration are left as they were.
            if (!IsFileOpened)
            {
                return;
            }

            // Example: cell A holds 10:00–10:05 and cell B holds 10:03–10:10, giving ClipStart
            // 10:00, ClipEnd 10:10 and a Duration of 10 minutes.
            var fileStart = _viewModels.Where(vm => vm.CurrentClip != null).Min(vm => vm.CurrentClip.Metadata.StartTime);
            var fileEnd = _viewModels.Where(vm => vm.CurrentClip != null).Max(vm => vm.CurrentClip.Metadata.EndTime);
            Duration = fileEnd - fileStart;
            ScrubberViewModel.ClipStart = fileStart;
            ScrubberViewModel.ClipEnd = fileEnd;
        }

        public Task NextClip()
        {
            // A null target (no controller or no later clip) means no seek happens.
            return GoToTime(GetDateTimeOfNextClip());
        }

        public Task PreviousClip()
        {
            return GoToTime(GetDateTimeOfPreviousClip());
        }

        public Task GoToEndOfPreviousClip()
        {
            var viewModel =
                GetLoadedViewModels()
                .FirstOrDefault(vm => vm.TucsonController != null);

            if (viewModel == null)
            {
                // We don't have a camera to use to determine the position
                return Task.CompletedTask;
            }

            var currentPosition = CurrentPlaybackPosition(viewModel);

            // Latest clip end strictly before the playback position. At 10:07 with ends 10:05 and
            // 10:10, the target is 10:05.
            var clipEnds = GetLoadedViewModels().Select(vm => Instant.FromDateTimeUtc(vm.CurrentClip.Metadata.EndTime)).Where(endTime => endTime < currentPosition).OrderByDescending(s => s);
            if (!clipEnds.Any())
            {
                return Task.CompletedTask;
            }

            var previousEnd = clipEnds.First().ToDateTimeUtc();

            return GoToTime(previousEnd);
        }

        public async Task PerformPlayWithCurrentPlaySpeed()
        {
            await Play(PlaybackSpeed);
        }

        /// <summary>
        /// The scrubber is set first because the seek replays from the scrubber position.
        /// </summary>
        private async Task GoToTime(DateTime? startTime)
        {
            if (startTime != null)
            {
                ScrubberViewModel.Position = startTime.Value;
                await SeekToCurrentScrubberPosition();
            }
        }

        public DateTime? GetDateTimeOfNextClip()
        {
            var viewModel =
                GetLoadedViewModels()
                .FirstOrDefault(vm => vm.TucsonController != null);
            if (viewModel == null)
            {
                // We don't have a camera to use to determine the position
                return null;
            }

            var currentPosition = CurrentPlaybackPosition(viewModel).ToDateTimeUtc();

            // Take all loaded views that are all the way to the right of the position in the timeline, and then select the earliest one.
            // We do this so we don't continually move to clips that are just next to the current one.
            var rightOf = _viewModels.Where(vm => vm.CurrentClip != null && currentPosition.CompareTo(vm.CurrentClip.Metadata.StartTime) < 0);
            if (rightOf.Count() > 0)
            {
                return rightOf.Min(vm => vm.CurrentClip.Metadata.StartTime);
            }

            return null;
        }

        public DateTime? GetDateTimeOfPreviousClip()
        {
            var viewModel =
                GetLoadedViewModels()
                .FirstOrDefault(vm => vm.TucsonController != null);

            if (viewModel == null)
            {
                // We don't have a camera to use to determine the position
                return null;
            }

            var currentPosition = CurrentPlaybackPosition(viewModel);

            // Starts strictly before the playback position, newest first; the query is re-run on
            // each use below.
            var clipStarts = GetLoadedViewModels().Select(vm => Instant.FromDateTimeUtc(vm.CurrentClip.Metadata.StartTime)).Where(startTime => startTime < currentPosition).OrderByDescending(s => s);
            if (!clipStarts.Any())
            {
                return null;
            }

            if (clipStarts.Count() == 1)
            {
                return clipStarts.First().ToDateTimeUtc();
            }
            var closest = clipStarts.First();

            // Within speed seconds (truncated to int; paused counts as 1) after the closest start,
            // that start is skipped so repeated presses move further back. At 1x with starts 10:00
            // and 10:05: position 10:05:00.8 gives 10:00, position 10:06 gives 10:05.
            var speed = PlaybackSpeed == 0 ? 1 : PlaybackSpeed;
            IEnumerable<Instant> candidates = clipStarts;
            if (currentPosition <= closest + NodaTime.Duration.FromSeconds((int)speed))
            {
                candidates = clipStarts.Skip(1);
            }

            var previousStart = candidates.First().ToDateTimeUtc();

            return previousStart;
        }

        /// <summary>
        /// While the last request is paused the controller time is not advancing, so the scrubber
        /// position is used. Otherwise the time is projected from the play parameter and the clock.
        /// </summary>
        private Instant CurrentPlaybackPosition(ExportCellViewModel viewModel)
        {
            var param = viewModel.TucsonController.PlaybackController.LastRequestedPlayParameter;
            if (param.IsPaused())
            {
                return Instant.FromDateTimeUtc(ScrubberViewModel.Position);
            }

            return param.GetCurrentPlaybackTime(_clock);
        }

        /// <summary>
        /// Runs every tick and after each step. Skipped while dragging so it does not fight the
        /// user's hand.
        /// </summary>
        private void UpdateScrubberPosition()
        {
            if (ScrubberViewModel.IsDragging)
            {
                return;
            }

            var viewModel =
                GetLoadedViewModels()
                .FirstOrDefault(vm => vm.TucsonController != null);

            if (viewModel == null)
            {
                return;
            }

            // The bound check uses the position set by the previous tick. Past the end, or before
            // the start in reverse, the scrubber is clamped and speed set to 0. The seek then
            // becomes Play(0), which queues a paused frame at the clamped time.
            if (ScrubberViewModel.Position >= ScrubberViewModel.ClipEnd)
            {
                ScrubberViewModel.Position = ScrubberViewModel.ClipEnd;
                PlaybackSpeed = 0;
                UpdateCurrentVcrMode();
                SeekToCurrentScrubberPosition().RunAsync();
                return;
            }

            if (ScrubberViewModel.Position < ScrubberViewModel.ClipStart)
            {
                ScrubberViewModel.Position = ScrubberViewModel.ClipStart;
                PlaybackSpeed = 0;
                UpdateCurrentVcrMode();
                SeekToCurrentScrubberPosition().RunAsync();
                return;
            }
            ScrubberViewModel.Position = CurrentPlaybackPosition(viewModel).ToDateTimeUtc();
        }

        /// <summary>
        /// Controllers are only told to pause when something is playing. Each cell pauses at the
        /// scrubber time and then queues a paused parameter, with cells in parallel. Speed is set
        /// to 0 in both cases.
        /// </summary>
        private async Task Pause()
        {
            var viewModels = GetLoadedViewModels();
            var pausePosition = Instant.FromDateTimeUtc(ScrubberViewModel.Position);
            var queueParam = new PlayParameter(0, pausePosition, _clock.GetCurrentInstant(), DecoderOperation.Pause);

            if (PlaybackSpeed != 0)
            {
                await Task.WhenAll(
                    viewModels
                    .Select(async viewModel =>
                    {
                        await DoPlayback(viewModel,
                            playbackController => playbackController.Pause(pausePosition));

                        await DoPlayback(viewModel,
                            playbackController => playbackController.Queue(queueParam));
                    }));
            }

            PlaybackSpeed = 0;
            UpdateCurrentVcrMode();
        }

        /// <summary>
        /// For each loaded cell: pause first if playing, queue a paused parameter that resumes at
        /// speed (1 when speed is 0), then play if speed is nonzero. Example: Play(0) while at 2x
        /// pauses, queues speed 0 with resume 1, and skips play.
        /// </summary>
        private async Task Play(double speed)
        {
            try
            {
                var viewModels = GetLoadedViewModels();
                var playPosition = Instant.FromDateTimeUtc(ScrubberViewModel.Position);
                var playParam = new PlayParameter(speed, playPosition, _clock.GetCurrentInstant());
                var queueParam = playParam.MakeCopy();
                queueParam.Speed = 0;
                queueParam.ResumeSpeed = speed == 0 ? 1 : speed;

                Func<ExportCellViewModel, Task> playAction =
                    async viewModel =>
                    {
                        // Reads the old speed, because PlaybackSpeed is only updated after all
                        // cells finish.
                        if (PlaybackSpeed != 0)
                        {
                            await DoPlayback(viewModel,
                                playbackController => playbackController.Pause(playPosition));
                        }

                        await DoPlayback(viewModel,
                            playbackController => playbackController.Queue(queueParam));

                        if (speed != 0)
                        {
                            await DoPlayback(viewModel,
                                playbackController => playbackController.Play(playParam));
                        }
                    };

                // Issues the play command across all tucson controllers.
                await viewModels.ForEachTask(vm => playAction(vm));
                PlaybackSpeed = speed;
                UpdateCurrentVcrMode();
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }
        }

        /// <summary>
        /// A materialized snapshot, so the set of cells stays fixed while a caller works through
        /// it.
        /// </summary>
        private List<ExportCellViewModel> GetLoadedViewModels()
        {
            return
                _viewModels
                    .Where(vm => vm.IsFileLoaded)
                    .ToList();
        }

        private void CreateSubscriptions()
        {
            Unsubscribe();
            _viewModels.ForEach(vm => vm.ClipChanged += MultiUpClipChanged);
            ScheduleScrubberUpdate();

            // Drag seeks run on a new thread and replay from the scrubber position at the current
            // speed.
            _dragSubscription =
                ScrubberViewModel.DragPositionObservable
                    .Sample(SEEK_TIMER_INTERVAL)
                    .ObserveOn(NewThreadScheduler.Default)
                    .Subscribe(position =>
                    {
                        SeekToCurrentScrubberPosition().RunAsync();
                    });

            // Once a drag ends the position has jumped, so the start watchers are rebuilt against
            // it.
            _dragStoppedSubscription =
                ScrubberViewModel.PropertyChangedObservable
                    .Where(propArgs => propArgs.PropertyName == nameof(ScrubberViewModel.IsDragging) && !ScrubberViewModel.IsDragging)
                    .Subscribe(propArgs =>
                    {
                        RebuildStartTimeSubscriptions();
                    });

            _seekSubscription =
                ScrubberViewModel.SeekToPositionObservable
                    .Subscribe(position =>
                    {
                        // Ignored mid-drag, since the sampled drag subscription is already
                        // seeking.
                        if (ScrubberViewModel.IsDragging)
                        {
                            return;
                        }

                        SeekToCurrentScrubberPosition().RunAsync();
                        RebuildStartTimeSubscriptions();
                    });
        }

        private void ScheduleScrubberUpdate()
        {
            // Does not dispose an earlier schedule; callers dispose it first (Unsubscribe, or the
            // clip-change branch).
            _updateScrubberSchedule = _scheduler.SchedulePeriodic(SCRUBBER_UPDATE_PERIOD, UpdateScrubberPosition);
        }

        /// <summary>
        /// Old watchers were made relative to the previous position. Rebuilding for each loaded
        /// cell lets WatchForClipStart skip clips that have now begun.
        /// </summary>
        private void RebuildStartTimeSubscriptions()
        {
            _startTimeSubscriptions.ForEach(kvp =>
            {
                kvp.Value.Dispose();
            });
            _startTimeSubscriptions.Clear();
            _viewModels
                .Where(vm => vm.IsFileLoaded)
                .ForEach(vm =>
                {
                    WatchForClipStart(vm.Id, vm.CurrentClip);
                });
        }

        /// <summary>
        /// A seek is a replay from the scrubber at unchanged speed; at speed 0 it only queues a
        /// paused frame there.
        /// </summary>
        private Task SeekToCurrentScrubberPosition()
        {
            return Play(PlaybackSpeed);
        }

        protected override Task ExecuteStepBackwardCommand()
        {
            // Backward steps target 500 ms before the scrubber: 10:00:10.000 steps to
            // 10:00:09.500.
            const long increment = -500;
            return ExecuteStepCommand(increment, StepBackward);
        }

        protected override async Task ExecuteStepForwardCommand()
        {
            // First the master cell advances one frame and moves the scrubber to that frame's
            // time. Then every cell steps forward to the new scrubber time (increment 0).
            await ExecuteStepCommand(0, StepMasterByFrame);
            await ExecuteStepCommand(0, StepForward);
        }

        /// <summary>
        /// operationName is filled by CallerMemberName and only used in debug logs. After stepping,
        /// UpdateScrubberPosition clamps the scrubber to the span or resyncs it from the
        /// controller.
        /// </summary>
        private async Task ExecuteStepCommand(long increment, Func<IPlaybackController, Instant, Task> stepFunction, [System.Runtime.CompilerServices.CallerMemberName] string operationName = "")
        {
            if (PlaybackSpeed != 0)
            {
                await Pause();
            }

            await Step(increment, stepFunction, operationName);
            UpdateScrubberPosition();

            UpdateCurrentVcrMode();
        }

        public override void OnPositionChanged(double position)
        {
        }

        /// <summary>
        /// Step calls this once per loaded cell, but only the master's controller acts. The master
        /// is the first loaded cell with an existing recording, and stepToTime is unused. Without
        /// video detail the scrubber keeps its position.
        /// </summary>
        private async Task StepMasterByFrame(IPlaybackController playbackController, Instant stepToTime)
        {
            var viewModels = GetLoadedViewModels();
            var master = viewModels.FirstOrDefault(viewModel => viewModel.IsExistingRecording);
            if (playbackController != master?.TucsonController?.PlaybackController)
            {
                return;
            }
            await playbackController.StepFrameForward();
            await master.TucsonController.UpdateVideoInformation(CancellationToken.None);
            var detail = master.TucsonController.GetVideoDetail();
            ScrubberViewModel.Position = detail?.LastFrameTime.ToDateTimeUtc() ?? ScrubberViewModel.Position;
        }

        private Task StepForward(IPlaybackController playbackController, Instant stepToTime)
        {
            return playbackController.StepForward(stepToTime);
        }

        private Task StepBackward(IPlaybackController playbackController, Instant stepToTime)
        {
            return playbackController.StepBackward(stepToTime);
        }

        /*
         * Helpers
         */

        private async Task Step(long increment, Func<IPlaybackController, Instant, Task> stepFunction, string operationName)
        {
            // Nothing happens unless some loaded cell has an existing recording; that cell
            // supplies the reference position.
            var viewModels = GetLoadedViewModels();
            if (viewModels.Any())
            {
                var viewModel = viewModels.FirstOrDefault(vm => vm.IsExistingRecording);
                if (viewModel != null)
                {
                    Log.Debug($"{operationName}: ");
                    Log.Debug($"Increment: {increment}");
                    // Always compared with StepBackward, so forward steps resync unless the prior
                    // request was a backward step. A run of backward steps keeps moving 500 ms
                    // from the scrubber rather than resyncing each time.
                    if (IsFirstStepInSequence(viewModel, DecoderOperation.StepBackward))
                    {
                        await viewModel.TucsonController.UpdateVideoInformation(CancellationToken.None);
                        var detail = viewModel.TucsonController.GetVideoDetail();
                        ScrubberViewModel.Position = detail?.LastFrameTime.ToDateTimeUtc() ?? ScrubberViewModel.Position;
                        Log.Debug($"    VXDLastFrameTime    ={detail?.LastFrameTime.ToDateTimeUtc():MM/dd/yyyy hh:mm:ss.fff}");
                    }
                    var stepToPosition = ScrubberViewModel.Position.AddMilliseconds(increment);
                    var stepToInstant = Instant.FromDateTimeUtc(stepToPosition);

                    var currentPosition = CurrentPlaybackPosition(viewModel);
                    Log.Debug($"    Controller Position ={currentPosition.ToDateTimeUtc():MM/dd/yyyy hh:mm:ss.fff}");
                    Log.Debug($"    Stepping To         ={stepToPosition:MM/dd/yyyy hh:mm:ss.fff}");
                    Log.Debug($"    Scrubber Position   ={ScrubberViewModel.Position:MM/dd/yyyy hh:mm:ss.fff}");

                    // All loaded cells step in parallel to the same target instant.
                    await Task.WhenAll(viewModels.Select(loadedViewModel =>
                        DoPlayback(loadedViewModel, playbackController => stepFunction(playbackController, stepToInstant))));
                }
            }
        }

        private bool IsFirstStepInSequence(ExportCellViewModel vm, DecoderOperation operation)
        {
            // True when the cell's last requested decoder operation differs from the given one.
            return !(vm.TucsonController.PlaybackController.LastRequestedPlayParameter.DecoderOperation == operation);
        }

        /// <summary>
        /// Cells without a controller are skipped. Cancellations and timeouts are logged and
        /// absorbed so one stalled cell cannot fail a whole WhenAll. Other exceptions reach the
        /// caller.
        /// </summary>
        private async Task DoPlayback(ExportCellViewModel viewModel, Func<IPlaybackController, Task> playbackOperation)
        {
            var tucson = viewModel.TucsonController;
            if (tucson == null)
            {
                return;
            }

            try
            {
                await playbackOperation(tucson.PlaybackController).TimeoutAfter(PLAYBACK_OPERATION_TIMEOUT);
            }
            /* 
             * TaskCanceledException is a subclass of OperationCanceledException which is thrown when the underlying task is cancelled 
             */
            catch (TaskCanceledException)
            {
                Log.Debug($"Task was cancelled for {tucson.Id}.");
            }
            catch (TimeoutException)
            {
                Log.Debug($"Task timed out for {tucson.Id}.");
            }
        }
    }
} 
