/*
 * Common sequence for frame stepping: make sure playback is paused, switch to the subclass's mode
 * with speed 0, and move the shared Position by the subclass's increment in milliseconds. It then
 * records a matching play parameter and runs StepAction on every permitted member with the new
 * position as anchor. Timeouts and cancellations end the step with a log entry instead of an
 * exception.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public abstract class StepRequest : PlaybackRequest
    {
        protected abstract Phoenix.Common.Constants.VcrMode Mode { get; }
        protected abstract DecoderOperation DecoderOperation { get; }
        protected abstract Func<IPlaybackController, Instant, Task> StepAction { get; }
        protected abstract Task<long> GetStepIncrement(CancellationToken token);

        public StepRequest(IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
        }

        protected async Task PrepareStep(CancellationToken token)
        {
            // Only a mode other than paused or stepping triggers a full PauseRequest first, so
            // repeated steps do not pause again.
            if (PlaybackAbilities.CurrentVcrMode != Phoenix.Common.Constants.VcrMode.Paused
                && PlaybackAbilities.CurrentVcrMode != Phoenix.Common.Constants.VcrMode.StepByFrameBackward
                && PlaybackAbilities.CurrentVcrMode != Phoenix.Common.Constants.VcrMode.StepByFrameForward)
            {
                await new PauseRequest(PlaybackAbilities).Run(token);
            }

            await PlaybackAbilities.SetCurrentVcrModeAsync(Mode);
            PlaybackAbilities.Speed = 0;

            token.ThrowIfCancellationRequested();
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            try
            {
                await PrepareStep(token);

                var increment = await GetStepIncrement(token);
                Log.Debug($"Step increment: {increment}.");

                token.ThrowIfCancellationRequested();

                // Example: Position 12:00:01.000 with an increment of -500 gives 12:00:00.500; an
                // increment of 0 leaves it unchanged.
                PlaybackAbilities.Position = PlaybackAbilities.Position.AddMilliseconds(increment);

                // Built after Position is moved so the parameter carries the new position, with
                // Speed already set to 0 by PrepareStep.
                PlaybackAbilities.CurrentPlayParameter = new PlayParameter(PlaybackAbilities.Speed, PlaybackAbilities.Position, DateTime.UtcNow,
                    DecoderOperation, 1);

                PlaybackAbilities.OnPlaybackCommandExecuting();

                // Captured once so every member gets the same anchor even if Position changes
                // while commands run.
                var anchor = Instant.FromDateTimeUtc(PlaybackAbilities.Position);
                await RunPlaybackCommand(p => StepAction(p, anchor).TimeoutAfter(Timeout));
            }
            catch (TimeoutException)
            {
                Log.Error("Step timed out waiting for the operation to complete.");
            }
            catch (OperationCanceledException)
            {
                Log.Warn("Step was cancelled. Probably due to an error during a command.");
            }
        }
    }
}
