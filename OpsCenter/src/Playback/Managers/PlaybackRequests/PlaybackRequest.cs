/*
 * Base for one playback operation. Run executes the subclass's RunInternal and then completes
 * Task; if the token is already cancelled, it cancels Task without running anything. Subclasses
 * send commands through RunPlaybackCommand, which applies one command to each current member
 * allowed to receive it. PauseInternal pauses every member and can then re-sync them from the real
 * paused time of the master or first member.
 */
using System;
using System.Linq;
using System.Reactive;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Functional.Option;
using Humanizer;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Properties;
using Constants = Dranetia.Phoenix.Common.Constants;
using Unit = System.Reactive.Unit;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public abstract class PlaybackRequest : IPlaybackRequest
    {
        /// <summary>
        /// Completes Task at most once, either with a result after RunInternal returns or as
        /// cancelled through OnCancelled; later Try* calls do nothing.
        /// </summary>
        private readonly TaskCompletionSource<Unit> _sequenceCompletion;
        public TimeSpan Timeout { get; }

        protected IPlaybackRequestAbilities PlaybackAbilities { get; }

        public Task Task
        {
            get { return _sequenceCompletion.Task; }
        }

        public PlaybackRequest(IPlaybackRequestAbilities playbackAbilities)
        {
            PlaybackAbilities = playbackAbilities;
            _sequenceCompletion = new TaskCompletionSource<Unit>();
            // Read once per request. Humanizer's Seconds() turns a setting of 5 into a five-second
            // TimeSpan, which subclasses use to bound their commands.
            Timeout = Settings.Default.VideoOutTimeoutSeconds.Seconds();
        }

        public async Task Run(CancellationToken token)
        {
            // An already cancelled token skips RunInternal entirely and marks Task cancelled
            // instead of completed.
            if (token.IsCancellationRequested)
            {
                OnCancelled();
                return;
            }

            // If RunInternal throws, the exception leaves Run before TrySetResult, so Task is not
            // completed here.
            await RunInternal(token);
            _sequenceCompletion.TrySetResult(Unit.Default);
        }

        protected abstract Task RunInternal(CancellationToken token);

        public virtual void OnCancelled()
        {
            _sequenceCompletion.TrySetCanceled();
        }

        protected async Task RunPlaybackCommand(Func<PlayableWrapper, Task> command, [CallerMemberName]string callerName = "Unknown")
        {
            await PlaybackAbilities.GetCurrentMembers()
                 .SelectAsync(member =>
                 {
                     var controller = member.TucsonController;
                     if (null == controller)
                     {
                         Log.Warn("PlaybackManager.RunPlaybackCommand: null TucsonController");
                         return Task.FromResult(Unit.Default);
                     }

                     member.SetVideoPermissionNotification(PlaybackAbilities.CurrentVcrMode);
                     // Commands are skipped while SuspendCommands is set. They are also skipped
                     // for members lacking PlaybackPermission, unless the mode is Recorded, in
                     // which case every member still gets them.
                     if (PlaybackAbilities.SuspendCommands ||
                         (!member.PlaybackPermission && PlaybackAbilities.CurrentVcrMode != Phoenix.Common.Constants.VcrMode.Recorded))
                     {
                         return Task.FromResult(Unit.Default);
                     }

                     Log.Debug($"Running playback command from {callerName} for {controller.Id}.");
                     // ContinueWith without options runs whether the command succeeded, faulted or
                     // was cancelled, so each member yields a plain Unit and its outcome is not
                     // observed here.
                     return command(new PlayableWrapper(controller)).ContinueWith(t => Task.FromResult(Unit.Default)).Unwrap();
                 });

            PlaybackAbilities.PullPositionTimerLock = null;
        }

        protected async Task PauseInternal(bool isPausedLive, bool syncAfterPause, CancellationToken token)
        {
            await this.RunPlaybackCommand(_ => _.Pause(Instant.FromDateTimeUtc(this.PlaybackAbilities.Position)), "PauseInternal");

            // Sync runs only when requested, not cancelled and not paused live. Each of these
            // checks ends the method with the pause already sent.
            if (!syncAfterPause)
            {
                return;
            }

            if (token.IsCancellationRequested)
            {
                return;
            }

            if (isPausedLive)
            {
                return;
            }

            // The master item is preferred; with none, the first current member is used, and an
            // empty member list ends without sync.
            var master = this.PlaybackAbilities.GetMasterItem()
                         ?? this.PlaybackAbilities.GetCurrentMembers().FirstOrDefault();
            if (master == null)
            {
                Log.Warn("No master item could be found. Sync after pause will not occur.");
                return;
            }

            var itemController = master.TucsonController;
            if (itemController == null)
            {
                Log.Warn("The master item has no Tucson controller. Sync after pause will not occur.");
                return;
            }

            var playableWrapper = new PlayableWrapper(itemController);
            var bestEstimateOfPausePosition = await this.GetBestEstimateOfPausePosition(playableWrapper, token);
            if (token.IsCancellationRequested)
            {
                return;
            }

            // None only logs. A time replays every member from that instant through a Play whose
            // first argument is 0.
            await bestEstimateOfPausePosition.Match(
                      () =>
                      {
                          Log.Warn("No sync occured after pause.");
                          return Task.FromResult(false);
                      },
                      time => this.RunPlaybackCommand(_ => _.Play(new PlayParameter(0, time))));
        }

        private async Task<Option<Instant>> GetBestEstimateOfPausePosition(
            PlayableWrapper playableWrapper,
            CancellationToken cancellationToken)
        {
            // Position is snapshotted before the await so that a seek made while the time is
            // fetched can be detected and yields None.
            var initialPosition = this.PlaybackAbilities.Position;
            var bestEstimateOfPausePosition = Option<Instant>.None;
            var timeOption = await playableWrapper.GetActualPlaybackTime(cancellationToken);
            if (this.PlaybackAbilities.Position == initialPosition)
            {
                timeOption.Match(
                    () => Log.Warn("No time could be retrieved for video."),
                    time =>
                    {
                        // A zero Unix tick value (the 1970 epoch) is treated as no reading and
                        // replaced with the wrapper's current playback time.
                        if (time.ToUnixTimeTicks() == 0)
                        {
                            time = playableWrapper.GetCurrentPlaybackTime();
                        }

                        bestEstimateOfPausePosition = time;
                    });
            }
            else
            {
                Log.Debug(
                    "Time/position was changed since pause was requested. No position sync occured.");
            }

            return bestEstimateOfPausePosition;
        }
    }
}
