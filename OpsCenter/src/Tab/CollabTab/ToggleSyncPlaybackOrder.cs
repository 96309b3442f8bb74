using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>A collaborative tab's cell that joined or left the sync group: the local cell does the same.</summary>
    public class ToggleSyncPlaybackOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly bool _isInSyncGroup;

        public ToggleSyncPlaybackOrder(int cellIndex, bool isInSyncGroup)
        {
            _cellIndex = cellIndex;
            _isInSyncGroup = isInSyncGroup;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            var cell = GetViewModelByIndex<VideoCellViewModelBase>(_cellIndex, tabViewModel);
            if (cell?.CellInfo != null && cell.CellInfo.IsInSyncGroup != _isInSyncGroup)
            {
                cell.ToggleSyncPlaybackGroup();
            }

            return Task.CompletedTask;
        }
    }
}
