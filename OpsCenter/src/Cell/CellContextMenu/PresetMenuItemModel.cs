/*
 * Menu item for a PTZ preset whose command parameter is the preset itself, with extra commands to
 * delete and reposition it. Whether it is deletable and whether repositioning may run are stored
 * as change-notifying flags for the view to bind to. The commands themselves are fixed at
 * construction, and the item is never checkable.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.Interfaces.Ptz;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class PresetMenuItemModel : MenuItemModel<IPreset>
    {
        private bool _isDeletable;
        private bool _canExecuteRepositionPresetCommand;

        public PresetMenuItemModel(string header, bool isVisible, MenuItemGroup menuItemGroup, ICommand command,
            IPreset commandParameter, ICommand deleteCommand, bool canDelete, ICommand repositionPresetCommand,
            bool canExecuteRepositionPresetCommand, Func<bool> getIsVisible = null) : 
                base(header, isVisible, menuItemGroup, command, commandParameter,
                    false, getIsVisible)
        {
            DeleteItemCommand = deleteCommand;
            IsDeletable = canDelete;
            RepositionPresetCommand = repositionPresetCommand;
            CanExecuteRepositionPresetCommand = canExecuteRepositionPresetCommand;
        }

        public bool IsDeletable
        {
            get { return _isDeletable; }
            set { Set(ref _isDeletable, value); }
        }

        /// <summary>
        /// Get-only, so the delete and reposition commands can be assigned only in the constructor
        /// and are never replaced afterwards.
        /// </summary>
        public ICommand DeleteItemCommand { get; }

        public ICommand RepositionPresetCommand { get; }

        /// <summary>
        /// Stored as a plain flag; it is not derived from RepositionPresetCommand's own CanExecute.
        /// </summary>
        public bool CanExecuteRepositionPresetCommand
        {
            get { return _canExecuteRepositionPresetCommand; }
            set { Set(ref _canExecuteRepositionPresetCommand, value); } 
        }
    }
}
