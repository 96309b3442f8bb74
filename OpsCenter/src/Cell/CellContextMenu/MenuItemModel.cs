/*
 * Observable view model for one context-menu entry and its tree of child entries. Setters go
 * through Set so bound views see changes. Each constructor creates the child list as a
 * synchronized observable collection. Visibility comes from an optional delegate: UpdateCollection
 * re-evaluates it recursively down the tree, while UpdateVisibility re-evaluates only this item.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.UI.Cell.CellContextMenu.Interfaces;

namespace Dranetia.Phoenix.UI.Cell.CellContextMenu
{
    public class MenuItemModel : SeObservableObject, IMenuItemModel, IDisposable
    {
        /// <summary>
        /// Optional visibility delegate; when null, visibility depends on the value assigned to
        /// IsVisible and on which refresh method runs.
        /// </summary>
        private readonly Func<bool> _getIsVisible;
        private string _header;
        private bool _isEnabled = true;
        private bool _isVisible;
        private bool _isCheckable;
        private bool _isChecked;
        private MenuItemGroup _menuItemGroup;

        public string Header
        {
            get { return _header; }
            set { Set(ref _header, value); }
        }

        public bool IsVisible
        {
            get { return _isVisible; }
            set { Set(ref _isVisible, value); }
        }

        public bool IsCheckable
        {
            get { return _isCheckable; }
            set { Set(ref _isCheckable, value); }
        }

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(ref _isChecked, value); }
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { Set(ref _isEnabled, value); }
        }

        public bool HasChildren => SubMenuItems.Count > 0;

        /// <summary>
        /// True when at least one direct child is of type T; grandchildren are not searched.
        /// </summary>
        public bool HasChildrenOfType<T>()
        {
            return SubMenuItems.Any(x => x is T);
        }

        public ICommand MenuItemCommand { get; set; }

        public MenuItemGroup MenuItemGroup
        {
            get { return _menuItemGroup; }
            set { Set(ref _menuItemGroup, value); }
        }

        public SynchronizedObservableCollection<IMenuItemModel> SubMenuItems { get; set; }

        public Func<bool> GetIsVisible => _getIsVisible;

        public MenuItemModel(string header, bool isVisible, MenuItemGroup menuItemGroup, ICommand command = null, 
            bool isCheckable = false, Func<bool> isVisibleAction = null)
        {
            _getIsVisible = isVisibleAction;
            Header = header;
            IsVisible = isVisible;
            MenuItemCommand = command;
            MenuItemGroup = menuItemGroup;
            IsCheckable = isCheckable;
            SubMenuItems = new SynchronizedObservableCollection<IMenuItemModel>();
        }

        /// <summary>
        /// Header-less form used by separators and pixel-search entries: empty header, initially
        /// hidden, no command, not checkable.
        /// </summary>
        public MenuItemModel(MenuItemGroup menuItemGroup, Func<bool> getVisibility = null) 
            : this("", false, menuItemGroup, null, false, getVisibility)
        {
        }

        public void AddSubMenuItem(IMenuItemModel subMenuItem)
        {
            SubMenuItems.Add(subMenuItem);
        }

        public virtual async Task UpdateCollection()
        {
            // Only items with children, a command, or the separator type have their visibility
            // recomputed; a childless leaf with no command keeps its current IsVisible. With no
            // delegate the result is true, so a separator without a delegate becomes visible here.
            if (SubMenuItems.Count > 0 || MenuItemCommand != null || this is SeparatorMenuItemModel)
            {
                IsVisible = GetIsVisible?.Invoke() ?? true;
            }

            // Children are refreshed one at a time, each awaited before the next starts.
            foreach (var item in SubMenuItems)
            {
                await item.UpdateCollection();
            }
        }

        public void RemoveSubMenuItem(IMenuItemModel subMenuItem)
        {
            SubMenuItems.Remove(subMenuItem);
        }

        public System.Collections.Generic.IEnumerable<IMenuItemModel> GetSubMenuItem(){
            // Returns a snapshot list, so callers can iterate it independently of later changes to
            // SubMenuItems.
            return SubMenuItems.ToList();
        }

        public void RemoveAllSubMenuItems()
        {
            SubMenuItems.Clear();
        }

        public void Dispose()
        {
        }

        public void UpdateVisibility()
        {
            // Unlike UpdateCollection, a missing delegate keeps the current value instead of
            // forcing true.
            IsVisible = _getIsVisible?.Invoke() ?? IsVisible;
        }
    }
}
