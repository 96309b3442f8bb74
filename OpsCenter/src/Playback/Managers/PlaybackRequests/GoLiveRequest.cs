/*
 * Switches playback to live mode. It updates the shared playback state first (VCR mode Live, speed
 * 0, position set to the current UTC time, and a live play parameter built from the configured
 * LiveBuffer setting). It then signals that a command is executing and finally asks the base class
 * to run GoLive on the playback controller.
 */
using System;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Playback;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tucson;

namespace Dranetia.Phoenix.UI.Playback.Managers.PlaybackRequests
{
    public class GoLiveRequest : PlaybackRequest
    {
        private readonly IPlaybackRequestAbilities _playbackAbilities;

        public GoLiveRequest(IPlaybackRequestAbilities playbackAbilities) : base(playbackAbilities)
        {
            _playbackAbilities = playbackAbilities;
        }

        protected override async Task RunInternal(CancellationToken token)
        {
            await _playbackAbilities.SetCurrentVcrModeAsync(VcrMode.Live);
            _playbackAbilities.Speed = 0.0;
            _playbackAbilities.Position = DateTime.UtcNow;
            Log.Debug("Go live.");

            _playbackAbilities.CurrentPlayParameter = Dranetia.Phoenix.DataTypes.Streaming.PlayParameter.CreateLivePlayParameter(Dranetia.Phoenix.UI.Tucson.Properties.Settings.Default.LiveBuffer);
            // The state is written before this notification, so listeners read the live values.
            // SyncPlaybackManager's override, for example, snapshots GetPlaybackState here and
            // raises SyncPlaybackCommandExecuted.
            _playbackAbilities.OnPlaybackCommandExecuting();

            await RunPlaybackCommand(playbackController => playbackController.GoLive());
        }
    }
}
