/*
 * Specialised menu item kinds built on MenuItemModel: a generic item carrying a change-notifying
 * command parameter, a separator, and a disabled placeholder entry. The separator and the
 * placeholder both force IsEnabled to false after the base constructor has run.
 */
using System;
using System.Windows.Input;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class MenuItemModel<T> : MenuItemModel, IMenuItemModel<T>
    {
        private T _commandParameter;

        public MenuItemModel(string header, bool isVisible, MenuItemGroup menuItemGroup, ICommand command, T commandParameter,
            bool isCheckable = false, Func<bool> isVisibleAction = null) :
            base(header, isVisible, menuItemGroup, command, isCheckable, isVisibleAction)
        {
            CommandParameter = commandParameter;
        }

        public T CommandParameter
        {
            get { return _commandParameter; }
            set { Set(ref _commandParameter, value); }
        }
    }

    public class SeparatorMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// Uses the header-less base constructor: empty header, hidden until a visibility refresh,
        /// and no command.
        /// </summary>
        public SeparatorMenuItemModel(MenuItemGroup menuItemGroup, Func<bool> getVisibility = null): base(menuItemGroup, getVisibility)
        {
            IsEnabled = false;
        }
    }

    public class NoneMenuItemModel : MenuItemModel
    {
        /// <summary>
        /// The RelayCommand's CanExecute always returns false, so the placeholder's command can
        /// never run; IsVisible starts as true.
        /// </summary>
        public NoneMenuItemModel(string header, MenuItemGroup menuItemGroup, Func<bool> getVisibility = null) : base(header, true, menuItemGroup, new GalaSoft.MvvmLight.Command.RelayCommand(() => {}, () => false), false, getVisibility)
        {
            IsEnabled = false;
        }
    }
}
