/*
 * An editable, filterable drop-down built from a text box, a toggle button and a popup list. Each
 * key release in the text box turns the typed text into a filter that FilterPredicate applies,
 * through the ItemsSource default collection view, as a case-insensitive substring match on
 * SelectName. Keyboard, mouse, focus and window handlers all go through OpenPopup. OpenPopup opens
 * or closes the popup and, on close, commits to SelectedObject either the list's selected item or
 * the item whose name exactly equals the typed text. SelectedObject raises SelectionChanged when
 * it is set through its setter, and its change callback pushes the value back into the list
 * selection. NothingSelectedText is the placeholder that stands for "no selection".
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;


namespace Dranetia.Phoenix.EventViewer.Controls
{
    // This front end control has the form of a combobox, but it's entirely self-contained, not derived from any other control.  It also has some features ComboBox doesn't currently have:
    // The text can be edited even when the popup is closed.  To achieve this ComboBox, you'd have to rewrite all of ComboBox, not just its template, because of how tightly its code is coupled to more of the elements.

    public partial class SelectBox : UserControl
    {
        public SelectBox()
        {
            InitializeComponent();

            // Placeholder text and window hooks are set up in Loaded, once the control sits in a
            // window's tree; before that, GetWindow can return null.
            Loaded += this.SelectBox_Loaded;
        }

        private void SelectBox_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            this.SelectTextBox.Text = this.NothingSelectedText;
            this.SelectTextBox.SelectAll();

            Window parentWindow = Window.GetWindow(this.SelectTextBox);
            if (parentWindow != null)
            {
                // Moving or resizing the window closes an open popup and commits the list's
                // selected item, because the popup does not move with the window.
                parentWindow.LocationChanged += (sender2, args) =>
                {
                    if (this.SelectPopup.IsOpen)
                        this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true); // you can't really repopup, so just close it
                };

                parentWindow.SizeChanged += (sender3, e2) =>
                {
                    if (this.SelectPopup.IsOpen)
                        this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true); // you can't really repopup, so just close it
                };
            }
        }

        /// <summary>
        /// Opens the popup without moving focus into the list and without committing anything.
        /// </summary>
        private void SelectTextBox_TextHighlighted()
        {
            this.OpenPopup(open: true, setFocus: false, toList: false, selectOnClose: false);
        }

        private void SelectTextBox_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void SelectTextBox_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.LostKeyboardFocusClosePopup();
        }

        private void SelectToggleButton_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.LostKeyboardFocusClosePopup();
        }

        private void SelectList_LostKeyboardFocus(object sender, System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            this.LostKeyboardFocusClosePopup();
        }

        private void LostKeyboardFocusClosePopup()
        {
            // Focus moving between the text box, the toggle button, the list or an item container
            // inside the list keeps the popup open. Focus going anywhere else closes it with
            // selectOnClose false, so the item whose name exactly matches the typed text is
            // committed, or the selection is cleared when none matches.
            if ((Keyboard.FocusedElement != this.SelectList) && (Keyboard.FocusedElement != this.SelectTextBox) &&
                (Keyboard.FocusedElement != this.SelectToggleButton))
            {
                ListBoxItem lbi = Keyboard.FocusedElement as ListBoxItem;
                if (lbi == null)
                    this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: false); // here it's ok to revert filter text if tabbed, but not if need to scroll listbox
                else if (this.FocusedListBox(lbi) == null)
                    this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: false); // here it's ok to revert filter text if tabbed, but not if need to scroll listbox
            }
        }

        // Problem: FocusManager.GetFocusedElement returns null for the ListBoxItem, so, need to handwalk the tree.
        // Kludge but it works, look for a parent listbox object.
        public ListBox FocusedListBox(ListBoxItem lbi)
        {
            // Walks visual parents from the item until it reaches SelectList (returned), the main
            // window, or the top of the tree; items of any other list box give null.
            DependencyObject d = lbi;
            while (d != System.Windows.Application.Current.MainWindow)
            {
                if (d == this.SelectList)
                    return d as ListBox;
                if (d == null)
                    break;
                d = VisualTreeHelper.GetParent(d);
            }

            return null;
        }

        private void ListBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            ListBox lb = sender as ListBox;


            // A null selection, e.g. after filtering, leaves the text box unchanged; otherwise the
            // name goes through SetSelectTextBoxText, which resets to the placeholder when the
            // name equals HideOnFilterText.
            if (lb.SelectedItem != null)
            {
                Controls.SelectBoxControl.ISelectBox sbo = lb.SelectedItem as Controls.SelectBoxControl.ISelectBox;
                if (sbo != null)
                {
                    this.SetSelectTextBoxText(sbo.SelectName);
                }
                else
                    this.SelectTextBox.Text = "Error: expecting SelectBase object";
            }
        }


        private void SelectToggleButton_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The toggle button opens with focus moved into the list; a press in the text box
            // opens with focus left there.
            this.TogglePopup(toList: true);
        }

        private void SelectTextBox_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.TogglePopup(toList: false);
        }

        private void TogglePopup(bool toList)
        {
            // Closing here commits by matching the typed text, not the list's highlighted item;
            // opening always requests focus.
            if (this.SelectPopup.IsOpen)
                this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: false); // might have been open for a reason, don't revert filter text
            else
                this.OpenPopup(open: true, setFocus: true, toList: toList, selectOnClose: true);
        }

        private void SelectList_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Commits whatever item the list has selected at the moment of the press and closes
            // the popup.
            this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true);
            base.OnPreviewMouseDown(e);
        }


        protected TextBox EditableTextBox // unused
        {
            get { return this.SelectTextBox; }
        }

        private void SelectTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Return with the popup open commits the first listed item. Return with the popup
            // closed, or Up or Down, opens the popup and moves focus into the list. Tab closes the
            // popup and commits the list selection.
            if (e.Key == Key.Return)
                if (this.SelectPopup.IsOpen)
                {
                    this.SelectTopItemInFilteredList();
                    this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true);
                }
                else
                    this.OpenPopup(open: true, setFocus: true, toList: true, selectOnClose: true);
            else if (e.Key == Key.Up || e.Key == Key.Down)
                this.OpenPopup(open: true, setFocus: true, toList: true, selectOnClose: true);
            else if (e.Key == Key.Tab)
                this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true);

            base.OnPreviewKeyDown(e);
            // Records the filter text as it stands before this keystroke, so the matching key-up
            // can tell whether the text changed.
            this._oldFilter = this._newText;
        }

        private void SelectTextBox_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Navigation and commit keys skip the filter update; their text is unchanged, so the
            // refresh check below also skips. Escape resets text and filter. If the popup is open,
            // Escape closes it and commits whatever the list still has selected; if it is closed,
            // Escape clears the selection.
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return && e.Key != Key.Tab) // avoid consuming these events
                if (e.Key == Key.Escape)
                {
                    this.SelectNothingInList();

                    if (this.SelectPopup.IsOpen)
                        this.OpenPopup(open: false, setFocus: false, toList: false, selectOnClose: true);
                    else
                        this.SelectedObject = null;
                }
                else
                {
                    this.OpenPopup(open: true, setFocus: false, toList: false, selectOnClose: true);

                    // The filter is the typed text minus a selected trailing part. For example,
                    // "Error" with "ror" selected filters on "Er". When the whole text is
                    // selected, the lengths are equal and all of it is kept.
                    this._newText = string.Empty;
                    TextBox tb = e.OriginalSource as TextBox;
                    if (tb != null)
                    {
                        this._newText = tb.Text;
                        string selected = tb.SelectedText;
                        if (this._newText.Length > selected.Length && selected.Length > 0 && this._newText.EndsWith(selected))
                            this._newText = this._newText.Remove(this._newText.Length - selected.Length);
                    }
                }

            // The view is refreshed only when this keystroke changed the filter text, so keys that
            // leave the text alone cost no refresh.
            if (this._newText != this._oldFilter)
            {
                this._currentFilter = this._newText;
                this.RefreshFilter();
            }

            base.OnPreviewKeyUp(e);
        }

        private void SelectList_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Return in the list copies the item's name into the text box, commits it, closes the
            // popup and returns focus to the text box.
            if (e.Key == Key.Return)
            {
                this.SelectCurrentItem();
                this.OpenPopup(open: false, setFocus: true, toList: false, selectOnClose: true);
            }

            base.OnPreviewKeyDown(e);
        }

        private void SelectList_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            // Escape in the list resets text and filter; Tab commits the current item. Both close
            // the popup and return focus to the text box rather than letting Tab move on.
            if (e.Key != Key.Up && e.Key != Key.Down && e.Key != Key.Return) // avoid reverting to text when selection persistent
                if (e.Key == Key.Escape)
                {
                    this.SelectNothingInList();
                    this.OpenPopup(open: false, setFocus: true, toList: false, selectOnClose: true);
                }
                else if (e.Key == Key.Tab)
                {
                    this.SelectCurrentItem();
                    this.OpenPopup(open: false, setFocus: true, toList: false, selectOnClose: true);
                }

            base.OnPreviewKeyUp(e);
        }

        /// <summary>
        /// Steps run in a fixed order: open if asked; with focus into the list, select and focus
        /// the matching or first item; with focus but not into the list, select all text; when
        /// closing an open popup, commit; when closing with focus requested, focus the text box.
        /// For example, (false, true, false, true) from the list commits the selected item, then
        /// focuses the text box. Closing an already closed popup commits nothing.
        /// </summary>
        private void OpenPopup(bool open, bool setFocus, bool toList, bool selectOnClose)
        {
            if (!this.SelectPopup.IsOpen & open)
            {
                this.SelectPopup.IsOpen = open;
            }

            if (open & setFocus & toList)
            {
                // maintain the typed text, highlight and center it
                // or, if not found, just highlight the first
                this.SetListToMatchText();
            }
            if (open & setFocus && !toList)
            {
                    this.SelectTextBox.SelectAll();
            }


            if (this.SelectPopup.IsOpen && !open)
            {
                if (selectOnClose)
                    this.SetSelectedObjectToCurrentItem();
                else
                    this.SetSelectedItemToMatchTextbox(setSelectedObject: true);
                this.SelectPopup.IsOpen = open;
            }

            if (!open & setFocus && !toList)
            {
                this.SelectTextBox.Focus();      // must mean they didn't select anything they typed...          
            }


        }

        // returns true if match found.
        // visually sets the selection, not the underlying SelectedObject.
        private bool SetSelectedItemToMatchTextbox( bool setSelectedObject )
        {
            // SelectedObject is written only when setSelectedObject is true, except when the text
            // equals the placeholder, which always clears it.
            bool matchFound = false;
            string text = this.SelectTextBox.Text;

            if (String.Compare( text, this.NothingSelectedText ) == 0 ) // typed nothing
            {
                this.SelectTextBox.SelectAll();
                this.SelectedObject = null; // nothing selected
                return false;
            }
    
            if( !String.IsNullOrWhiteSpace( text ) )
            {
                Controls.SelectBoxControl.ISelectBox sbox = null;
                // Exact, case-sensitive match on SelectName over the unfiltered source. The loop
                // stops at the first item that is not an ISelectBox, so items after it are never
                // compared.
                foreach (object o in this.ItemsSource)
                {
                    sbox = o as Controls.SelectBoxControl.ISelectBox;
                    if (sbox == null)
                        break;

                    if (String.Compare(text, sbox.SelectName) == 0 ) // typed something, match
                    {
                        matchFound = true;
                        break;
                    }
                }

                // With no match, the list keeps its current selection; the block below then
                // overrides any SelectedObject written from it.
                if (matchFound)
                    this.SelectList.SelectedItem = sbox;

                if( setSelectedObject )
                    this.SelectedObject = this.SelectList.SelectedItem;
            }

            // Also reached for empty or whitespace text. For example, typing "err" with only
            // "Error" listed finds no exact match, so the text returns to the placeholder, the
            // filter is removed and SelectedObject becomes null.
            if (!matchFound && setSelectedObject)
            {
                this.SelectTextBox.Text = this.NothingSelectedText;
                this.SelectTextBox.SelectAll();
                this.ClearFilter();
                this.SelectedObject = null; // nothing selected
            }

            return matchFound;
        }

        private void SetListToMatchText() // just for SelectBox
        {
            // Containers exist only after layout, so UpdateLayout runs before ContainerFromItem.
            // The item is scrolled into view first so that a container is generated for it; if none
            // is, the list itself takes focus.
            if( this.SetSelectedItemToMatchTextbox( setSelectedObject: false ) )
            {
                // Highlights the item whose name the text matches; otherwise the list's first
                // item; an empty list just takes focus itself.
                this.SelectList.ScrollIntoView( this.SelectList.SelectedItem );
                this.SelectList.UpdateLayout(); // investigating workarounds for the long-lived "two-click scroll bug"
                ListBoxItem selectedContainer = this.SelectList.ItemContainerGenerator.ContainerFromItem( this.SelectList.SelectedItem ) as ListBoxItem;
                if (selectedContainer != null) selectedContainer.Focus(); else this.SelectList.Focus();
            }
            else if (this.SelectList.Items.Count > 0 )
            {
                this.SelectList.ScrollIntoView( this.SelectList.Items[0] );
                this.SelectList.UpdateLayout(); // investigating workarounds for the long-lived "two-click scroll bug"
                ListBoxItem firstContainer = this.SelectList.ItemContainerGenerator.ContainerFromItem( this.SelectList.Items[0] ) as ListBoxItem;
                if (firstContainer != null) firstContainer.Focus(); else this.SelectList.Focus();
            }
            else // nothing in list
                this.SelectList.Focus();

        }

        private void SetSelectedObjectToCurrentItem()
        {
            // Commits the list's selected item. With no selection, a non-ISelectBox item, or a
            // name equal to HideOnFilterText, SelectedObject becomes null and the placeholder is
            // shown. For example, with HideOnFilterText "All" and "All" selected, the result is
            // null plus the placeholder.
            string text = NothingSelectedText;

            if (this.SelectList.SelectedIndex == -1)
            {
                this.SelectedObject = null; // nothing selected

            }
            else
            {
                Controls.SelectBoxControl.ISelectBox sbox = this.SelectList.SelectedItem as Controls.SelectBoxControl.ISelectBox;
                if (sbox == null)
                {
                    this.SelectedObject = null;
                }
                else
                {
                    bool validSelection = true;

                    if (this.HideOnFilterText != null)
                    {
                        if (String.Compare(sbox.SelectName, this.HideOnFilterText) == 0)
                        {
                            this.SelectedObject = null;
                            validSelection = false; // avoid setting/raising event
                        }
                    }

                    if (validSelection)
                    {
                        this.SelectedObject = this.SelectList.SelectedItem;
                        if (sbox != null)
                            text = sbox.SelectName;
                    }

                }
            }

            // The text is written only when it differs, so an unchanged name does not fire the
            // text box's change handling again.
            if (String.Compare(text, this.SelectTextBox.Text) != 0)
                this.SelectTextBox.Text = text;
        }

        private void SelectTopItemInFilteredList()
        {
            // Sets only the text; committing to SelectedObject happens in the OpenPopup call that
            // follows.
            this.SelectList.SelectedIndex = 0; // also selects in the "filtered" collection

            Controls.SelectBoxControl.ISelectBox selectionBaseSelected =
                this.SelectList.SelectedItem as Controls.SelectBoxControl.ISelectBox;

            if (selectionBaseSelected == null)
            {
                this.SelectNothingInList();
                return;
            }

            this.SetSelectTextBoxText(selectionBaseSelected.SelectName);
        }

        /// <summary>
        /// Placeholder shown when nothing is selected. Text equal to it means "no selection" when
        /// committing, and a filter equal to it lets every item through.
        /// </summary>
        public string NothingSelectedText
        {
            get { return (string)this.GetValue(NothingSelectedTextProperty); }
            set { this.SetValue(NothingSelectedTextProperty, value); }
        }
        public static readonly DependencyProperty NothingSelectedTextProperty =
            DependencyProperty.Register("NothingSelectedText", typeof(string), typeof(SelectBox),
            new PropertyMetadata(null));

        /// <summary>
        /// Name of an item that cannot be committed: choosing it resets to the placeholder. It is
        /// hidden only while a filter is typed, because FilterPredicate lets everything through for
        /// an empty filter before checking this name.
        /// </summary>
        public string HideOnFilterText
        {
            get { return (string)this.GetValue(HideOnFilterTextProperty); }
            set { this.SetValue(HideOnFilterTextProperty, value); }
        }
        public static readonly DependencyProperty HideOnFilterTextProperty =
            DependencyProperty.Register("HideOnFilterText", typeof(string), typeof(SelectBox),
            new PropertyMetadata(null));

        private void SelectNothingInList()
        {
            // Resets the text and filter but leaves the list selection and SelectedObject as they
            // are.
            this.SelectTextBox.Text = this.NothingSelectedText;
            this.SelectTextBox.SelectAll();
            this.ClearFilter();
        }

        private void SelectCurrentItem()
        {
            Controls.SelectBoxControl.ISelectBox selectionBaseSelected =
                this.SelectList.SelectedItem as Controls.SelectBoxControl.ISelectBox;

            if (selectionBaseSelected == null)
            {
                this.SelectNothingInList();
                return;
            }

            this.SetSelectTextBoxText(selectionBaseSelected.SelectName);
        }

        private void SetSelectTextBoxText(string text)
        {
            bool validSelection = true;
            if (this.HideOnFilterText != null)
            {
                if (String.Compare(text, this.HideOnFilterText) == 0)
                {
                    this.SelectNothingInList();
                    validSelection = false; // avoid setting/raising event
                }
            }

            if (validSelection)
            {
                // Selecting all means the next keystroke replaces the name instead of appending to
                // it.
                this.SelectTextBox.Text = text;
                this.SelectTextBox.SelectAll();
            }
        }

        private void RefreshFilter()
        {
            // Refresh re-runs FilterPredicate over every item in the same default view that the
            // predicate was attached to.
            if (this.ItemsSource != null)
                CollectionViewSource.GetDefaultView(this.ItemsSource).Refresh();
        }

        private void ResetFilterText()
        {
            // Emptying all three makes the next key-up compare its text against an empty string.
            this._currentFilter = string.Empty;
            this._newText = string.Empty;
            this._oldFilter = string.Empty;
        }

        private void ClearFilter()
        {
            this.ResetFilterText();
            this.RefreshFilter();
        }

        private bool FilterPredicate(object value)
        {
            // Null items are hidden. An empty filter or the placeholder shows all items. An
            // ISelectBox is hidden if its name equals HideOnFilterText; otherwise it is kept when
            // its lower-cased name contains the lower-cased filter, e.g. "ERR" keeps "Error".
            // Items of other types are always shown.
            if (value == null)
                return false;

            if (this._currentFilter.Length == 0) // typed nothing
                return true;

            if (String.Compare(this._currentFilter, NothingSelectedText) == 0) // typed nothing
                return true;

            Controls.SelectBoxControl.ISelectBox sbo = value as Controls.SelectBoxControl.ISelectBox;
            if (sbo != null)
            {
                if (String.Compare(sbo.SelectName, this.HideOnFilterText) == 0)
                    return false;

                return (sbo.SelectName.ToLower().Contains(this._currentFilter.ToLower()));
            }

            return true;
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(SelectBox),
            new PropertyMetadata(OnItemsSourcePropertyChanged));

        private static void OnItemsSourcePropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SelectBox d = sender as SelectBox;

            if (d != null)
            {
                // The filter moves from the old collection's default view to the new one, so only
                // the current source is filtered by this control.
                if (e.NewValue != null)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(e.NewValue);
                    view.Filter += d.FilterPredicate;
                }

                if (e.OldValue != null)
                {
                    ICollectionView oldView = CollectionViewSource.GetDefaultView(e.OldValue);
                    oldView.Filter -= d.FilterPredicate;
                }

                // these can be null here, e.g. a one-way binding isn't ready
                d.OnItemsSourceChanged((IEnumerable)e.OldValue, (IEnumerable)e.NewValue);
            }

        }

        private void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            // Moves the CollectionChanged subscription from the old collection to the new one.
            var oldValueINotifyCollectionChanged = oldValue as INotifyCollectionChanged;
            if (oldValueINotifyCollectionChanged != null)
            {
                oldValueINotifyCollectionChanged.CollectionChanged -=
                    this.newValueINotifyCollectionChanged_CollectionChanged;
            }

            var newValueINotifyCollectionChanged = newValue as INotifyCollectionChanged;
            if (newValueINotifyCollectionChanged != null)
            {
                newValueINotifyCollectionChanged.CollectionChanged +=
                    this.newValueINotifyCollectionChanged_CollectionChanged;
            }
        }

        private void newValueINotifyCollectionChanged_CollectionChanged(object sender,
            NotifyCollectionChangedEventArgs e)
        {
        }

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set
            {
                // Compares by reference; an equal value sets nothing and raises nothing. Bindings
                // write the property without this setter, so SelectionChanged fires only for
                // assignments made through it.
                object currVal = GetValue(SelectedObjectProperty);
                if (value != currVal)
                {
                    this.SetValue(SelectedObjectProperty, value);
                    this.SetCurrentValue(SelectedObjectProperty, value);

                    this.RaiseSelectionChanged();
                }

            }
        }
        /// <summary>
        /// The default is a fresh sentinel object, so the first assignment of null still counts as
        /// a change and raises SelectionChanged.
        /// </summary>
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(SelectBox),
            new PropertyMetadata(new object(), OnSelectedObjectPropertyChanged));

        private static void OnSelectedObjectPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            SelectBox d = sender as SelectBox;

            if (d != null)
            {
                // this can be null here, e.g. a one-way binding isn't ready
                if (e.NewValue is Controls.SelectBoxControl.ISelectBox || e.NewValue == null)
                {
                    d.OnSelectedObjectChanged(e.OldValue, e.NewValue, e.Property);
                }
            }

        }

        public event Action<object> SelectionChanged;
        public void RaiseSelectionChanged()
        {
            // Handlers receive the new SelectedObject.
            if (this.SelectionChanged != null)
                this.SelectionChanged(this.SelectedObject);
        }

        // write the relevant internal state, wrestle control back into sync with the client's SelectObject props.
        private void OnSelectedObjectChanged(object oldValue, object newValue, DependencyProperty dp)
        {
            // If the active filter would hide the new item, the filter is cleared first so the
            // list holds the item before it is selected. For example, with filter "warn", setting
            // an item named "Error" clears the filter.
            if (!String.IsNullOrEmpty(this._currentFilter))
            {


                Controls.SelectBoxControl.ISelectBox selbase = newValue as Controls.SelectBoxControl.ISelectBox;
                if (selbase != null && !selbase.SelectName.ToLower().Contains(this._currentFilter.ToLower()))
                    this.ClearFilter(); // clear it, otherwise list will be blank, with all the items filtered away.
            }

            // Updates control state to match the client's SelectedObject:
            this.SelectList.SelectedItem = newValue;
            // A value that the list cannot select, null or absent, leaves SelectedItem null and
            // triggers the reset below; the text box is not set to a name here.
            if (this.SelectList.SelectedItem == null)
                this.SelectNothingInList(); // unfilter list, restore localized default prompt/text
        }

        /// <summary>
        /// Filter text as it stood at the last key-down.
        /// </summary>
        private string _oldFilter = string.Empty;
        /// <summary>
        /// Typed text at the last key-up, minus any selected trailing part.
        /// </summary>
        private string _newText = string.Empty;
        /// <summary>
        /// Text that FilterPredicate currently matches against.
        /// </summary>
        private string _currentFilter = string.Empty;
    }
}
