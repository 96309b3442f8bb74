/*
 * Keeps a checkable context-menu entry in step with the cell helper's video-statistics overlay
 * flag: the constructor rejects a null helper, registers an observer that writes each flag change
 * into IsChecked, then copies the current value so the entry starts correct before any change
 * arrives.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    /// <summary>
    /// Checkable toggle mirroring the cell's video-statistics overlay flag, always visible and with
    /// no visibility rule.
    /// </summary>
    public class VideoStatsMenuItemModel : MenuItemModel
    {
        private PropertyObserver<ICellContextMenuHelper> _videoCellVmObserver;

        public VideoStatsMenuItemModel(ICellContextMenuHelper cellContextMenuHelper, string header, ICommand command) : 
            base(header, true, MenuItemGroup.Core, command, true)
        {
            if (cellContextMenuHelper == null)
            {
                throw new ArgumentNullException();
            }

            // The observer is stored in a field so it stays reachable while the entry exists.
            _videoCellVmObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper)
                .RegisterHandler(cell => cell.ShowVideoStatsOverlay, cell => IsChecked = cell.ShowVideoStatsOverlay);

            //Set a default
            IsChecked = cellContextMenuHelper.ShowVideoStatsOverlay;
        }
    }
}
