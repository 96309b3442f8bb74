/*
 * Keeps a checkable context-menu entry in step with the cell helper's latency-measurement flag:
 * after rejecting a null helper, the constructor registers an observer that copies each flag
 * change into IsChecked, and the visibility delegate is evaluated once for the starting state and
 * also passed to the base.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    /// <summary>
    /// Checkable toggle mirroring the cell's latency-measurement flag.
    /// </summary>
    public class LatencyMeasurementMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// A field reference keeps the observer alive for as long as this entry.
        /// </summary>
        private PropertyObserver<ICellContextMenuHelper> _videoCellVmObserver;

        public LatencyMeasurementMenuItemModel(ICellContextMenuHelper cellContextMenuHelper, string header, Func<bool> isVisible, ICommand command) :
            base(header, isVisible(), MenuItemGroup.Core, command,
                true, isVisible)
        {
            if (cellContextMenuHelper == null)
            {
                throw new ArgumentNullException();
            }

            _videoCellVmObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper)
                .RegisterHandler(cell => cell.ShowLatencyMeasurementTool, 
                cell => IsChecked = cell.ShowLatencyMeasurementTool);
            // The initial state is copied here, and later changes arrive through the observer.
            IsChecked = cellContextMenuHelper.ShowLatencyMeasurementTool;
        }
    }
}
