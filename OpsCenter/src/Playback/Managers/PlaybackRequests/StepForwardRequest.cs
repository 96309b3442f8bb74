/*
 * Steps forward by one real frame instead of a fixed time. After StepRequest's preparation, only
 * the master (or first) member advances a frame, its actual time is read back into the shared
 * Position, and every permitted member is then stepped to that instant. It overrides StepRequest's
 * RunInternal, so the whole sequence runs under one Timeout.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class StepForwardRequest : StepRequest
    {
        protected override Phoenix.Common.Constants.VcrMode Mode => Phoenix.Common.Constants.VcrMode.StepByFrameForward;
        protected override DecoderOperation DecoderOperation => DecoderOperation.Decode;
        protected override Func<IPlaybackController, Instant, Task> StepAction => (c, i) => Task.CompletedTask;

        private bool _isSteppingMaster = false;

        public StepForwardRequest(IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            try
            {
                // Timeout bounds the entire sequence, not each command. A timeout, or a
                // cancellation thrown by the token checks, is logged and swallowed.
                await StepForwardSequence(token).TimeoutAfter(Timeout);
            }
            catch (TimeoutException)
            {
                Log.Warn("Step-forward timed out");
            }
            catch (OperationCanceledException)
            {
                Log.Warn("Step-forward was cancelled.");
            }
        }

        private async Task StepForwardSequence(CancellationToken token)
        {
            await PrepareStep(token);
            // Without a master item the first current member is used. An empty list, or a member
            // without a controller, ends the step after the pause and mode change have already
            // happened.
            var master = PlaybackAbilities.GetMasterItem() ?? PlaybackAbilities.GetCurrentMembers().FirstOrDefault();
            if (master?.TucsonController == null)
            {
                Log.Warn("Can't step forward without a controller");
                return;
            }


            // Only this member advances here; the others follow at the time it reports.
            await master.TucsonController.PlaybackController.StepFrameForward();
            token.ThrowIfCancellationRequested();

            var playableWrapper = new PlayableWrapper(master.TucsonController);
            var positionResult = await playableWrapper.GetActualPlaybackTime(token);
            // If no time comes back, Position and the other members stay as they are.
            if (!positionResult.HasValue)
            {
                Log.Warn($"Failed to get current position after step-by-frame.");
                return;
            }

            token.ThrowIfCancellationRequested();

            PlaybackAbilities.Position = positionResult.Value.ToDateTimeUtc();
            await RunPlaybackCommand(p => p.StepForward(positionResult.Value));
        }

        protected override Task<long> GetStepIncrement(CancellationToken token)
        {
            return Task.FromResult(0L);
        }
    }
}
