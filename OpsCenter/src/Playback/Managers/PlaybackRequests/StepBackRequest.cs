/*
 * Steps every permitted member backward in half-second jumps. StepRequest moves the shared
 * Position by the negative increment and then calls StepBackward on each member with the new
 * position as anchor.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using NodaTime;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class StepBackRequest : StepRequest
    {
        const long STEP_BACK_INCREMENT_IN_MILLISECONDS = 500;

        protected override Phoenix.Common.Constants.VcrMode Mode => Phoenix.Common.Constants.VcrMode.StepByFrameBackward;
        /// <summary>
        /// Reverse decoding is recorded in the play parameter that StepRequest builds.
        /// </summary>
        protected override DecoderOperation DecoderOperation => DecoderOperation.DecodeReverse;
        protected override Func<IPlaybackController, Instant, Task> StepAction => StepBack;

        public StepBackRequest(IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
        }

        private Task StepBack(IPlaybackController playbackController, Instant anchor)
        {
            return playbackController.StepBackward(anchor);
        }

        protected override Task<long> GetStepIncrement(CancellationToken token)
        {
            // The increment is negative, so Position 12:00:01.000 becomes 12:00:00.500 after one
            // step.
            return Task.FromResult(-STEP_BACK_INCREMENT_IN_MILLISECONDS);
        }
    }
}
