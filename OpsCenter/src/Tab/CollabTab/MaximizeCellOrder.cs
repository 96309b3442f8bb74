using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.ControlOrder;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaborative tab's change of maximized cell (-1 for none): the cell maximized now is restored and the new
    /// one maximized (the cells' maximize command toggles).
    /// </summary>
    public class MaximizeCellOrder : TabControlOrder
    {
        private readonly int _newMaximizedCellIndex;
        private readonly int _currentMaximizedCellIndex;

        public MaximizeCellOrder(int newMaximizedCellIndex, int currentMaximizedCellIndex)
        {
            _newMaximizedCellIndex = newMaximizedCellIndex;
            _currentMaximizedCellIndex = currentMaximizedCellIndex;
        }

        public override Task Execute(TabViewModel tabViewModel)
        {
            if (_currentMaximizedCellIndex >= 0)
            {
                GetViewModelByIndex<CellViewModelBase>(_currentMaximizedCellIndex, tabViewModel)?.MaximizeCellCommand.Execute(null);
            }

            if (_newMaximizedCellIndex >= 0)
            {
                GetViewModelByIndex<CellViewModelBase>(_newMaximizedCellIndex, tabViewModel)?.MaximizeCellCommand.Execute(null);
            }

            return Task.CompletedTask;
        }
    }
}
