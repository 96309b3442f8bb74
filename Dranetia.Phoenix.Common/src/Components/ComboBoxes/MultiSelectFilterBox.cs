/*
 * Extends the filtering combo box into a picker built from the template parts PART_FilterTextBox
 * and PART_ListBox. The preview key handler moves focus between the text box and enabled list
 * items, and Tab, Return, Space or a mouse release on an item raises ItemSelected, where a handler
 * may ask for the drop-down to close. Typing, focusing the text box and opening the drop-down keep
 * focus and open state in step. _autoOpenDropDown is cleared while code moves focus itself, so
 * those reactions do not reopen the list. ListBoxItemIsEnabledConverter disables items already in
 * SelectedItems.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Extensions;
using System.Runtime.CompilerServices;

namespace Dranetia.Phoenix.Common.Components.ComboBoxes
{
    [TemplatePart(Name = "PART_ListBox", Type = typeof(ListBox))]
    [TemplatePart(Name = "PART_FilterTextBox", Type = typeof(TextBox))]
    public class MultiSelectFilterBox : FilterSelectorBox
    {
        /// <summary>
        /// SelectedItems is read by ListBoxItemIsEnabledConverter to disable chosen items; nothing
        /// in this class assigns it.
        /// </summary>
        public static readonly DependencyProperty SelectedItemsProperty = DependencyProperty.Register("SelectedItems", typeof(IList), typeof(MultiSelectFilterBox), new FrameworkPropertyMetadata());
        public static readonly DependencyProperty ListBoxStyleProperty = DependencyProperty.Register("ListBoxStyle", typeof(Style), typeof(MultiSelectFilterBox));
        
        static MultiSelectFilterBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(MultiSelectFilterBox), new FrameworkPropertyMetadata(typeof(MultiSelectFilterBox)));
        }

        /// <summary>
        /// This declaration hides the base class's same-named event; subscribers here get only the
        /// picks raised by FireItemSelectedEvent, not those from OnSelectionChanged.
        /// </summary>
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>
        /// Cleared while code itself moves focus to the filter text box, so HandleTextBoxFocused
        /// and FilterTextChanged do not open the drop-down in response.
        /// </summary>
        private bool _autoOpenDropDown = true;
        /// <summary>
        /// Mouse releases on list items are ignored until _nextAllowItemSelectedOnMouseUpTime,
        /// which IsDropDownOpenChanged sets to 500 ms after each opening, so a release inside that
        /// window, such as the end of the click that opened the list, selects nothing.
        /// </summary>
        private static readonly TimeSpan MINTIME_BETWEEN_DROPDOWNOPEN_AND_MOUSESELECTION = TimeSpan.FromMilliseconds(500);
        private DateTime _nextAllowItemSelectedOnMouseUpTime = DateTime.UtcNow;

        private ListBox _ListBox;
        private TextBox _FilterTextBox;
        /// <summary>
        /// Template parts are looked up on first use and cached; a failed lookup is not cached and
        /// is retried on the next access.
        /// </summary>
        private ListBox ListBox { get { return _ListBox ?? (_ListBox = this.GetTemplateChild("PART_ListBox") as ListBox); } }
        private TextBox FilterTextBox { get { return _FilterTextBox ?? (_FilterTextBox = this.GetTemplateChild("PART_FilterTextBox") as TextBox); } }

        private ScrollViewer _ListBoxScrollViewer;
        private ScrollViewer ListBoxScrollViewer { get { return _ListBoxScrollViewer ?? (_ListBoxScrollViewer = ListBox.FindVisualChildren<ScrollViewer>().FirstOrDefault()); } }
        
        public MultiSelectFilterBox()
        {
            this.PreviewKeyDown += MultiSelectFilterBox_PreviewKeyDown;
            this.Loaded += MultiSelectFilterBox_Loaded;
        }

        private void MultiSelectFilterBox_Loaded(object sender, RoutedEventArgs e)
        {
            if (FilterTextBox.Text.HasValue())
            {
                FilterTextBox.CaretIndex = FilterTextBox.Text.Length;
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            ListBox.PreviewMouseLeftButtonUp += ListBox_MouseClick;
            FilterTextBox.GotFocus += FilterTextBox_GotFocus;
            // Both focus and a left press on the text box go through HandleTextBoxFocused, so
            // clicking an already focused text box can still open a closed drop-down.
            FilterTextBox.PreviewMouseLeftButtonDown += FilterTextBox_MouseLeftButtonDown;

            FilterTextBox.MouseWheel += FilterTextBox_MouseWheel;
        }

        /// <summary>
        /// Moves keyboard focus from the container at startIndex in the given direction and mirrors
        /// the focused item into ListBox.SelectedIndex. A negative start, such as -1 when nothing
        /// is selected, is clamped to 0. If focus cannot move, First is retried once as Down from
        /// the same index; otherwise the selection is cleared to -1 and false is returned. Example:
        /// with SelectedIndex 2 and Down, focus moves on to the next focusable item, say 3, and
        /// SelectedIndex becomes 3.
        /// </summary>
        bool FocusFirstEnabledListBoxItem(int startIndex = 0, FocusNavigationDirection direction = FocusNavigationDirection.Down)
        {
            //first try to find and focus the first "visible" item based on our startIndex
            if(startIndex < 0) startIndex = 0;

            if (startIndex >= 0 && ListBox.ItemContainerGenerator.ContainerFromIndex(startIndex) is ListBoxItem && ((ListBoxItem)ListBox.ItemContainerGenerator.ContainerFromIndex(startIndex)).MoveFocus(new TraversalRequest(direction)))
            {
                if (Keyboard.FocusedElement is ListBoxItem)
                {
                    // The index is found from the focused container's DataContext; with duplicate
                    // items IndexOf returns the first match.
                    ListBox.SelectedIndex = ListBox.Items.IndexOf(((ListBoxItem)Keyboard.FocusedElement).DataContext);
                    return true;
                }
            }
            else if(direction == FocusNavigationDirection.First)
                return FocusFirstEnabledListBoxItem(startIndex); // try the down direction if TOP is not available

            //else we didn't find an valid item to highlight, so let's just clear the selected index
            ListBox.SelectedIndex = -1;
            return false;
        }
        
        //----------------------------------------------------------------------        
        void MultiSelectFilterBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keys are routed by where they started: a list item while open, the filter text box
            // while open, or anywhere else; keys left unhandled then reach the Escape and Down
            // handling at the end.
            if (e.OriginalSource is ListBoxItem && IsDropDownOpen)
            {
                switch(e.Key)
                {
                    case Key.Tab:
                    case Key.Return:
                    case Key.Space:
                        var selectedItem = (e.OriginalSource as ListBoxItem).DataContext;
                        FireItemSelectedEvent(selectedItem, e);

                        // if pressing ENTER, then focus the filter textbox and select all the text currently there, so that the user can cancel and keep looking for more items by typing
                        if (e.Key == Key.Return) ClearAndFocusFilterTextBox();
                        e.Handled = true;
                        break;

                    case Key.Up:
                        // if the "first" ListBoxItem is the one selected and the user continues to hit the UP key, then select all the text in the filter textbox
                        if (IsTopMostListBoxItemSelected())
                        {
                            SelectAllAndFocusFilterTextBox();
                            e.Handled = true;
                        }
                        break;


                }
            }
            else if (e.OriginalSource == FilterTextBox && IsDropDownOpen)
            {
                switch (e.Key)
                {
                    // if we hit the down key when the textbox is active, shift the focus to the first active item in the listbox
                    case Key.Down:
                        FocusFirstEnabledListBoxItem(0, FocusNavigationDirection.First);
                        e.Handled = true;
                        break;
                }
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Up:
                        // Up and Down here start from the current list selection; when an item
                        // takes focus the key is handled and the end-of-method handling is
                        // skipped.
                        if (FocusFirstEnabledListBoxItem(ListBox.SelectedIndex, FocusNavigationDirection.Up))
                        {
                            e.Handled = true;
                            return;
                        }

                        // if we hit up while we're in the listbox, but not pointing at an option, swap focus to the filter
                        if (IsDropDownOpen && !FilterTextBox.IsFocused)
                        {
                            SelectAllAndFocusFilterTextBox();
                            e.Handled = true;
                            break;
                        }

                        
                        break;
                    
                    case Key.Down:

                        if (FocusFirstEnabledListBoxItem(ListBox.SelectedIndex, FocusNavigationDirection.Down))
                        {
                            e.Handled = true;
                            return;
                        }
                        break;
                }
            }


            if (!e.Handled)
            {
                switch (e.Key)
                {
                    // Closing comes after focusing the text box, so if focusing reopened a closed
                    // drop-down through HandleTextBoxFocused, the box still ends up closed.
                    case Key.Escape:
                        FilterTextBox.Clear();
                        FilterTextBox.Focus();
                        IsDropDownOpen = false;
                        e.Handled = true;
                        return;

                    case Key.Down:
                        if (!IsDropDownOpen)
                        {
                            IsDropDownOpen = true;
                            e.Handled = true;
                        }
                        break;
                }
            }
        }

        private void FireItemSelectedEvent(object item, InputEventArgs sourceEventArgs)
        {
            // With no subscriber nothing happens, including the close request; a handler that sets
            // CloseDropDown gets the drop-down closed with focus back on the filter text box.
            if (ItemSelected != null)
            {
                var args = new ItemSelectedEventArgs(item, sourceEventArgs);
                ItemSelected(this, args);

                if (args.CloseDropDown)
                {
                    FilterTextBox.Focus();
                    this.IsDropDownOpen = false;
                }
            }
        }

        private void SelectAllAndFocusFilterTextBox()
        {
            // The flag is restored in finally, so an exception here cannot leave auto-opening
            // switched off.
            _autoOpenDropDown = false;
            try
            {
                FilterTextBox.Focus();
                FilterTextBox.SelectAll();
                ListBox.SelectedIndex = -1;
            }
            finally 
            {
                _autoOpenDropDown = true;
            }
        }

        private void ClearAndFocusFilterTextBox()
        {
            _autoOpenDropDown = false;
            try
            {
                FilterTextBox.Focus();
                FilterTextBox.Clear();
                ListBox.SelectedIndex = -1;
            }
            finally
            {
                _autoOpenDropDown = true;
            }
        }

        /// <summary>
        /// Returns true when no generated, enabled ListBoxItem sits above the selected index.
        /// Example: SelectedIndex 3 with items 0 to 2 disabled gives true; an enabled item at 1
        /// gives false. An empty list, SelectedIndex 0 or -1 also give true.
        /// </summary>
        private bool IsTopMostListBoxItemSelected()
        {
            if (ListBox.Items.Count > 0)
            {
                int i = 0;
                while (i <= ListBox.SelectedIndex - 1)
                {
                    if (ListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem is ListBoxItem && (ListBox.ItemContainerGenerator.ContainerFromIndex(i) as ListBoxItem).IsEnabled == true)
                        return false;

                    i++;
                }
            }
            return true;
        }


        private void ListBox_MouseClick(object sender, MouseButtonEventArgs e)
        {
            if (DateTime.UtcNow >= _nextAllowItemSelectedOnMouseUpTime)
            {
                // ContainerFromElement finds the ListBoxItem holding the clicked element; a click
                // outside any item gives null and is left unhandled.
                var listBoxItem = ItemsControl.ContainerFromElement(ListBox, e.OriginalSource as DependencyObject) as ListBoxItem;
                if (listBoxItem != null)
                {
                    var selectedItem = listBoxItem.DataContext;
                    FireItemSelectedEvent(selectedItem, e);
                    e.Handled = true;
                }
            }
        }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        public Style ListBoxStyle
        {
            get { return (Style)GetValue(ListBoxStyleProperty); }
            set { SetValue(ListBoxStyleProperty, value); }
        }

        //----------------------------------------------------------------------
        private void FilterTextBox_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The wheel event is marked handled so the text box does not consume it, then replayed
            // on the list's ScrollViewer; if none is found the wheel does nothing.
            e.Handled = true;

            var scrollViewer = ListBoxScrollViewer;
            if (scrollViewer != null)
            {
                var newEvent = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta) { RoutedEvent = MouseWheelEvent };
                scrollViewer.RaiseEvent(newEvent);
            }
        }

        private void FilterTextBox_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            HandleTextBoxFocused();
        }

        private void FilterTextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            HandleTextBoxFocused();
        }

        private void HandleTextBoxFocused()
        {
            if (ItemsSource != null && DropDownOnFocus && !IsDropDownOpen && _autoOpenDropDown)
            {
                IsDropDownOpen = true;
            }
        }

        protected override void IsDropDownOpenChanged(object sender, EventArgs e)
        {
            base.IsDropDownOpenChanged(sender, e);
            if (IsDropDownOpen)
            {
                // Each opening restarts the mouse-release guard; focusing the text box here does
                // not reopen anything because IsDropDownOpen is already true.
                _nextAllowItemSelectedOnMouseUpTime = DateTime.UtcNow.Add(MINTIME_BETWEEN_DROPDOWNOPEN_AND_MOUSESELECTION);
                if (!FilterTextBox.IsFocused) FilterTextBox.Focus();
            }
        }

        protected override void FilterTextChanged(object sender, EventArgs e)
        {
            base.FilterTextChanged(sender, e);
            // Typing non-empty text into a closed box opens it; the base call did not refresh
            // while closed, but opening triggers IsDropDownOpenChanged, which refreshes with the
            // new text.
            if (!IsDropDownOpen && FilterText.HasValue() && _autoOpenDropDown)
            {
                IsDropDownOpen = true;
            }
        }
    }

    /// <summary>
    /// CloseDropDown starts false and a handler sets it to request closing; SourceEventArgs is the
    /// key or mouse event behind the pick, or null when raised from a selection change.
    /// </summary>
    public class ItemSelectedEventArgs : EventArgs
    {
        public object Item { get; private set; }
        public bool CloseDropDown { get; set; }
        public InputEventArgs SourceEventArgs { get; set; }

        public ItemSelectedEventArgs(object item, InputEventArgs sourceEventArgs)
        {
            this.Item = item;
            this.CloseDropDown = false;
            this.SourceEventArgs = sourceEventArgs;
        }
    }

    /// <summary>
    /// Expects values in the order item, owning MultiSelectFilterBox, selected-items list. Any of
    /// these null or of the wrong type yields true, so items stay enabled until bindings resolve;
    /// otherwise an item already in the list, found by IList.Contains, is disabled.
    /// </summary>
    public class ListBoxItemIsEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, System.Type targetType, object parameter, CultureInfo culture)
        {
            var item    = values[0];
            var filterSelector = values[1] as MultiSelectFilterBox;
            var selectedItems = values[2] as IList;

            if (item == null || filterSelector == null || selectedItems == null) return true; // we're not yet initialized, so return "true" for default "enabled"

            return (!selectedItems.Contains(item));
        }

        public object[] ConvertBack(object value, System.Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
