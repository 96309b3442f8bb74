using System.Threading.Tasks;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaborative tab's cell that went from an overlay plug-in back to plain video: the local cell becomes a
    /// video cell and shows the source with the cell's playback state.
    /// </summary>
    public class OverlayPluginToVideoCellOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly string _dataSourceId;
        private readonly ISerPlaybackState _playbackState;

        public OverlayPluginToVideoCellOrder(int cellIndex, string dataSourceId, ISerPlaybackState playbackState)
        {
            _cellIndex = cellIndex;
            _dataSourceId = dataSourceId;
            _playbackState = playbackState;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            tabViewModel.SwapCellTypeForVideoCell(GetViewModelByIndex<CellViewModelBase>(_cellIndex, tabViewModel), _playbackState);
            return tabViewModel.LoadVideo(GetViewModelByIndex<CellViewModelBase>(_cellIndex, tabViewModel), _dataSourceId, false, false,
                _playbackState, false, VideoRotation.Rotation0);
        }
    }
}
