/*
 * Defines a context-menu item as a disposable tree node. Each item carries display and command
 * state, a group tag and its own sub-items, which callers can add, remove, query by type and
 * refresh asynchronously.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces
{
    public interface IMenuItemModel : IDisposable
    {
        bool IsEnabled { get; set; }
        string Header { get; set; }
        bool IsVisible { get; set; }
        bool IsCheckable { get; set; }
        bool HasChildren { get; }
        ICommand MenuItemCommand { get; set; }
        MenuItemGroup MenuItemGroup { get; set; }
        void RemoveSubMenuItem(IMenuItemModel menuItem);
        void RemoveAllSubMenuItems();
        void AddSubMenuItem(IMenuItemModel menuItem);
        Task UpdateCollection();
        bool HasChildrenOfType<T>();
        IEnumerable<IMenuItemModel> GetSubMenuItem();
        void UpdateVisibility();
        Func<bool> GetIsVisible { get; }
    }

    /// <summary>
    /// Adds only a typed CommandParameter; every other member comes from the non-generic interface.
    /// </summary>
    public interface IMenuItemModel<T> : IMenuItemModel, IDisposable
	{
        T CommandParameter { get; set; }
    }

    public enum MenuItemGroup
    {
        Core,
        Ptz,
        Mapping,
        Static,
        Sequence,
        Relay
    }
}
