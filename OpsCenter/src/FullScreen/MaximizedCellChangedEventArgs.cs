/*
 * Event data that carries the cell view model that became maximized; the value is set only in the
 * constructor.
 */
using System;

using Dranetia.Phoenix.UI.Cell;

namespace Dranetia.Phoenix.UI.FullScreen
{
    public class MaximizedCellChangedEventArgs : EventArgs
    {
        public MaximizedCellChangedEventArgs(CellViewModelBase maximizedCellViewModel)
        {
            MaximizedCellViewModel = maximizedCellViewModel;
        }

        public CellViewModelBase MaximizedCellViewModel { get; private set; }
    }
}
