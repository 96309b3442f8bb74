using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>A collaborative tab's cell that was emptied: the local cell at the same place is closed.</summary>
    public class CloseCellOrder : TabControlOrder
    {
        private readonly int _cellIndex;

        public CloseCellOrder(int cellIndex)
        {
            _cellIndex = cellIndex;
        }

        public override Task Execute(TabViewModel tabViewModel) =>
            tabViewModel.CloseCell(GetViewModelByIndex<CellViewModelBase>(_cellIndex, tabViewModel));
    }
}
