/*
 * Extends the WPF DataGrid with a column-header context menu whose checkable items show and hide
 * columns through a two-way binding from each item's IsChecked to the column's Visibility. The
 * grid rebuilds that menu on Loaded and after every column reorder, and builds a replacement
 * header style on Initialized. Columns can opt into custom sorting: an attached Comparer is
 * wrapped in a DataGridColumnComparer stored on the column, and a weakly subscribed Sorting
 * handler puts it on the ListCollectionView, keeping the grid's earlier CustomSort in a private
 * attached property so it can be put back. The grid also copies its selection into
 * SelectedItemsList, replaces the selection in one batch through SelectItems, and selects the
 * clicked row on mouse down in single selection mode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Comparers;

namespace Dranetia.Phoenix.DrareDor.Resources
{
    /// <summary>
    /// An extended data grid control includes right click menu on header allows to select columns to be visible or hidden
    /// </summary>
    public sealed class CustomDataGridControl : DataGrid, ISelectItems
    {
        /// <summary>
        /// Signature of ContextMenuChanged, which receives the header menu each time
        /// BuildColumnHeaderContextMenu finishes filling it.
        /// </summary>
        public delegate void OnContextMenuChanged(ContextMenu contextMenu);

        /// <summary>
        /// When this changes, OnAutoSizeColumnsChanged sets every column to one star (equal shares
        /// of the width) or to Auto. GetColumnHeaderStyle also applies star widths when the grid is
        /// initialized.
        /// </summary>
        public static DependencyProperty AutoSizeColumnsProperty =
            DependencyProperty.Register("AutoSizeColumns", typeof (bool), typeof (CustomDataGridControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnAutoSizeColumnsChanged));

        /// <summary>
        /// Holds the menu that BuildColumnHeaderContextMenu fills, and is created on the first
        /// build if null. Its items must all be MenuItems, because clearing and the Unchecked
        /// handler cast every item to MenuItem.
        /// </summary>
        public static readonly DependencyProperty ColumnHeaderContextMenuProperty =
            DependencyProperty.Register("ColumnHeaderContextMenu", typeof(ContextMenu), typeof(CustomDataGridControl),
                new UIPropertyMetadata(null));

        /// <summary>
        /// Chooses which header style resource GetColumnHeaderStyle builds on. It is read only
        /// while the grid is initialized.
        /// </summary>
        public static readonly DependencyProperty UseColumnHeaderLargeProperty =
            DependencyProperty.Register("UseColumnHeaderLarge", typeof(bool), typeof(CustomDataGridControl), new UIPropertyMetadata(false));

        /// <summary>
        /// Attached to a column. OnComparerChanged wraps the comparer in a DataGridColumnComparer
        /// held in ColumnComparerProperty, and OnDataGridSorting uses that wrapper only when
        /// UseCustomSort is true on the grid.
        /// </summary>
        public static readonly DependencyProperty ComparerProperty = DependencyProperty.RegisterAttached(
            "Comparer",
            typeof(IComparer),
            typeof(CustomDataGridControl),
            new PropertyMetadata(null, OnComparerChanged));

        /// <summary>
        /// Uses OnAutoSizeColumnsChanged as its change callback, so changing this flag also resets
        /// every column width from AutoSizeColumns.
        /// </summary>
        public static DependencyProperty IsLastContextMenuVisiblityProperty =
            DependencyProperty.Register("IsLastContextMenuVisiblity", typeof(bool), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnAutoSizeColumnsChanged));

        /// <summary>
        /// Defaults to true. It also shares OnAutoSizeColumnsChanged, so any change resets the
        /// column widths.
        /// </summary>
        public static DependencyProperty IsCopyTextVisiblityProperty =
           DependencyProperty.Register("IsCopyTextVisiblity", typeof(bool), typeof(CustomDataGridControl),
               new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                   OnAutoSizeColumnsChanged));

        public CustomDataGridControl()
        {
            // Initialized builds the header style, Loaded builds the header menu, and MouseDown
            // selects the row under the pointer in single selection mode.
            Initialized += CustomDataGridControl_Initialized;
            Loaded += HandleCustomDataGrid_Loaded;
            MouseDown += CustomDataGridControl_MouseDown;
        }

        /// <summary>
        /// Raised at the end of every BuildColumnHeaderContextMenu call, after all items are added.
        /// </summary>
        public event OnContextMenuChanged ContextMenuChanged;

        public bool AutoSizeColumns
        {
            get { return (bool) GetValue(AutoSizeColumnsProperty); }
            set { SetValue(AutoSizeColumnsProperty, value); }
        }

        public ContextMenu ColumnHeaderContextMenu
        {
            get { return (ContextMenu)GetValue(ColumnHeaderContextMenuProperty); }
            set { SetValue(ColumnHeaderContextMenuProperty, value); }
        }

        public bool UseColumnHeaderLarge
        {
            get { return (bool)GetValue(UseColumnHeaderLargeProperty); }
            set { SetValue(UseColumnHeaderLargeProperty, value); }
        }

        public bool IsLastContextMenuVisiblity
        {
            get { return (bool)GetValue(IsLastContextMenuVisiblityProperty); }
            set { SetValue(IsLastContextMenuVisiblityProperty, value); }
        }

        public bool IsCopyTextVisiblity
        {
            get { return (bool)GetValue(IsCopyTextVisiblityProperty); }
            set { SetValue(IsCopyTextVisiblityProperty, value); }
        }

        /// <summary>
        /// Typed to DataGridColumn because OnComparerChanged casts the target to DataGridColumn.
        /// </summary>
        public static void SetComparer(DataGridColumn element, IComparer value)
        {
            element.SetValue(ComparerProperty, value);
        }

        public static IComparer GetComparer(DataGridColumn element)
        {
            return (IComparer)element.GetValue(ComparerProperty);
        }

        /// <summary>
        /// Meant for the DataGrid itself: OnUseCustomSortChanged casts the target to DataGrid and
        /// attaches or detaches the sorting handler.
        /// </summary>
        public static void SetUseCustomSort(DependencyObject element, bool value)
        {
            element.SetValue(UseCustomSortProperty, value);
        }

        public static bool GetUseCustomSort(DependencyObject element)
        {
            return (bool) element.GetValue(UseCustomSortProperty);
        }

        /// <summary>
        /// dObject must be a CustomDataGridControl. Any other object turns the as-cast into null,
        /// and the GetValue call then fails.
        /// </summary>
        public static DataTemplate GetEmptyDataTemplate(DependencyObject dObject)
        {
            return (dObject as CustomDataGridControl).GetValue(EmptyDataTemplateProperty) as DataTemplate;
        }

        public static void SetEmptyDataTemplate(DependencyObject dObject, DataTemplate emptyDataTemplate)
        {
            (dObject as CustomDataGridControl).SetValue(EmptyDataTemplateProperty, emptyDataTemplate);
        }

        /// <summary>
        /// Adds an ascending sort on "Name" only when ItemsSource is a ListCollectionView whose
        /// first item has a public Name property. For example, a view over objects with Name values
        /// "b" and "a" shows "a" first. An empty source, or a first item without Name, leaves the
        /// view unsorted. Only the first item's type is checked. Every qualifying assignment
        /// appends another SortDescription to the view.
        /// </summary>
        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);

            var view = this.ItemsSource as ListCollectionView;
            if (view?.SourceCollection != null)
            {
                // sort the items source if it has property named 'Name'
                var item = view.SourceCollection.OfType<object>().FirstOrDefault();
                if (item == null || item.GetType().GetProperty("Name") == null)
                {
                    return;
                }

                view.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            }
        }

        /// <summary>
        /// CustomDataGrid on intialized
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CustomDataGridControl_Initialized(object sender, EventArgs e)
        {
            // SetStyle returns early when the grid has no columns yet, so the replacement style is
            // built only if columns exist at this point.
            SetStyle();
        }

        /// <summary>
        /// Builds temp list for columns on load event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HandleCustomDataGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire more than once. Each call clears and rebuilds the menu, so items are
            // never duplicated.
            BuildColumnHeaderContextMenu();
        }

        /// <summary>
        /// Besides returning the style, this sets every column to one star width when
        /// AutoSizeColumns is true. FindResource throws if the chosen header style key cannot be
        /// found.
        /// </summary>
        private Style GetColumnHeaderStyle()
        {
            foreach (DataGridColumn c in Columns)
            {
                if (AutoSizeColumns)
                {
                    c.Width = new DataGridLength(1, DataGridLengthUnitType.Star);
                }
            }

            var columHeaderStyle = UseColumnHeaderLarge
                ? new Style(typeof(DataGridColumnHeader), (Style)FindResource("DataGridColumnHeaderLargeStyle"))
                : new Style(typeof(DataGridColumnHeader), (Style)FindResource("DataGridColumnHeaderStyle"));

            return columHeaderStyle;
        }

        /// <summary>
        /// When ItemsSource is null, the sequence holds a single null element, so callers must
        /// expect null. Items whose row container has not been generated give null from
        /// ContainerFromItem and are skipped, so virtualized or scrolled-out rows may be missing.
        /// </summary>
        public IEnumerable<DataGridRow> GetDataGridRows()
        {
            var itemsSource = ItemsSource;
            if (itemsSource == null)
            {
                yield return null;
                yield break;
            }

            foreach (var item in itemsSource)
            {
                if (this.ItemContainerGenerator.ContainerFromItem(item) is DataGridRow dataGridRow)
                {
                    yield return dataGridRow;
                }
            }
        }

        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {
            base.OnColumnReordered(e);
            // Rebuilt after a reorder so the menu lists columns in their new DisplayIndex order.
            BuildColumnHeaderContextMenu();
        }

        /// <summary>
        /// Builds context menu for column headers
        /// </summary>
        public void BuildColumnHeaderContextMenu()
        {
            // Any menu supplied through the property is reused, and only its items are replaced.
            if (ColumnHeaderContextMenu == null)
            {
                ColumnHeaderContextMenu = new ContextMenu();
            }

            // Old items are cleared first so that each rebuild starts from an empty menu.
            ClearColumnHeaderContextMenuItems();
            // Order columns by DisplayIndex to Maintain original order with reorderable columns.
            foreach (DataGridColumn col in Columns.OrderBy(c => c.DisplayIndex).ToList())
            {
               // Only text and template columns are offered. Other column kinds never appear in
               // the menu.
               if (col is DataGridTextColumn || col is DataGridTemplateColumn)
                {
                    // Columns that are not hideable, have neither header text nor sort member, or
                    // are Collapsed get no menu item and keep their visibility as it is.
                    if (!ColumnMustStayVisible(col))
                    {
                        // Generate menu item with column header text
                        var menuItemModel = new ColumnMenuItemModel(col);
                        // The model chooses the label: HeaderFriendlyName, then the column header,
                        // then SortMemberPath. It also supplies an optional header image.
                        MenuItem mi = GenerateMenuItem(menuItemModel);

                        // Checked state should always match column.Visibility 
                        mi.IsChecked = col.Visibility == Visibility.Visible;
                        // Add event for menu item for checked and unchecked
                        mi.Unchecked += MenuItem_Unchecked;
                        // Pass DataGridColumn for menu item to modify visibility in event.
                        mi.Tag = menuItemModel;

                        // we want to Sync the checked status of the menu item with the column header visibility of DataGridColumn
                        var binding = GetBinding(mi);
                        // Binds the column's Visibility to the menu item's IsChecked, replacing
                        // any earlier binding or local value on that column. Checking or
                        // unchecking the item then shows or hides the column, and visibility
                        // changes flow back to IsChecked.
                        BindingOperations.SetBinding(col, DataGridColumn.VisibilityProperty, binding);
                        ColumnHeaderContextMenu.Items.Add(mi);
                    }
                }
            }
            // Subscribers get the same menu instance on every rebuild unless the property was null
            // beforehand.
            ContextMenuChanged?.Invoke(ColumnHeaderContextMenu);
        }

        /// <summary>
        /// Detaches the Unchecked handler and the model from each old item before removing them, so
        /// discarded items no longer call back into this grid.
        /// </summary>
        private void ClearColumnHeaderContextMenuItems()
        {
            foreach (var menuItem in ColumnHeaderContextMenu.Items.Cast<MenuItem>().ToList())
            {
                menuItem.Unchecked -= MenuItem_Unchecked;
                menuItem.Tag = null;
            }
            ColumnHeaderContextMenu.Items.Clear();
        }

        /// <summary>
        /// Returns true if the column is not hideable, has neither header nor sort member path, or is collapsed
        /// </summary>
        /// <param name="dataGridColumn"></param>
        /// <returns></returns>
        private bool ColumnMustStayVisible(DataGridColumn dataGridColumn)
        {
            // IsHidable determines whether the column can be hidden/unhidden.
            return !GetIsHideable(dataGridColumn) ||
                // can hide column if there's header OR sort property name
                ((dataGridColumn.Header == null || dataGridColumn.Header.ToString().IsNullOrEmpty())
                    && (dataGridColumn.SortMemberPath == null
                    || dataGridColumn.SortMemberPath.IsNullOrEmpty())) ||
                dataGridColumn.Visibility == Visibility.Collapsed;
        }
        /// <summary>
        /// Prevent unchecking all items
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void MenuItem_Unchecked(object sender, RoutedEventArgs e)
        {
            // By the time Unchecked fires, the clicked item is already unchecked, so the count
            // covers only the items that are still checked. With three items of which two are
            // already unchecked, unchecking the third gives a count of 0, and the item is checked
            // again. Through the binding, that keeps its column visible.
            if (sender is MenuItem clickedItem)
            {
                // Prevent them from unchecking all items and keep the checkbox checked
                if (ColumnHeaderContextMenu.Items.Cast<MenuItem>().Count(m => m.IsChecked) <= 0 ||
                    !GetIsHideable((clickedItem.Tag as ColumnMenuItemModel)?.DataGridColumn))
                {
                    // Checking the item again also restores its column's Visibility through the
                    // two-way binding.
                    clickedItem.IsChecked = true;
                }
            }
        }

        /// <summary>
        /// The header is a horizontal stack holding the label text and, when the model has an
        /// image, the image 8 pixels to its right at the model's height. StaysOpenOnClick keeps the
        /// menu open so several columns can be toggled in one visit. IsChecked starts true, and the
        /// caller overwrites it from the column's visibility.
        /// </summary>
        private MenuItem GenerateMenuItem(ColumnMenuItemModel menuItemModel)
        {
            var stack = new StackPanel { Orientation = Orientation.Horizontal };

            var textblock = new TextBlock
            {
                Text = menuItemModel.HeaderText
            };

            stack.Children.Add(textblock);

            if (menuItemModel.HeaderImage != null)
            {
                var image = new Image
                {
                    Height = menuItemModel.HeaderImageHeight,
                    Margin = new Thickness(8, 0, 0, 0),
                    Source = menuItemModel.HeaderImage
                };
                stack.Children.Add(image);
            }

            return new MenuItem
            {
                Header = stack,
                IsCheckable = true,
                IsChecked = true,
                StaysOpenOnClick = true
            };
        }
        /// <summary>
        /// Creates a Binding--> synchronize with a source and setting its
        /// checked state.
        /// </summary>
        /// <param name="source"></param>
        /// <returns></returns>
        private Binding GetBinding(object source)
        {
            // The source is the menu item and the path is IsChecked, so the binding, once set on a
            // column, reads and writes that item's check state.
            var binding = new Binding();
            binding.Source = source;
            binding.Path = new PropertyPath("IsChecked");
            binding.Mode = BindingMode.TwoWay;

            // this is to try to foud resource of converter
            if (TryFindResource("BoolToVisibilityHiddenConverter") is IValueConverter converter)
            {
                // TryFindResource returns null when the key is missing. The binding is then left
                // without a converter.
                binding.Converter = converter;
            }

            binding.BindsDirectlyToSource = true;

            return binding;
        }

        /// <summary>
        /// Star widths with a factor of 1 split the available width evenly. For example, three
        /// columns each get a third. Auto widths size each column to its content and header.
        /// </summary>
        private void SetColumnWidth()
        {
            foreach (DataGridColumn c in Columns)
            {
                c.Width = AutoSizeColumns
                    ? new DataGridLength(1, DataGridLengthUnitType.Star)
                    : new DataGridLength(1, DataGridLengthUnitType.Auto);
            }
        }

        private void SetStyle()
        {
            if (Columns == null || Columns.Count == 0)
            {
                return;
            }
            // Builds on the grid's type-keyed style resource. FindResource throws if that style is
            // missing. The new style replaces any Style set on the grid.
            Style newRedOrBlackStyle = new Style(typeof(CustomDataGridControl), (Style)FindResource(typeof(CustomDataGridControl)));
            Setter newHeaderStyle = new Setter
            {
                Property = ColumnHeaderStyleProperty,
                Value = GetColumnHeaderStyle()
            };
            // Adding the header style as a setter puts it on ColumnHeaderStyle through the grid's
            // Style.
            newRedOrBlackStyle.Setters.Add(newHeaderStyle);
            Style = newRedOrBlackStyle;
        }

        /// <summary>
        /// Shared by three properties. It recomputes every column width from AutoSizeColumns,
        /// whichever property changed.
        /// </summary>
        private static void OnAutoSizeColumnsChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            (dependencyObject as CustomDataGridControl).SetColumnWidth();
        }

        private static void OnComparerChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            // The target must be a DataGridColumn, or the cast throws.
            var column = (DataGridColumn) dependencyObject;
            // A new wrapper is created on every change, so the sort handler always reads the most
            // recent assignment.
            var columnComparer = new DataGridColumnComparer((IComparer) e.NewValue, column);
            column.SetValue(ColumnComparerProperty, columnComparer);
        }

        /// <summary>
        /// Private storage on each column for the wrapper that OnDataGridSorting reads.
        /// </summary>
        private static readonly DependencyProperty ColumnComparerProperty = DependencyProperty.RegisterAttached(
            "ColumnComparer",
            typeof(DataGridColumnComparer),
            typeof(CustomDataGridControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Stored on the grid. It holds the CustomSort that was in effect before a comparer-backed
        /// column was sorted, and it is put back when a column without a comparer is sorted.
        /// </summary>
        private static readonly DependencyProperty PreviousComparerProperty = DependencyProperty.RegisterAttached(
            "PreviousComparer",
            typeof(IComparer),
            typeof(CustomDataGridControl),
            new PropertyMetadata(null));

        /// <summary>
        /// Turning this on subscribes OnDataGridSorting to the grid's Sorting event. Turning it off
        /// unsubscribes it.
        /// </summary>
        public static readonly DependencyProperty UseCustomSortProperty =
            DependencyProperty.RegisterAttached("UseCustomSort", typeof(bool), typeof(CustomDataGridControl),
                new PropertyMetadata(false, OnUseCustomSortChanged));

        public static readonly DependencyProperty EmptyDataTemplateProperty = DependencyProperty.RegisterAttached(
            "EmptyDataTemplate", typeof(DataTemplate), typeof(CustomDataGridControl), default(PropertyMetadata));

        private static void OnUseCustomSortChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs e)
        {
            var dataGrid = (DataGrid) dependencyObject;
            if ((bool) e.NewValue)
            {
                // The weak event manager keeps the subscription without the Sorting event holding
                // a strong reference to the handler.
                WeakEventManager<DataGrid, DataGridSortingEventArgs>.AddHandler(dataGrid, nameof(DataGrid.Sorting),
                    OnDataGridSorting);
            }
            else
            {
                WeakEventManager<DataGrid, DataGridSortingEventArgs>.RemoveHandler(dataGrid, nameof(DataGrid.Sorting),
                     OnDataGridSorting);
            }
        }
        /// <summary>
        /// customised data grid's custome logic for sorting functionalities comparering with previorous data grid order and makes sure items are sorted by the property which selected in datagrid or not
        /// </summary>
        private static void OnDataGridSorting(object sender, DataGridSortingEventArgs e)
        {
            // Any exception is logged at debug level and swallowed, leaving the view with whatever
            // CustomSort had been set before the failure.
            try
            {
                var dataGridColumn = e.Column;
                var dataGridColumnComparer = (DataGridColumnComparer)dataGridColumn.GetValue(ColumnComparerProperty);

                var dataGrid = (DataGrid) sender;
                // Only a ListCollectionView supports CustomSort. For any other view the grid's
                // default sorting runs unchanged.
                var collectionView = CollectionViewSource.GetDefaultView(dataGrid.ItemsSource) as ListCollectionView;
                if (collectionView == null)
                {
                    return;
                }

                // if no dataGridColumnComparer found set previous comparer
                if (dataGridColumnComparer == null)
                {
                    // For a column without a comparer, this puts back the saved CustomSort, which
                    // may be null. Because e.Handled stays false, the DataGrid's built-in sort
                    // then runs for this column.
                    collectionView.CustomSort = (IComparer) dataGrid.GetValue(PreviousComparerProperty);
                }
                else
                {
                    // store previous comparer
                    if (!(collectionView.CustomSort is DataGridColumnComparer))
                    {
                        // Saved only when the current CustomSort is not a DataGridColumnComparer.
                        dataGrid.SetValue(PreviousComparerProperty, collectionView.CustomSort);
                    }

                    // When a column is initially sorted, SortDirection is always ListSortDirection.Ascending
                    switch (dataGridColumn.SortDirection)
                    {
                        // SortDirection still holds the state from before this click, so this
                        // toggles it: Ascending becomes Descending, and Descending or null becomes
                        // Ascending. A first click on an unsorted column (null) therefore sorts
                        // ascending.
                        case ListSortDirection.Ascending:
                            dataGridColumn.SortDirection = ListSortDirection.Descending;
                            collectionView.CustomSort = dataGridColumnComparer.Descending;
                            break;
                        case ListSortDirection.Descending:
                        case null:
                            dataGridColumn.SortDirection = ListSortDirection.Ascending;
                            collectionView.CustomSort = dataGridColumnComparer.Ascending;
                            break;
                        default:
                            // Any other enum value throws, and the catch block logs it.
                            throw new ArgumentOutOfRangeException();
                    }

                    // Marking the event handled stops the DataGrid's default sort from replacing
                    // the CustomSort and the direction set here.
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occured while handling grid sorting.", ex);
            }
        }

        /// <summary>
        /// Applies only in single selection mode. It walks up the visual tree from the element that
        /// was hit to the enclosing DataGridRow, and does nothing when the hit is outside any row.
        /// </summary>
        private void CustomDataGridControl_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (SelectionMode == DataGridSelectionMode.Single)
            {
                DependencyObject obj = (DependencyObject)e.OriginalSource;
                while (obj != null && !(obj is DataGridRow))
                {
                    obj = VisualTreeHelper.GetParent(obj);
                }
                if(!(obj is DataGridRow row))
                {
                    return;
                }
                row.IsSelected = true;
            }
        }

        /// <summary>
        /// The selected rows as a new list on each selection change, for a view model's selection
        /// property (a new list, so the view model sees a change).
        /// </summary>
        public static readonly DependencyProperty SelectedItemsListProperty =
            DependencyProperty.Register("SelectedItemsList", typeof(IList), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public IList SelectedItemsList
        {
            get => (IList)GetValue(SelectedItemsListProperty);
            set => SetValue(SelectedItemsListProperty, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            // A new list is assigned each time, so bound view models see a changed value.
            // Assigning this property from outside has no change callback, so it does not alter
            // the selection.
            SelectedItemsList = SelectedItems.Cast<object>().ToList();
        }
        #region attached properties
        /// <summary>
        /// Read by ColumnMenuItemModel as the menu label. It takes precedence over the column
        /// header and SortMemberPath.
        /// </summary>
        public static void SetHeaderFriendlyName(DependencyObject obj, string value)
        {
            obj.SetValue(HeaderFriendlyNameProperty, value);
        }

        public static string GetHeaderFriendlyName(DependencyObject obj)
        {
            return (string)obj.GetValue(HeaderFriendlyNameProperty);
        }

        public static DependencyProperty HeaderFriendlyNameProperty =
            DependencyProperty.RegisterAttached("HeaderFriendlyName", typeof(string), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(null));

        public static void SetHeaderIsFirst(DependencyObject obj, bool value)
        {
            obj.SetValue(HeaderIsFirstProperty, value);
        }

        public static bool GetHeaderIsFirst(DependencyObject obj)
        {
            return (bool)obj.GetValue(HeaderIsFirstProperty);
        }

        public static DependencyProperty HeaderIsFirstProperty = DependencyProperty.RegisterAttached(
            "HeaderIsFirst",
            typeof(bool),
            typeof(CustomDataGridControl), new PropertyMetadata(false, HeaderIsFirstChanged));

        /// <summary>
        /// Only DataGridColumns are styled, and other targets are ignored. The style is looked up
        /// in application resources, which throws if the key is missing, and it overwrites any
        /// HeaderStyle already on the column.
        /// </summary>
        public static void HeaderIsFirstChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (!(d is DataGridColumn column))
            {
                return;
            }

            var resourceKey = (bool)e.NewValue ? "DataGridCenteredSortArrowOnlyLeftMostColumnHeaderStyle" : "DataGridCenteredSortArrowOnlyColumnHeaderStyle";
            column.HeaderStyle = (Style)Application.Current.FindResource(resourceKey);
        }

        public static void SetIsHideable(DependencyObject obj, bool value)
        {
            obj.SetValue(IsHideableProperty, value);
        }

        public static bool GetIsHideable(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsHideableProperty);
        }

        /// <summary>
        /// Defaults to true. When false, the column gets no menu item, and the Unchecked handler
        /// would check its item again.
        /// </summary>
        public static DependencyProperty IsHideableProperty =
            DependencyProperty.RegisterAttached("IsHideable", typeof(bool), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(true));

        public static void SetSortArrowOnly(DependencyObject obj, bool value)
        {
            obj.SetValue(SortArrowOnlyProperty, value);
        }

        public static bool GetSortArrowOnly(DependencyObject obj)
        {
            return (bool)obj.GetValue(SortArrowOnlyProperty);
        }

        public static DependencyProperty SortArrowOnlyProperty =
            DependencyProperty.RegisterAttached("SortArrowOnly", typeof(bool), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(false));


        public static void SetSortArrowMargin(DependencyObject obj, Thickness value)
        {
            obj.SetValue(SortArrowMarginProperty, value);
        }

        public static Thickness GetSortArrowMargin(DependencyObject obj)
        {
            return (Thickness)obj.GetValue(SortArrowMarginProperty);
        }

        public static DependencyProperty SortArrowMarginProperty =
            DependencyProperty.RegisterAttached("SortArrowMargin", typeof(Thickness), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(null));

        #endregion

        /// <summary>
        /// Implements ISelectItems by replacing the whole selection. Between Begin- and
        /// EndUpdateSelectedItems, the adds are applied as one batch, so SelectedItemsList is
        /// refreshed once rather than once per item. The finally block ends the batch even if an
        /// add throws. For example, passing items A and B clears the old selection and leaves
        /// exactly A and B selected.
        /// </summary>
        public void SelectItems(IList selectedItems)
        {
            BeginUpdateSelectedItems();
            try
            {
                SelectedItems.Clear();
                foreach (var item in selectedItems)
                {
                    SelectedItems.Add(item);
                }
            }
            finally
            {
                EndUpdateSelectedItems();
            }
        }

        #region Runtime properties
        public static void SetIsRowSelectionArrorEnabled(DependencyObject obj, bool value)
        {
            obj.SetValue(IsRowSelectionArrorEnabledProperty, value);
        }

        public static bool GetIsRowSelectionArrorEnabled(DependencyObject obj)
        {
            return (bool)obj.GetValue(IsRowSelectionArrorEnabledProperty);
        }
        /// <summary>
        /// Defaults to true. With Inherits set, a value placed on an ancestor flows down to
        /// descendant elements unless they set their own.
        /// </summary>
        public static DependencyProperty IsRowSelectionArrorEnabledProperty =
            DependencyProperty.RegisterAttached("IsRowSelectionArrorEnabled", typeof(bool), typeof(CustomDataGridControl),
                new FrameworkPropertyMetadata(true, FrameworkPropertyMetadataOptions.Inherits));

        #endregion
    }
}
