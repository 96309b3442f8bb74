using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>A collaborative tab's change of synchronized playback, made on the local tab's sync group.</summary>
    public class SyncPlaybackVideoControlOrder : TabControlOrder
    {
        private readonly ISerPlaybackState _playbackState;

        public SyncPlaybackVideoControlOrder(PlayParameter playParameter, ISerPlaybackState playbackState)
        {
            _playbackState = playbackState;
            if (_playbackState != null && playParameter != null)
            {
                _playbackState.PlayParameter = playParameter;
            }
        }

        public override Task Execute(TabViewModel tabViewModel) =>
            tabViewModel.CurrentSyncPlaybackManager?.RestorePlaybackState(_playbackState) ?? Task.CompletedTask;
    }
}
