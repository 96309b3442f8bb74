using System.Threading.Tasks;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Tab;

namespace Dranetia.Phoenix.UI.ControlOrder
{
    /// <summary>
    /// One change that a collaborative tab's update asks of the local tab (load a source into a
    /// cell, change the layout, rotate a video, ...), run on the UI thread.
    /// </summary>
    public abstract class TabControlOrder
    {
        /// <summary>Carries the order out on the tab.</summary>
        public abstract Task Execute(TabViewModel tabViewModel);

        /// <summary>The view model at that position of the tab's layout, as the given cell type.</summary>
        protected static T GetViewModelByIndex<T>(int cellIndex, TabViewModel tabViewModel) where T : CellViewModelBase
        {
            return tabViewModel.CellViewModels[cellIndex] as T;
        }
    }
}
