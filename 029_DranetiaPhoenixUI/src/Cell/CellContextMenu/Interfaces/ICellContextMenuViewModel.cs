using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces
{
    /// <summary>
    /// The context menu of a cell.
    /// </summary>
    public interface ICellContextMenuViewModel
    {
    }
}
