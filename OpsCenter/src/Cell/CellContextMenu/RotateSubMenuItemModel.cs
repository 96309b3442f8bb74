/*
 * A checkable rotation entry that shows as checked when the cell helper's current video rotation
 * equals the item's own rotation parameter. A property observer calls UpdateIsChecked on each
 * rotation change, and the constructor sets the starting state once. Among sibling items for
 * different rotations, only the one whose parameter matches is checked.
 */
using System;
using System.Windows.Input;
using Humanizer;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DataTypes.Video;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;
using Dranetia.Phoenix.UI.Cell.Helpers;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class RotateSubMenuItemModel : MenuItemModel<VideoRotation>, IDisposable
    {
        /// <summary>
        /// Keeps the observer, and with it the rotation subscription, referenced for as long as
        /// this item exists.
        /// </summary>
        private PropertyObserver<ICellContextMenuHelper> _videoCellVmObserver;

        public RotateSubMenuItemModel(ICellContextMenuHelper cellContextMenuHelper, string header, ICommand command,
            VideoRotation commandParameter) :
            base(header, true, MenuItemGroup.Core,
                command, commandParameter, true)
        {
            if (cellContextMenuHelper == null)
            {
                throw new ArgumentNullException();
            }

            CommandParameter = commandParameter;

            _videoCellVmObserver = new PropertyObserver<ICellContextMenuHelper>(cellContextMenuHelper)
                .RegisterHandler(cell => cell.VideoRotation, cell => UpdateIsChecked(cell.VideoRotation));

            //Set a default
            IsChecked = cellContextMenuHelper.VideoRotation == CommandParameter;  
        }

        /// <summary>
        /// Example: if the helper switches to the rotation this item carries, IsChecked becomes
        /// true; any other rotation clears it.
        /// </summary>
        private void UpdateIsChecked(VideoRotation rotation)
        {
            if (rotation == CommandParameter)
            {
                IsChecked = true;
            }
            else
            {
                IsChecked = false;
            }
        }
    }
}
