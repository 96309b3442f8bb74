using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.ViewModel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Dranetia.Phoenix.Common.Components.ComboBoxes;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Threading;
using System.Windows.Threading;

namespace Dranetia.Phoenix.Common.Components.TagSelector
{
    [TemplatePart(Name = "PART_ListBox", Type = typeof(System.Windows.Controls.ListBox))]
    public class TagSelector : Control, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Placeholder chip that hosts the filter picker for the next tag; null whenever no new tag
        /// is being entered, which is what IsNewTagSelectorItemVisible reports.
        /// </summary>
        private NewTagSelectorItem _newTagSelectedItem;
        /// <summary>
        /// View over AvailableItems that hides anything already in SelectedItems; null while
        /// AvailableItems is null, in which case starting a new tag is always allowed.
        /// </summary>
        private CollectionView _remainingAvailableItemsView;
        private bool _isMouseOver;
        private ListBox _listBox;
        private FilterSelectorBox _activeNewItemSelector;
        /// <summary>
        /// Set only while the picker is closed and reopened to follow a resized chip, so those
        /// programmatic toggles do not remove the placeholder chip.
        /// </summary>
        private bool _ignoreIsDropDownOpenChanges;
        public static readonly DependencyProperty AvailableItemsProperty =
            DependencyProperty.Register("AvailableItems", typeof(IList), typeof(TagSelector),
                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(AvailableItemsPropertyChanged)));
        public static readonly DependencyProperty SelectedItemsProperty =
           DependencyProperty.Register("SelectedItems", typeof(IList), typeof(TagSelector),
                                        new FrameworkPropertyMetadata(new PropertyChangedCallback(SelectedItemsPropertyChanged)));

        private static readonly DependencyPropertyKey VisibleItemsPropertyKey = DependencyProperty.RegisterReadOnly(
           "VisibleItems", typeof(IList<TagSelectorItem>), typeof(TagSelector), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty VisibleItemsProperty = VisibleItemsPropertyKey.DependencyProperty;

        public static readonly DependencyProperty ShowItemDeleteButtonsProperty =
            DependencyProperty.Register("ShowItemDeleteButtons", typeof(bool), typeof(TagSelector),
                                       new FrameworkPropertyMetadata(false));

        public static readonly DependencyProperty HeaderTextProperty =
            DependencyProperty.Register("HeaderText", typeof(string), typeof(TagSelector), new FrameworkPropertyMetadata());

        public static readonly DependencyProperty NoItemsFoundTextProperty =
            DependencyProperty.Register("NoItemsFoundText", typeof(string), typeof(TagSelector), new FrameworkPropertyMetadata(string.Empty));
        public static readonly DependencyProperty HeaderBarVisibleProperty =
            DependencyProperty.Register("HeaderBarVisible", typeof(bool), typeof(TagSelector), new FrameworkPropertyMetadata(true));
        public event PropertyChangedEventHandler PropertyChanged;
        public event EventHandler SelectedTagsChangedEvent;
        public RelayCommand<TagSelectorItem> RemoveItemCommand { get; private set; }
        public RelayCommand<ItemSelectedEventArgs> NewItemSelectedCommand { get; private set; }
        public RelayCommand<bool> IsMouseOverChangedCommand { get; private set; }
        public RelayCommand<bool> IsDropDownOpenChangedCommand { get; private set; }
        public RelayCommand<RoutedEventArgs> NewItemSelectorLoadedCommand { get; private set; }
        public RelayCommand<SizeChangedEventArgs> ItemContainerSizeChanged { get; private set; }
        public RelayCommand<string> StartNewItemCommand { get; private set; }
        public RelayCommand ClearSelectedCommand { get; private set; }
        public Func<object, bool> AvailableItemsFilter { get; private set; }

        static TagSelector()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(TagSelector),
                new FrameworkPropertyMetadata(typeof(TagSelector))
                );
        }

        /// <summary>
        /// Debounces restoring the delete buttons after a drop-down closes; the
        /// ShowItemDeleteButtons setter stops it, so only the latest pending restore can run.
        /// </summary>
        private readonly ActionDelayer _delayer = new ActionDelayer(new TimeSpan(0, 0, 0, 0, 50), false, true);
        /// <summary>
        /// Focus may auto-open a picker only after this time, which user toggles and removals push
        /// 500 ms ahead.
        /// </summary>
        private DateTime _nextAllowAutoDropDownOnFocusTime = DateTime.UtcNow;

        public TagSelector()
        {
            RemoveItemCommand = new RelayCommand<TagSelectorItem>(ExecuteRemoveItemCommand);
            StartNewItemCommand = new RelayCommand<string>(ExecuteStartNewItemCommand, CanExecuteStartNewItemCommand);
            NewItemSelectedCommand = new RelayCommand<ItemSelectedEventArgs>(ExecuteNewItemSelectedCommand);
            ClearSelectedCommand = new RelayCommand(ExecuteClearSelectedCommand);
            IsMouseOverChangedCommand = new RelayCommand<bool>(ExecuteIsMouseOverChangedCommand);
            IsDropDownOpenChangedCommand = new RelayCommand<bool>(ExecuteIsDropDownOpenChangedCommand);
            NewItemSelectorLoadedCommand = new RelayCommand<RoutedEventArgs>(ExecuteNewItemSelectorLoadedCommand);
            ItemContainerSizeChanged = new RelayCommand<SizeChangedEventArgs>(ExecuteItemContainerSizeChanged);
            // VisibleItems mirrors SelectedItems as wrapped chips, plus at most one
            // NewTagSelectorItem placeholder at the end.
            VisibleItems = new ObservableCollection<TagSelectorItem>();
            AvailableItemsFilter = RemainingAvailableItemsFilter;
            PreviewKeyDown += TagSelector_PreviewKeyDown;
            GotFocus += TagSelector_GotFocus;
            PreviewTextInput += TagSelector_PreviewTextInput;
        }

        /// <summary>
        /// The instance handler builds a fresh filtered view each time the list is replaced;
        /// in-place changes to AvailableItems are not watched here.
        /// </summary>
        private static void AvailableItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TagSelector).AvailableItemsPropertyChanged(e.NewValue as IList, e.OldValue as IList);
        }

        public IList AvailableItems
        {
            get
            {
                return (IList)GetValue(AvailableItemsProperty);
            }

            set
            {
                SetValue(AvailableItemsProperty, value);
            }
        }

        /// <summary>
        /// Moves the collection-changed subscription from the old list to the new one, so only the
        /// current SelectedItems drives the chips.
        /// </summary>
        private static void SelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as TagSelector).SelectedItemsPropertyChanged(e.NewValue as IList, e.OldValue as IList);
        }

        public IList SelectedItems
        {
            get
            {
                return (IList)GetValue(SelectedItemsProperty);
            }

            set
            {
                SetValue(SelectedItemsProperty, value);
            }
        }
        public IList<TagSelectorItem> VisibleItems
        {
            get
            {
                return (IList<TagSelectorItem>)GetValue(VisibleItemsProperty);
            }
            private set
            {
                SetValue(VisibleItemsPropertyKey, value);
            }
        }
        public bool ShowItemDeleteButtons
        {
            get
            {
                return (bool)GetValue(ShowItemDeleteButtonsProperty);
            }
            set
            {
                // Any explicit set cancels a pending delayed restore, so an older mouse-over value
                // cannot overwrite this one later.
                _delayer.Stop();
                SetValue(ShowItemDeleteButtonsProperty, value);
            }
        }
        public string HeaderText
        {
            get
            {
                return (string)GetValue(HeaderTextProperty);
            }
            set
            {
                SetValue(HeaderTextProperty, value);
            }
        }

        public string NoItemsFoundText
        {
            get
            {
                return (string)GetValue(NoItemsFoundTextProperty);
            }
            set
            {
                SetValue(NoItemsFoundTextProperty, value);
            }
        }
        public bool HeaderBarVisible
        {
            get
            {
                return (bool)GetValue(HeaderBarVisibleProperty);
            }
            set
            {
                SetValue(HeaderBarVisibleProperty, value);
            }
        }

        private void TagSelector_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only a letter or digit typed while no picker is open starts a new tag, seeded with
            // that text; the first typed character then becomes the filter instead of being lost.
            if (!IsNewTagSelectorItemVisible && !string.IsNullOrWhiteSpace(e.Text) && char.IsLetterOrDigit(e.Text[0]))
            {
                if (StartNewItemCommand.CanExecute(e.Text))
                {
                    StartNewItemCommand.Execute(e.Text);
                    e.Handled = true;
                }
            }
        }

        private void TagSelector_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsNewTagSelectorItemVisible)
            {
                 switch (e.Key)
                {
                    case Key.Escape:
                        // Escape discards the unfinished tag and moves focus to the chip on its
                        // left, then clears selection so no chip stays highlighted.
                        RemoveNewTagSelectorItem(true);
                        ListBox.SelectedItems.Clear();
                        e.Handled = true;
                        break;
                }
            }
            else
            {
                switch (e.Key)
                {
                    case Key.Space:
                    case Key.Return:
                    case Key.Tab:
                        // Tab falls through without starting a tag so normal focus traversal still
                        // leaves the control.
                        if (e.Key != Key.Tab)
                        {
                            if (StartNewItemCommand.CanExecute(null))
                            {
                                StartNewItemCommand.Execute(null);
                                e.Handled = true;
                            }
                        }
                        break;
                    case Key.Back:
                    case Key.Delete:
                        // With chips selected, Back or Delete removes them; with none selected,
                        // the first press only selects the last chip, so deleting takes a second
                        // press.
                        if (ListBox.SelectedItems.Count > 0)
                        {
                            // First copy the ienumerable to a list before processing in 
                            //order to avoid modifying the IEnumerable and messing up iteration
                            foreach (var item in ListBox.SelectedItems.OfType<TagSelectorItem>().ToList())
                            {
                                RemoveItem(item);
                            }
                            e.Handled = true;
                        }
                        else
                        {
                            SelectAndFocusLastItem();
                            e.Handled = true;
                        }
                        break;
                    case Key.Clear:
                        break;
                    
                }
                // Arrow keys are handled in a second pass so the edit keys above take priority.
                if (!e.Handled)
                {
                    switch (e.Key)
                    {
                        case Key.Right:
                            // Right on the last chip opens a new picker instead of stopping at the
                            // end.
                            if (ListBox.SelectedItem != null && VisibleItems.Count > 0 && ListBox.SelectedItem == VisibleItems.LastOrDefault())
                            {
                                if (StartNewItemCommand.CanExecute(null))
                                {
                                    StartNewItemCommand.Execute(null);
                                    e.Handled = true;
                                }
                            }
                            else if (ListBox.SelectedItem == null && SelectFocusedItem())
                            {
                                e.Handled = true;
                            }
                            else if (FocusNextItem(ListBox.SelectedItem as TagSelectorItem, FocusNavigationDirection.Right, true) != null)
                            {
                                e.Handled = true;
                            }
                            else if (SelectAndFocusLastItem())
                            {
                                e.Handled = true;
                            }
                            break;
                        case Key.Left:
                            if (ListBox.SelectedItem == null && SelectFocusedItem())
                            {
                                e.Handled = true;
                            }
                            else if (FocusNextItem(ListBox.SelectedItem as TagSelectorItem, FocusNavigationDirection.Left, true) != null)
                            {
                                e.Handled = true;
                            }
                            else if (VisibleItems.Count > 0)
                            {
                                e.Handled = SelectAndFocusItem(VisibleItems.FirstOrDefault());
                            }
                            break;
                        case Key.Up:
                        case Key.Down:
                            if (ListBox.SelectedItem == null)
                            {
                                e.Handled = SelectFocusedItem();
                            }
                            break;
                    }
                }
            }
        }

        private bool SelectAndFocusItem(TagSelectorItem item)
        {
            // Containers exist only for realized items, so this returns false for a chip whose
            // container is not generated.
            var itemContainer = ListBox.ItemContainerGenerator.ContainerFromItem(item) as ListBoxItem;
            if (itemContainer != null)
            {
                ListBox.SelectedItems.Clear();
                itemContainer.IsSelected = true;
                itemContainer.Focus();
                return true;
            }
            return false;
        }
        private bool SelectFocusedItem()
        {
            // Works only when keyboard focus is on a chip container; focus elsewhere returns false
            // and leaves selection alone.
            var itemContainer = System.Windows.Input.Keyboard.FocusedElement as ListBoxItem;
            if (itemContainer != null)
            {
                ListBox.SelectedItems.Clear();
                itemContainer.IsSelected = true;
                return true;
            }
            return false;
        }
        private bool SelectAndFocusLastItem()
        {
            if (ListBox.Items.Count > 0)
            {
                var itemContainer = ListBox.ItemContainerGenerator.ContainerFromIndex(ListBox.Items.Count - 1) as ListBoxItem;
                if (itemContainer != null)
                {
                    ListBox.SelectedItems.Clear();
                    itemContainer.IsSelected = true;
                    itemContainer.Focus();
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Clamps to the ends: Left from index 0 stays at 0 and Right from the last chip stays
        /// there, so with three chips Right from index 2 still focuses index 2. Returns null for a
        /// null item or an ungenerated container.
        /// </summary>
        private ListBoxItem FocusNextItem(TagSelectorItem item, FocusNavigationDirection direction, bool selectItem = false)
        {
            if (item == null) return null;
            // IndexOf gives -1 for an item not in VisibleItems, so Left clamps to 0 and Right goes
            // to index 0.
            int index = VisibleItems.IndexOf(item), goToIndex;
            switch (direction)
            {
                case FocusNavigationDirection.Left:
                    goToIndex = index - 1;
                    if (goToIndex < 0) goToIndex = 0;
                    break;
                case FocusNavigationDirection.Right:
                    goToIndex = index + 1;
                    if (goToIndex > VisibleItems.Count - 1) goToIndex = VisibleItems.Count - 1;
                    break;
                case FocusNavigationDirection.First:
                    goToIndex = 0;
                    break;
                case FocusNavigationDirection.Last:
                    goToIndex = VisibleItems.Count - 1;
                    break;
                default:
                    throw new ArgumentException("Invalid FocusNavigationDirection");
            }

            // Guards the empty case, where Last gives -1 and Right clamps to -1.
            if (goToIndex >= 0 && goToIndex <= VisibleItems.Count - 1)
            {
                var itemContainer = ListBox.ItemContainerGenerator.ContainerFromIndex(goToIndex) as ListBoxItem;
                if (itemContainer != null)
                {
                    itemContainer.Focus();
                    if (selectItem)
                    {
                        ListBox.SelectedItems.Clear();
                        itemContainer.IsSelected = true;
                    }
                    return itemContainer;
                }
            }
            return null;
        }

        /// <summary>
        /// When every available item is already chosen the view is empty and no picker opens; a
        /// null view allows it.
        /// </summary>
        private bool CanExecuteStartNewItemCommand(string filterText)
        {
            // Can only add new tag selector item if there are 1 or more available (non already selected) items to provide
            return _remainingAvailableItemsView == null || _remainingAvailableItemsView.Count > 0;
        }

        private void ExecuteStartNewItemCommand(string filterText)
        {
            ListBox.SelectedItems.Clear();
            AddNewTagSelectorItem(filterText);
        }

        private void ExecuteRemoveItemCommand(TagSelectorItem item)
        {
            RemoveItem(item);
        }
        private void RemoveItem(TagSelectorItem item)
        {
            // If the item being removed is the last visible item, set focus to the item on the left instead of it going away
            if (VisibleItems.LastOrDefault() == item) FocusNextItem(item, FocusNavigationDirection.Left);
            // Do this to ensure we don't open drop down when focus changes
            UpdateNextAllowAutoDropDownOnFocusTime();
            if (item is NewTagSelectorItem)
            {
                RemoveNewTagSelectorItem(true);
            }
            else
            { 
                // A chip wrapping null is never removed from SelectedItems and raises no change
                // event.
                if (item.WrappedObject != null)
                {
                    // Removing from SelectedItems triggers SelectedItems_CollectionChanged, which
                    // removes the chip; VisibleItems is not edited here.
                    SelectedItems.Remove(item.WrappedObject);
                    SelectedTagsChangedEvent?.Invoke(this, null);
                    // VisibleItems will be automatiaclly updated in the SelectedItems_CollectionChanged handler
                }
            }
        }
        private void SelectedItemsPropertyChanged(IList newValue, IList oldValue)
        {
            // Rebuilding reads SelectedItems, which already holds the new value when this runs.
            ResyncVisibleItems();
            var bindingList = oldValue as INotifyCollectionChanged;
            if (bindingList != null) bindingList.CollectionChanged -= SelectedItems_CollectionChanged;

            bindingList = newValue as INotifyCollectionChanged;
            if (bindingList != null) bindingList.CollectionChanged += SelectedItems_CollectionChanged;

            RefreshRemainingAvailableItemsView();
        }
        /// <summary>
        /// Clearing also drops the placeholder chip while IsNewTagSelectorItemVisible stays true.
        /// </summary>
        private void ResyncVisibleItems()
        {
            VisibleItems.Clear();
            if (SelectedItems != null && SelectedItems.Count > 0)
            {
                foreach (var item in SelectedItems)
                {
                    VisibleItems.Add(new TagSelectorItem(item));
                }
            }
        }
        private void SelectedItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no item lists, so the chips are rebuilt from SelectedItems.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                ResyncVisibleItems();
            }
            else
            {
                if (e.OldItems != null)
                {
                    // Copied to a list first because removing from VisibleItems while enumerating
                    // it would throw.
                    foreach (var item in VisibleItems.Where(i => e.OldItems.Contains(i.WrappedObject)).ToList())
                    {
                        VisibleItems.Remove(item);
                    }
                }

                if (e.NewItems != null)
                {
                    // Skips items that already have a chip, so an added value that already has a
                    // chip gets no second one.
                    var existingWrappedItems = VisibleItems.Where(i => e.NewItems.Contains(i.WrappedObject)).Select(i => i.WrappedObject).ToList();
                    foreach (var newItem in e.NewItems)
                    {
                        if (!existingWrappedItems.Contains(newItem))
                        {
                            VisibleItems.Add(new TagSelectorItem(newItem));
                        }
                    }
                }
            }
            RefreshRemainingAvailableItemsView();
        }

        public bool IsNewTagSelectorItemVisible
        {
            get { return _newTagSelectedItem != null; }
        }

        /// <summary>
        /// Keeps an available item only if it is not yet chosen; uses IList equality, so equal
        /// values count as chosen.
        /// </summary>
        private bool RemainingAvailableItemsFilter(object obj)
        {
            return SelectedItems.IndexOf(obj) == -1;
        }

        private void ExecuteNewItemSelectedCommand(ItemSelectedEventArgs e)
        {
            // This has to occur before the SelectedItems add so that we can detect if focus is even and when creating a new TagSelectorItem we won't be moving focus
            RemoveNewTagSelectorItem(false);

            SelectedItems.Add(e.Item);
            // Need to fire this here too since removing SelectedItems add this to the ObservableCollection
            SelectedTagsChangedEvent?.Invoke(this, null);

            // Tells the picker to close itself after the choice.
            e.CloseDropDown = true;
            ScrollToBottom();
            FocusLastItem();

            // If tab was pressed, add a new selector. ItemSelectedEventArgs pass through the event that kicked off the selection, so we can check it here
            var k = e.SourceEventArgs as KeyEventArgs;
            // Tab after a choice queues a new picker so entry continues; it runs after the current
            // key handling and focus changes finish.
            if (k != null && k.Key == Key.Tab)
            {
               Application.Current.Dispatcher.InvokeAsync(
                   () =>
                   {
                       if (StartNewItemCommand.CanExecute(null))
                       {
                           StartNewItemCommand.Execute(null);
                       }
                   });
            }
        }

        /// <summary>
        /// Focuses the last chip without leaving it selected unless something was already selected.
        /// </summary>
        private void FocusLastItem()
        {
            if (ListBox.Items.Count > 0)
            {
                var itemContainer = ListBox.ItemContainerGenerator.ContainerFromIndex(ListBox.Items.Count - 1) as ListBoxItem;
                if (itemContainer != null)
                {
                    // Preserve the selected count because calling itemContainer.Focus() will select the previously focused item (even through the console doesn't tell us their isselected prop is changing)
                    var selectedCount = ListBox.SelectedItems.Count;
                    itemContainer.Focus();
                    // Only undoes selection that this Focus call caused; an existing selection is
                    // left as is.
                    if (selectedCount == 0 && ListBox.SelectedItems.Count > 0)
                    {
                        // Focusing an item will select it so we want to clear that
                        ListBox.SelectedItems.Clear();
                    }
                }
            }
        }

        private void ScrollToBottom()
        {
            if (VisibleItems.Count > 0)
            {
                ListBox.ScrollIntoView(VisibleItems.Last());
            }
        }

        private void AddNewTagSelectorItem(string filterText)
        {
            if (!IsNewTagSelectorItemVisible)
            {
                // Cleared until the new picker raises its Loaded command and registers itself.
                _activeNewItemSelector = null;
                _newTagSelectedItem = new NewTagSelectorItem();
                _newTagSelectedItem.FilterText = filterText;
                VisibleItems.Add(_newTagSelectedItem);
            }
            // Runs even when a picker already exists so it is brought back into view.
            ScrollToBottom();
        }

        private void RemoveNewTagSelectorItem(bool setFocusToClosestItem)
        {
            if (IsNewTagSelectorItemVisible)
            {
                if (setFocusToClosestItem)
                {
                    // Focus moves before removal while the placeholder still has an index to step
                    // left from.
                    FocusNextItem(_newTagSelectedItem, FocusNavigationDirection.Left);
                }
                VisibleItems.Remove(_newTagSelectedItem);
                _newTagSelectedItem = null;
                _activeNewItemSelector = null;
            }
        }

        private void ExecuteClearSelectedCommand()
        {
            // SelectedItems_CollectionChanged rebuilds the chips, which also drops any open
            // placeholder chip.
            SelectedItems.Clear();
            // Need to fire this here too since removing SelectedItems add this to the ObservableCollection
            SelectedTagsChangedEvent?.Invoke(this, null);
        }

    


        private void RefreshRemainingAvailableItemsView()
        {
            if (_remainingAvailableItemsView != null)
            {
                // Invoke re-filtering
                _remainingAvailableItemsView.Refresh();
            }
        }

        private void AvailableItemsPropertyChanged(IList newValue, IList oldValue)
        {
            if (newValue != null)
            {
                // A new view per list; the filter reads SelectedItems, so selection changes need
                // Refresh to take effect.
                _remainingAvailableItemsView = new ListCollectionView(newValue);
                _remainingAvailableItemsView.Filter = RemainingAvailableItemsFilter;
            }
            else
            {
                _remainingAvailableItemsView = null;
            }
        }

        private void ExecuteIsMouseOverChangedCommand(bool isMouseOver)
        {
            // Also stops any pending delayed restore because the setter calls Stop.
            ShowItemDeleteButtons = isMouseOver;
            _isMouseOver = isMouseOver;
        }

        private void ExecuteIsDropDownOpenChangedCommand(bool isDropDownOpen)
        {
            // Do this to ensure we don't open drop down when focus changes
            UpdateNextAllowAutoDropDownOnFocusTime();

            // The time is pushed ahead even for ignored toggles.
            if (_ignoreIsDropDownOpenChanges) return;

            if (isDropDownOpen)
            {
                ShowItemDeleteButtons = false;
            }
            else
            {
                // Closing the drop-down abandons the unfinished tag without moving focus.
                RemoveNewTagSelectorItem(false);
                // Restored after a short delay using the latest mouse state, not the state at
                // close time.
                _delayer.Execute(() => { ShowItemDeleteButtons = _isMouseOver; });
            }
        }

        public ListBox ListBox
        {
            get
            {
                if (_listBox == null)
                {
                    // Looked up once and cached, so the template must be applied before keyboard
                    // handling or commands use it.
                    _listBox = GetTemplateChild("PART_ListBox") as ListBox;
                }
                return _listBox;
            }
        }

        private void ExecuteNewItemSelectorLoadedCommand(RoutedEventArgs e)
        {
            _activeNewItemSelector = e.Source as FilterSelectorBox;
        }

        private void ExecuteItemContainerSizeChanged(SizeChangedEventArgs e)
        {
            // When a chip grows while the picker is open, the drop-down is closed and reopened at
            // render priority so it is placed against the new layout.
            if (IsNewTagSelectorItemVisible && _activeNewItemSelector != null && _activeNewItemSelector.IsDropDownOpen)
            {
                // This is a really hacky work-around to make the open drop down follow the combo box as it grows
                _ignoreIsDropDownOpenChanges = true;
                try
                {
                    ScrollToBottom();
                    // The ignore flag is reset in finally before the queued reopen runs, so that
                    // reopen is processed normally.
                    _activeNewItemSelector.IsDropDownOpen = false;
                    Application.Current.Dispatcher.InvokeAsync(() => _activeNewItemSelector.IsDropDownOpen = true, DispatcherPriority.Render);
                }
                finally
                {
                    _ignoreIsDropDownOpenChanges = false;
                }
            }
        }

        protected void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            if (propertyName.HasValue() && PropertyChanged != null)
            {
                PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private void TagSelector_GotFocus(object sender, RoutedEventArgs e)
        {

            // Focus arriving on an element whose text contains "Clear" never auto-opens the
            // picker, so clearing does not start a new tag at once.
            if (e.OriginalSource != null && e.OriginalSource.ToString().Contains(@"Clear"))
            {
                return;
            }

            // Auto-opens only when nothing is chosen and no recent toggle or removal pushed the
            // allowed time ahead.
            if (!IsNewTagSelectorItemVisible && SelectedItems.Count == 0 && DateTime.UtcNow > _nextAllowAutoDropDownOnFocusTime)
            {
                // Deferred so the picker is added after the focus change completes.
                Application.Current.Dispatcher.InvokeAsync(
                    () =>
                    {
                        if (StartNewItemCommand.CanExecute(null))
                        {
                            StartNewItemCommand.Execute(null);
                        }
                    });
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }

        private void UpdateNextAllowAutoDropDownOnFocusTime()
        {
            // Keyboard clicks generate a toggle event but we don't need to react to those events so put in a delay 
            // that prevents the toggle event from causing us to show drop down again because a focus event is also triggered
            _nextAllowAutoDropDownOnFocusTime = DateTime.UtcNow.AddMilliseconds(500);
        }

        /// <summary>The name 004's views bind the selection under: it sets the same list as SelectedItems.</summary>
        public static readonly DependencyProperty SelectedTagsProperty = DependencyProperty.Register("SelectedTags", typeof(IList), typeof(TagSelector),
            new FrameworkPropertyMetadata((d, e) => ((TagSelector)d).SelectedItems = (IList)e.NewValue));

        public IList SelectedTags
        {
            get { return (IList)GetValue(SelectedTagsProperty); }
            set { SetValue(SelectedTagsProperty, value); }
        }
    }
}
