using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Streaming;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaborative tab's playback change of one cell (play, pause, jump, speed), made on the local cell.
    /// </summary>
    public class VideoControlOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly ISerPlaybackState _playbackState;

        public VideoControlOrder(int cellIndex, PlayParameter playParameter, ISerPlaybackState playbackState)
        {
            _cellIndex = cellIndex;
            _playbackState = playbackState;
            if (_playbackState != null && playParameter != null)
            {
                _playbackState.PlayParameter = playParameter;
            }
        }

        public override async Task Execute(TabViewModel tabViewModel)
        {
            var videoCell = GetViewModelByIndex<VideoCellViewModelBase>(_cellIndex, tabViewModel);
            if (videoCell == null || _playbackState == null)
            {
                return;
            }

            videoCell.CollaborativePlaybackState = _playbackState;
            var playbackManager = videoCell.GetCurrentPlaybackManager();
            if (playbackManager != null)
            {
                await playbackManager.RestorePlaybackState(_playbackState);
            }
        }
    }
}
