using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A source that a collaborative tab's cell shows, loaded into the local tab's cell at the same place, with the
    /// cell's playback state and rotation; the change is not sent back to the other workstations.
    /// </summary>
    public class LoadVideoOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly string _dataSourceId;
        private readonly ISerPlaybackState _playbackState;
        private readonly bool _autoMaximize;
        private readonly VideoRotation _rotation;

        public LoadVideoOrder(int cellIndex, string dataSourceId, ISerPlaybackState playbackState, bool autoMaximize, VideoRotation rotation)
        {
            _cellIndex = cellIndex;
            _dataSourceId = dataSourceId;
            _playbackState = playbackState;
            _autoMaximize = autoMaximize;
            _rotation = rotation;
        }

        public override Task Execute(TabViewModel tabViewModel) =>
            tabViewModel.LoadVideo(GetViewModelByIndex<CellViewModelBase>(_cellIndex, tabViewModel), _dataSourceId, _autoMaximize, false,
                _playbackState, false, _rotation);
    }
}
