/*
 * A checkable context-menu item whose checked state mirrors one of two overlay flags on the cell
 * helper. The overlay type picks the flag. A property observer then updates IsChecked on later
 * changes, and the current value is copied once so the item starts in sync. The visibility
 * delegate is called once for the starting value and is also handed to the base class for later
 * refreshes.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Overlays;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class AnalyticsOverlaySubMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Holds the observer built in the constructor; for any overlay type other than the two
        /// handled cases it stays null.
        /// </summary>
        private PropertyObserver<ICellContextMenuHelper> _videoCellVmObserver;

        public AnalyticsOverlaySubMenuItemModel(ICellContextMenuHelper cellContextMenuHelper, string header, TombstoneOverlay overlayType, Func<bool> isVisible, ICommand command) :
            base(header, isVisible(), MenuItemGroup.Core, command,
                true, isVisible)
        {
            if (cellContextMenuHelper == null)
            {
                throw new ArgumentNullException();
            }

            // Any other overlay type falls through with nothing observed, so IsChecked keeps its
            // default of false.
            switch (overlayType)
            {
                case TombstoneOverlay.SimpleMotion:
                    _videoCellVmObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper)
                        .RegisterHandler(cell => cell.ShowSimpleMotionOverlay,
                            cell => IsChecked = cell.ShowSimpleMotionOverlay);
                    IsChecked = cellContextMenuHelper.ShowSimpleMotionOverlay;
                    break;
                case TombstoneOverlay.DrawingData:
                    _videoCellVmObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper)
                        .RegisterHandler(cell => cell.ShowAnalyticsDrawingDataOverlay,
                            cell => IsChecked = cell.ShowAnalyticsDrawingDataOverlay);
                    IsChecked = cellContextMenuHelper.ShowAnalyticsDrawingDataOverlay;
                    break;
            }

        }
    }
}
