/*
 * Pauses playback. It records whether the current play parameter was live, sets Pause mode and
 * speed 0, and replaces the play parameter with a paused one at the current position. It then
 * signals the command and passes the recorded live flag to PauseInternal.
 */
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.UI.Cell;
using System;
using Dranetia.Phoenix.DataTypes.Extensions;
using Dranetia.Phoenix.UI.Tucson;
using Dranetia.Phoenix.DataTypes.Streaming;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class PauseRequest : PlaybackRequest
    {
        private readonly IPlaybackRequestAbilities _playbackAbilities;

        public PauseRequest(IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
            _playbackAbilities = playbackAbilities;
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            // Read before the play parameter is overwritten below, because afterwards it would
            // describe the paused state and no longer tell whether playback was live.
            var isLive = _playbackAbilities.CurrentPlayParameter.IsLive();

            await _playbackAbilities.SetCurrentVcrModeAsync(VcrMode.Pause);
            _playbackAbilities.Speed = 0;
            // Speed is zeroed first, so the new parameter carries speed 0 at the current Position.
            _playbackAbilities.CurrentPlayParameter = new PlayParameter(_playbackAbilities.Speed, _playbackAbilities.Position, DateTime.UtcNow);

            _playbackAbilities.OnPlaybackCommandExecuting();

            await PauseInternal(isLive, true, token);
        }
    }
}
