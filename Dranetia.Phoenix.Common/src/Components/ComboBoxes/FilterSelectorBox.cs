/*
 * A ComboBox that shows its items through a filtered CollectionView built over whatever
 * ItemsSource is assigned. OnItemsSourceChanged swaps the raw source for that view and attaches
 * FilterPredicate, which matches each item's ToString() against FilterText and an optional
 * CustomFilter. While the box is loaded, changes to FilterText and IsDropDownOpen are watched
 * through property descriptors. The view is refreshed only while the drop-down is open, so filter
 * edits made while it is closed take effect when it next opens. Selecting a non-null item raises
 * ItemSelected with no source input event.
 */
using Dranetia.Phoenix.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Dranetia.Phoenix.Common.Components.ComboBoxes
{
    /// <summary>
    /// Base style for combo-boxes that have filtering capabilities (via TextBox)
    /// </summary>
    public class FilterSelectorBox : ComboBox
    {
        /// <summary>
        /// IsCaseSensitive picks Ordinal or OrdinalIgnoreCase in FilterPredicate; FilterText
        /// defaults to an empty string, and CustomFilter has no default, so it starts null and is
        /// skipped.
        /// </summary>
        public static readonly DependencyProperty IsCaseSensitiveProperty = DependencyProperty.Register("IsCaseSensitive", typeof(bool), typeof(FilterSelectorBox), new UIPropertyMetadata(false));
        public static readonly DependencyProperty DropDownOnFocusProperty = DependencyProperty.Register("DropDownOnFocus", typeof(bool), typeof(FilterSelectorBox), new UIPropertyMetadata(true));
        public static readonly DependencyProperty FilterTextProperty = DependencyProperty.Register("FilterText", typeof(string), typeof(FilterSelectorBox), new UIPropertyMetadata(""));
        public static readonly DependencyProperty CustomFilterProperty = DependencyProperty.Register("CustomFilter", typeof(Func<object, bool>), typeof(FilterSelectorBox));
        public static readonly DependencyProperty NoItemsFoundTextProperty = DependencyProperty.Register("NoItemsFoundText", typeof(string), typeof(FilterSelectorBox), new FrameworkPropertyMetadata(string.Empty));

        /// <summary>
        /// The filtered view that replaces the assigned ItemsSource; null while no source is set.
        /// OnItemsSourceChanged compares against it to recognise its own reassignment.
        /// </summary>
        private CollectionView _itemsSourceView;

        //----------------------------------------------------------------------
        /// <summary>
        /// Static initializer
        /// </summary>
        static FilterSelectorBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FilterSelectorBox), new FrameworkPropertyMetadata(typeof(FilterSelectorBox)));
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Constructor
        /// </summary>
        public FilterSelectorBox()
        {
            this.Loaded += FilterSelectorBox_Loaded;
            this.Unloaded += FilterSelectorBox_Unloaded;
        }

        //----------------------------------------------------------------------
        private void FilterSelectorBox_Loaded(object sender, RoutedEventArgs e)
        {
            // watch our own dependency properties
            DependencyPropertyDescriptor.FromProperty(FilterTextProperty, typeof(FilterSelectorBox)).AddValueChanged(this, FilterTextChanged);
            DependencyPropertyDescriptor.FromProperty(IsDropDownOpenProperty, typeof(FilterSelectorBox)).AddValueChanged(this, IsDropDownOpenChanged);
        }

        //----------------------------------------------------------------------
        private void FilterSelectorBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the same handlers added on Loaded releases the descriptor's hold on this
            // instance, so an unloaded box is not kept reachable through it.
            DependencyPropertyDescriptor.FromProperty(FilterTextProperty, typeof(FilterSelectorBox)).RemoveValueChanged(this, FilterTextChanged);
            DependencyPropertyDescriptor.FromProperty(IsDropDownOpenProperty, typeof(FilterSelectorBox)).RemoveValueChanged(this, IsDropDownOpenChanged);
        }

        //----------------------------------------------------------------------
        /// <summary>
        /// Controls whether to case-sensitively filter
        /// </summary>
        public bool IsCaseSensitive
        {
            get { return (bool)GetValue(IsCaseSensitiveProperty); }
            set { SetValue(IsCaseSensitiveProperty, value); }
        }

        /// <summary>
        /// Controls whether to drop the box open if it receives focus and is not already open
        /// </summary>
        public bool DropDownOnFocus
        {
            get { return (bool)GetValue(DropDownOnFocusProperty); }
            set { SetValue(DropDownOnFocusProperty, value); }
        }

        /// <summary>
        /// Filtering text
        /// </summary>
        public string FilterText
        {
            get { return (string)GetValue(FilterTextProperty); }
            set { SetValue(FilterTextProperty, value); }
        }

        /// <summary>
        /// Custom Filter
        /// </summary>
        public Func<object,bool> CustomFilter
        {
            get { return (Func<object, bool>)GetValue(CustomFilterProperty); }
            set { SetValue(CustomFilterProperty, value); }
        }

        /// <summary>
        /// Display Text for when there are no items found
        /// </summary>
        public string NoItemsFoundText
        {
            get { return (string)GetValue(NoItemsFoundTextProperty); }
            set { SetValue(NoItemsFoundTextProperty, value); }
        }

        //----------------------------------------------------------------------
        protected virtual void RefreshFilter()
        {
            // Before any ItemsSource is set there is no view, so refreshing does nothing.
            if (_itemsSourceView != null)
                _itemsSourceView.Refresh();
        }

        /// <summary>
        /// Filter for _itemsSourceView: an item passes when its ToString() contains FilterText (if
        /// FilterText.HasValue() holds) and, when CustomFilter is set, CustomFilter also accepts
        /// it. Example: FilterText "ab" keeps "Cab" (IndexOf returns 1) when IsCaseSensitive is
        /// false, but drops "CAB" when it is true, since ordinal IndexOf then returns -1.
        /// </summary>
        private bool FilterPredicate(object value)
        {
            // Null items never pass, so CustomFilter is never called with null.
            if (value == null) return false;

            if (CustomFilter == null)
            {
                if (FilterText.HasValue())
                    return (value.ToString().IndexOf(FilterText, IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0);
                else
                    return true;
            }
            else
            {
                // Both tests must hold; the && skips CustomFilter when the text does not match.
                if (FilterText.HasValue())
                    return ((value.ToString().IndexOf(FilterText, IsCaseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase) >= 0) && CustomFilter(value));
                else
                    return CustomFilter(value);
            }
        }

        /// <summary>
        /// Replaces any new ItemsSource with a filtered view over the same source, then assigns it
        /// back; that assignment re-enters this method with the view itself as newValue.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (newValue != null)
            {
                // When newValue is already our view, this call is the re-entry from the assignment
                // below and falls through to the base handler.
                if (_itemsSourceView == null || _itemsSourceView != newValue)
                {
                    // The default view is read only to copy its grouping, and its own Filter is
                    // not set; if GetDefaultView returns null, the raw source goes to the base
                    // handler unfiltered.
                    var customView = CollectionViewSource.GetDefaultView(newValue);
                    if (customView != null)
                    {
                        // List-like sources get a ListCollectionView; any other enumerable is
                        // wrapped in a plain CollectionView, which filters but does not group.
                        _itemsSourceView = newValue is IList ? new ListCollectionView((IList)newValue) : new CollectionView(newValue);
                        _itemsSourceView.Filter = new Predicate<object>(FilterPredicate);

                        // Group descriptions on the default view are copied once, so grouping
                        // carries over to the new view; later changes to the default view's
                        // grouping are not carried over.
                        if (customView.GroupDescriptions != null && _itemsSourceView.GroupDescriptions != null)
                        {
                            foreach (var groupDesc in customView.GroupDescriptions)
                                _itemsSourceView.GroupDescriptions.Add(groupDesc);
                        }

                        this.ItemsSource = _itemsSourceView; // assign our new "filter-able" itemsSource to our ComboBox
                        // Returning skips the base call for the raw source; the base handler runs
                        // once, in the re-entrant call, with the filtered view.
                        return;
                    }
                }
            }
            else
            {
                // Clearing ItemsSource detaches the predicate and drops the view, so the next
                // assigned source gets a fresh one.
                if(_itemsSourceView != null)
                {
                    _itemsSourceView.Filter = null;
                    _itemsSourceView = null;
                }                
            }
            base.OnItemsSourceChanged(oldValue, newValue);
        }

        //----------------------------------------------------------------------
        protected virtual void FilterTextChanged(object sender, EventArgs e)
        {
            // Text changes made while closed are not applied yet; IsDropDownOpenChanged refreshes
            // on opening, so the list is current whenever it is visible.
            if (IsDropDownOpen)
                RefreshFilter();
        }

        //----------------------------------------------------------------------
        protected virtual void IsDropDownOpenChanged(object sender, EventArgs e)
        {
            if (IsDropDownOpen)
                RefreshFilter();
        }

        /// <summary>Raised when the selection picks an item (004's and 015's views handle it on a plain box).</summary>
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // Clearing the selection leaves SelectedItem null and raises nothing; the args carry
            // no source input event because this path is not tied to a key or mouse event.
            if (SelectedItem != null)
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(SelectedItem, null));
        }
    }
}
