using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaborative tab's PTZ change of one cell (its PTZ mode and position), made on the local cell.
    /// </summary>
    public class DigitalPTZOrder : TabControlOrder
    {
        private readonly int _cellIndex;
        private readonly ISerPtzState _ptzState;
        private readonly int _ptzStatus;

        public DigitalPTZOrder(int cellIndex, ISerPtzState ptzState, int ptzStatus)
        {
            _cellIndex = cellIndex;
            _ptzState = ptzState;
            _ptzStatus = ptzStatus;
        }

        public override async Task Execute(TabViewModel tabViewModel)
        {
            var videoCell = GetViewModelByIndex<VideoCellViewModelBase>(_cellIndex, tabViewModel);
            if (videoCell != null)
            {
                await videoCell.RestorePtzState(_ptzStatus, _ptzState);
            }
        }

        public override string ToString()
        {
            return string.Format("DigitalPTZOrder - Cell: {0}, Status: {1}.", _cellIndex, _ptzStatus);
        }
    }
}
