/*
 * Code-behind for a view that holds four data grids (devices, data sources, device I/O and access
 * points) and tracks which one is active from the view model's display type. On load it restores
 * every grid's column layout and sort settings from two shared settings files and subscribes to
 * item changes. On unload, or when a grid becomes hidden, it writes settings back out. On unload
 * only the grid matching the display type is saved. Sorting a column that has a custom comparer
 * rewrites that grid's entry in the sort file. The devices grid's disclosure header button, its
 * context menu and the commission status column are all driven from the device models and from
 * site-change messages, and the user's column preference is kept in a static field across
 * instances.
 */
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Behaviors;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Extensions;
using GridSettings = Dranetia.Phoenix.Common.GridSettings;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Interaction logic for DeviceListView.xaml
    /// </summary>
    public partial class DeviceListView : UserControl, IBindingWatcherCallback
    {
        #region Constants
        /// <summary>
        /// Every grid reads and writes its column layout through this one file name, so all four
        /// grids share it.
        /// </summary>
        public const string GRID_COLUMN_SETTINGS_FILE_NAME = @"GridColumnSettings.xml";
        /// <summary>
        /// Shared by all four grids. Grid_Sorting reads the whole object, replaces one grid's entry
        /// and saves it back, so the other grids' entries are kept.
        /// </summary>
        public const string GRID_SORT_INFO_FILE_NAME = @"GridSortInfo.xml";
        #endregion

        #region Fields
        /// <summary>
        /// Stays null until DataSourceGrid_Loaded finds the header button in devicesGrid's visual
        /// tree. RefreshExpandDetailsHeaderButton does nothing while it is null.
        /// </summary>
        private HoverImageButton _expandDetailsBtn;
        /// <summary>
        /// Three states (open, closed, mixed), each with normal, hover and pressed images.
        /// RefreshExpandDetailsHeaderButton assigns one state's three images at a time. The lookups
        /// run during construction, so Application.Current must already exist. The as cast leaves a
        /// field null when a resource is not an ImageSource.
        /// </summary>
        private readonly ImageSource _disclosureOpen = Application.Current.FindResource("DisclosureOpen14x14B1OnD4Image") as ImageSource;
        private readonly ImageSource _disclosureClosed = Application.Current.FindResource("DisclosureClosed14x14B1OnD4Image") as ImageSource;
        private readonly ImageSource _disclosureMixed = Application.Current.FindResource("DisclosureMixed14x14B1OnD4Image") as ImageSource;

        private readonly ImageSource _disclosureOpenHover = Application.Current.FindResource("DisclosureOpen14x14AOnD4Image") as ImageSource;
        private readonly ImageSource _disclosureClosedHover = Application.Current.FindResource("DisclosureClosed14x14AOnD4Image") as ImageSource;
        private readonly ImageSource _disclosureMixedHover = Application.Current.FindResource("DisclosureMixed14x14AOnD4Image") as ImageSource;

        private readonly ImageSource _disclosureOpenPressed = Application.Current.FindResource("DisclosureOpen14x14ActiveAOnD4Image") as ImageSource;
        private readonly ImageSource _disclosureClosedPressed = Application.Current.FindResource("DisclosureClosed14x14ActiveAOnD4Image") as ImageSource;
        private readonly ImageSource _disclosureMixedPressed = Application.Current.FindResource("DisclosureMixed14x14ActiveAOnD4Image") as ImageSource;

        /// <summary>
        /// BindingToWatchChanged sends devices-detail count changes through this delayer, so the
        /// header button is refreshed 250 ms later rather than inside the watcher callback.
        /// </summary>
        private readonly ActionDelayer _refreshCollapseAllButtonDelayer = new ActionDelayer(TimeSpan.FromMilliseconds(250), false, true);
        /// <summary>
        /// Cleared after the first Loaded. The commission preference is captured from the restored
        /// column only once, so later loads do not overwrite it with a Collapsed state the view
        /// forced itself.
        /// </summary>
        private bool _isInitialLoading = true;
        /// <summary>
        /// Static, so it is shared by every instance of this view. True means the column was
        /// Visible before it was collapsed for a non-VX site; false means it was Hidden (or
        /// Collapsed on first load).
        /// </summary>
        private static bool SavedCommissionColumnVisibilityPref = true;//alias user preference for what the device list should look like
        #endregion

        #region Constructors
        public DeviceListView()
        {
            // Must run before the handlers below are attached, because it creates the named grids
            // they refer to.
            InitializeComponent();

            Loaded += DeviceListView_Loaded;
            Unloaded += DeviceListView_Unloaded;

            // Only devicesGrid reports row-detail changes, because only its rows feed the
            // expand/collapse header button. All four grids share one visibility handler, which
            // saves or restores settings for whichever grid changed.
            devicesGrid.RowDetailsVisibilityChanged += DevicesGrid_RowDetailsVisibilityChanged;
            devicesGrid.IsVisibleChanged += DevicesGrid_IsVisibleChanged;
            dataSourceGrid.IsVisibleChanged += DevicesGrid_IsVisibleChanged;
            deviceIOsGrid.IsVisibleChanged += DevicesGrid_IsVisibleChanged;
            accessPointsGrid.IsVisibleChanged += DevicesGrid_IsVisibleChanged;

            // Registers with the default Messenger, with this view as recipient. Each site change
            // re-evaluates the commission status column.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<SelectedSiteChangedMessage>(this, OnSelectedSiteChangedMessageReceived);
        }
        #endregion
        #region Fields
        //store the window for this user control so we can check if its focused or not
        //later on when this view loads and unloads, so we can use it to focus the device grid if this window has focus
        private Window _window;
        #endregion

        // Using a DependencyProperty as the backing store for ActiveDataGrid.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ActiveDataGridProperty =
            DependencyProperty.Register("ActiveDataGrid", typeof (CustomDataGridControl), typeof (DeviceListView), new FrameworkPropertyMetadata(null));

        #region Guard Method
        private ManageDevicesViewModel ViewModel
        {
            get { return DataContext as ManageDevicesViewModel; }
        }
        #endregion

        #region View Events
        /// <summary> 
        /// Method that gets triggered with view load. Currently v
        /// used for initial setup i.e. restoring column setting from last application run. 
        /// </summary> 
        private void DeviceListView_Loaded(object sender, RoutedEventArgs e)
        {
            // May be null; it is passed as is to the sort restore calls.
            ManageDevicesViewModel viewModel = DataContext as ManageDevicesViewModel;

            // Selects the active grid first, so ActiveDataGrid already matches the display type
            // when settings are restored.
            SetActiveDataGrid();

            // All four grids are restored here, not only the visible one.
            devicesGrid.RestoreDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
            dataSourceGrid.RestoreDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
            deviceIOsGrid.RestoreDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
            accessPointsGrid.RestoreDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
            
            devicesGrid.RestoreDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME, viewModel);
            dataSourceGrid.RestoreDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME, viewModel);
            deviceIOsGrid.RestoreDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME, viewModel);
            accessPointsGrid.RestoreDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME, viewModel);

            if (_isInitialLoading)
            {
                // Visible becomes true; Hidden and Collapsed both become false. The restored
                // layout is read before UpdateCommissionStatusColumnVisibility may collapse the
                // column for a non-VX site.
                SavedCommissionColumnVisibilityPref = devicesGridCommissionStatusColumn.Visibility == Visibility.Visible;
                UpdateCommissionStatusColumnVisibility(ViewModel?.IsVxSystemSelected ?? false);
                _isInitialLoading = false;
            }

            // The window is found from the event source and kept for the focus logic in
            // DevicesList_CollectionChanged. It is cleared again on unload.
            if (e != null)
            {
                _window = Window.GetWindow(e.OriginalSource as DependencyObject);
            }

            //register collection changed
            SubscribeCollectionChangedEvent();
        }

        /// <summary> 
        /// Method that gets triggered with view unload. Currently v
        /// used for internal memory cleanup e.g. write out user setting etc. 
        /// </summary> 
        private void DeviceListView_Unloaded(object sender, RoutedEventArgs e)
        {
            // When this returns early, nothing is saved and the collection handlers stay attached.
            ManageDevicesViewModel viewModel = DataContext as ManageDevicesViewModel;

            //if the view model is null or not loaded and is not loading - do not saving the sort setting
            if (viewModel == null || (!viewModel.Loaded && !viewModel.IsLoadingInProgress))
            {
                return;
            }

            // Puts the commission column back to the user's preference before writing, so the
            // saved layout records the user's choice rather than the collapse forced for a non-VX
            // site.
            RestoreCommissionStatusColumnToUserPref();
            // Only the grid matching the current display type is saved. Any value other than the
            // three listed falls through to the devices grid.
            switch (viewModel.FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DATASOURCES:

                    dataSourceGrid.WriteDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME);
                    dataSourceGrid.WriteDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                    break;
                case DeviceTabDisplayType.DEVICE_IO:

                    deviceIOsGrid.WriteDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME);
                    deviceIOsGrid.WriteDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                    break;
                case DeviceTabDisplayType.ACCESS_POINTS:

                    accessPointsGrid.WriteDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME);
                    accessPointsGrid.WriteDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                    break;
                case DeviceTabDisplayType.DEVICES:
                default:
                    devicesGrid.WriteDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME);
                    devicesGrid.WriteDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                    break;
            }

            //unsubscribe from collection changed
            UnSubscribeCollectionChangedEvent();

            _window = null;
        }

        /// <summary>
        /// Sorts are only persisted for columns that have a custom comparer. WPF raises Sorting
        /// before the column's direction changes, so the stored direction is the flipped current
        /// one. For example, Ascending now is saved as Descending, and an unsorted (null) column is
        /// saved as Ascending.
        /// </summary>
        private void Grid_Sorting(object sender, DataGridSortingEventArgs e)
        {
            IComparer comparer = CustomDataGridControl.GetComparer(e.Column);
            CustomDataGridControl grid = (CustomDataGridControl)sender;
            GridSettings.GridSortSettings gridSortInfo = DrareDorGridColumnSettingsHelper.GetSortInfo(GRID_SORT_INFO_FILE_NAME);

            if (comparer != null)
            {
                // Existing sort descriptions are removed so they are not combined with the
                // comparer-based sort.
                if (grid.Items.SortDescriptions?.Count > 0)
                {
                    grid.Items.SortDescriptions.Clear();
                }

                // The column header, converted to a string, identifies the column in the saved
                // settings, together with the comparer's type name.
                GridSettings.SortSettings gridSortSetting = new GridSettings.SortSettings(true, null, e.Column.SortDirection == ListSortDirection.Ascending ? ListSortDirection.Descending : ListSortDirection.Ascending, comparer.GetType().ToString(), Convert.ToString(e.Column.Header));

                // If Devices grid
                if (grid == devicesGrid)
                {
                    gridSortInfo.DevicesGridSortSettings = gridSortSetting;
                    
                    // Potentially inject the site id for the comparer
                    ManageDevicesViewModel viewModel = DataContext as ManageDevicesViewModel;
                    // AddedCommissionedComparer is given the view model's SiteId before the sort
                    // runs; it gets null when there is no view model.
                    if (comparer is AddedCommissionedComparer)
                    {
                        (comparer as AddedCommissionedComparer).SelectedSiteId = viewModel?.SiteId;
                    }
                }
                // If Data Souce grid
                else if (grid == dataSourceGrid)
                {
                    gridSortInfo.DataSourceGridSortSettings = gridSortSetting;
                }
                // If Device IO grid
                else if (grid == deviceIOsGrid)
                {
                    gridSortInfo.DeviceIoGridSortSettings = gridSortSetting;
                }
                // If Access Points grid
                else if (grid == accessPointsGrid)
                {
                    gridSortInfo.AccessPointsGridSortSettings = gridSortSetting;
                }

                // The file is written even when the sender matches none of the four grids; in that
                // case its content is unchanged.
                DrareDorGridColumnSettingsHelper.SaveSortInfo(gridSortInfo, GRID_SORT_INFO_FILE_NAME);
            }
        }

        /// <summary>
        /// Handles all four grids. Nothing happens unless a view model exists and reports
        /// IsActiveTab. A grid that becomes visible reloads its settings, and one that becomes
        /// hidden saves them.
        /// </summary>
        private void DevicesGrid_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CustomDataGridControl grid = (CustomDataGridControl)sender;
            ManageDevicesViewModel viewModel = DataContext as ManageDevicesViewModel;

            if (!(viewModel?.IsActiveTab == true))
            {
                return;
            }

            if (grid.IsVisible)
            {
                grid.RestoreDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                grid.RestoreDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME, viewModel);
            }
            // Grid is about to become invisible. So, let's persist status values (if needed)
            else if (!grid.IsVisible)
            {
                // Restores the commission column preference before writing, for the same reason as
                // on unload.
                RestoreCommissionStatusColumnToUserPref();
                grid.WriteDrareDorGridColumnSettings(GRID_COLUMN_SETTINGS_FILE_NAME);
                grid.WriteDrareDorSortInfo(GRID_SORT_INFO_FILE_NAME);
            }
        }

        ///<summary>
        /// method to refocus the device grid in case of devices row count change - like
        /// when a toast is added or removed from the VM (can steal the focus)
        /// </summary>
        private void DevicesList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Focus goes back only to a DataGrid that contains the element currently focused in
            // the stored window. If _window is null (before load or after unload), or focus is
            // outside any DataGrid, nothing happens.
            DataGrid grid = null;

            //if this window has focus
            if (_window != null)
            {
                //get the focused element, it should be the data grid
                if (FocusManager.GetFocusedElement(_window) is DependencyObject element)
                {
                    //search up the parent chain until we find the device grid
                    grid = element.FindVisualParent<DataGrid>();
                }

            }
            //if we found the device grid - set the focus back to it
            grid?.Focus();
        }

        /// <summary>
        /// Attaches to each grid's ItemCollection, which implements INotifyCollectionChanged.
        /// Called on Loaded and paired with UnSubscribeCollectionChangedEvent on Unloaded.
        /// </summary>
        private void SubscribeCollectionChangedEvent()
        {
            ((INotifyCollectionChanged)devicesGrid.Items).CollectionChanged += DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)dataSourceGrid.Items).CollectionChanged += DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)deviceIOsGrid.Items).CollectionChanged += DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)accessPointsGrid.Items).CollectionChanged += DevicesList_CollectionChanged;
        }

        private void UnSubscribeCollectionChangedEvent()
        {
            ((INotifyCollectionChanged)devicesGrid.Items).CollectionChanged -= DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)dataSourceGrid.Items).CollectionChanged -= DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)deviceIOsGrid.Items).CollectionChanged -= DevicesList_CollectionChanged;
            ((INotifyCollectionChanged)accessPointsGrid.Items).CollectionChanged -= DevicesList_CollectionChanged;
        }

        /// <summary>
        /// A double click that starts inside a ToggleButton named ShowDetails is ignored; any other
        /// double click on a row toggles its details. Exceptions are logged at debug level and
        /// swallowed.
        /// </summary>
        private void OnDeviceGridRowDoubleClick(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (((e.OriginalSource as DependencyObject)?.FindVisualParent<ToggleButton>())?.Name.Equals("ShowDetails") == true)
                {
                    return;
                }

                ToggleDeviceDetailsVisibility(sender as DataGridRow);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Only device models with at least one data source are toggled. A null DataSources list
        /// counts as zero, so those rows never expand.
        /// </summary>
        private void ToggleDeviceDetailsVisibility(DataGridRow dataGridRow)
        {
            if ((dataGridRow?.DataContext as DrareDorDeviceModel) is DrareDorDeviceModel viewModel)
            {
                if ((viewModel.DataSources?.Count ?? 0) > 0)
                {
                    viewModel.IsDetailsVisible = !viewModel.IsDetailsVisible;
                }
            }
        }

        /// <summary>
        /// Called by the binding watchers. A change to the display type reselects the active grid,
        /// and a change to the devices-detail count refreshes the header button through the 250 ms
        /// delayer.
        /// </summary>
        public void BindingToWatchChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender == TypeToDisplayPropertyWatcher)
            {
                SetActiveDataGrid();
            }
            else if (sender == devicesDetailsCollectionViewCountWatcher)
            {
                _refreshCollapseAllButtonDelayer.Execute(() => { RefreshExpandDetailsHeaderButton(); });
            }
        }

        private void SetActiveDataGrid()
        {
            try
            {
                // When the view model or filter is missing, the enum's default value is used. A
                // value that matches none of the cases leaves ActiveDataGrid as it was.
                switch (ViewModel?.FilterDevicesInfo?.TypeToDisplay ?? default(DeviceTabDisplayType))
                {
                    case DeviceTabDisplayType.DEVICES:
                        ActiveDataGrid = devicesGrid;
                        break;
                    case DeviceTabDisplayType.DATASOURCES:
                        ActiveDataGrid = dataSourceGrid;
                        break;
                    case DeviceTabDisplayType.DEVICE_IO:
                        ActiveDataGrid = deviceIOsGrid;
                        break;
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        ActiveDataGrid = accessPointsGrid;
                        break;
                }

                // Clears the grid's selection when the view model holds no selected items, so the
                // view matches an empty selection. Exceptions are logged at debug level and
                // swallowed.
                if ((ViewModel?.SelectedItems?.Count ?? 0) == 0)
                {
                    ActiveDataGrid.SelectedIndex = -1;
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while setting data grid visibility", ex);
            }
        }

        /// <summary>
        /// Backed by ActiveDataGridProperty so that XAML can bind to whichever grid is active.
        /// </summary>
        public CustomDataGridControl ActiveDataGrid
        {
            get { return (CustomDataGridControl) GetValue(ActiveDataGridProperty); }
            set { SetValue(ActiveDataGridProperty, value); }
        }
        #endregion

        #region Listeners
        private void SelectAllButton_Click(object sender, RoutedEventArgs e)
        {
            // Acts only when the active grid is visible. Checked selects every row; unchecked
            // clears the selection by setting SelectedIndex to -1.
            if (ActiveDataGrid.Visibility == Visibility.Visible)
            {
                if (SelectAllButton.IsChecked == true)
                {
                    ActiveDataGrid.SelectAll();
                    SelectAllButton.IsChecked = true;
                }
                else
                {
                    ActiveDataGrid.SelectedIndex = -1;
                    SelectAllButton.IsChecked = false;
                }
            }
        }

        /// <summary> 
        /// Method that gets triggered with on collapse/expand toggle. 
        /// The value of the toggle is used to keep track of collapse/expand state for entire row set used for
        /// collapse/expand all toggle. 
        /// </summary> 
        private void DevicesGrid_RowDetailsVisibilityChanged(object sender, DataGridRowDetailsEventArgs e)
        {
            RefreshExpandDetailsHeaderButton();
        }

        /// <summary>
        /// Scans the devices grid's items and stops as soon as it has seen both shown and hidden
        /// details. No hidden rows with at least one shown gives the open images and Tag true.
        /// Hidden rows with none shown gives the closed images and Tag true. Anything else gives
        /// the mixed images and Tag false. For example, [shown, hidden, shown] stops at the second
        /// item and yields mixed, enabled; an empty list leaves both flags false and yields mixed,
        /// disabled.
        /// </summary>
        private void RefreshExpandDetailsHeaderButton()
        {
            if (_expandDetailsBtn == null || devicesGrid.ItemsSource == null)
            {
                return;
            }

            bool isAnyVisible = false;
            bool isAnyHidden = false;
            bool isEmpty = true;

            // OfType skips any item that is not a DrareDorDeviceModel, so such items affect
            // neither flag nor isEmpty.
            foreach (DrareDorDeviceModel device in devicesGrid.ItemsSource.OfType<DrareDorDeviceModel>())
            {
                isEmpty = false;

                if (device.IsDetailsVisible)
                {
                    isAnyVisible = true;
                }
                else
                {
                    isAnyHidden = true;
                }

                if (isAnyVisible && isAnyHidden)
                {
                    break; // mixed state
                }
            }

            if (isAnyHidden == false && isAnyVisible) // all collapsed
            {
                _expandDetailsBtn.Tag = true;
                _expandDetailsBtn.IsEnabled = true;
                _expandDetailsBtn.NormalImage = _disclosureOpen;
                _expandDetailsBtn.HoverImage = _disclosureOpenHover;
                _expandDetailsBtn.PressedImage = _disclosureOpenPressed;
            }
            else if (isAnyHidden && isAnyVisible == false) // all expanded
            {
                _expandDetailsBtn.Tag = true;
                _expandDetailsBtn.IsEnabled = true;
                _expandDetailsBtn.NormalImage = _disclosureClosed;
                _expandDetailsBtn.HoverImage = _disclosureClosedHover;
                _expandDetailsBtn.PressedImage = _disclosureClosedPressed;
            }
            else // mixed
            {
                _expandDetailsBtn.Tag = false;
                _expandDetailsBtn.IsEnabled = !isEmpty; // disable all collapse/expand if grid is empty
                _expandDetailsBtn.NormalImage = _disclosureMixed;
                _expandDetailsBtn.HoverImage = _disclosureMixedHover;
                _expandDetailsBtn.PressedImage = _disclosureMixedPressed;
            }
        }
        #endregion

        /// <summary>
        /// Searches devicesGrid's visual tree, despite the handler's name, for the header button
        /// named expandDetailsHeaderButton. The first match is kept and refreshed at once. If the
        /// header template is not built yet, nothing is found and _expandDetailsBtn stays null.
        /// </summary>
        private void DataSourceGrid_Loaded(object sender, RoutedEventArgs e)
        {
            // Get a handle to the expandDetailsHeaderButton button
            foreach (HoverImageButton hoverButton in devicesGrid.FindVisualChildren<HoverImageButton>())
            {
                if (hoverButton != null && hoverButton.Name == "expandDetailsHeaderButton")
                {
                    _expandDetailsBtn = hoverButton;
                    RefreshExpandDetailsHeaderButton();
                    break;
                }
            }
        }

        /// <summary>
        /// Any open context menu is closed first. When the header button is enabled (the devices
        /// grid has items), the menu and copy text are shown, and CollapseAll is shown only if at
        /// least one device has details visible. Otherwise the menu is hidden.
        /// </summary>
        private void DevicesGrid_MouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            CustomDataGridControl grid = (CustomDataGridControl)sender;
            if (grid.ContextMenu.IsOpen)
            {
                grid.ContextMenu.IsOpen = false;
            }

            Visibility visibilitySetting = Visibility.Collapsed;

            if (_expandDetailsBtn?.IsEnabled == true)
            {
                grid.IsCopyTextVisiblity = true;
                grid.ContextMenu.Visibility = System.Windows.Visibility.Visible;

                // Reads devicesGrid's items and menu whichever grid raised the event; the first
                // device with visible details decides, and the loop stops there.
                foreach (DrareDorDeviceModel device in devicesGrid.ItemsSource.OfType<DrareDorDeviceModel>())
                {
                    if (device.IsDetailsVisible)
                    {
                        visibilitySetting = Visibility.Visible;
                        break;
                    }
                }

                foreach (MenuItem menuItem in devicesGrid.ContextMenu.Items)
                {
                    if (menuItem.Name.Equals("CollapseAll"))
                    {
                        menuItem.Visibility = visibilitySetting;
                    }
                }
            }
            else 
            {
                //hide the context menu
                grid.ContextMenu.Visibility = System.Windows.Visibility.Hidden;
                grid.IsCopyTextVisiblity = false;
            }

            // CanShowCollapseMenu is true exactly when CollapseAll was made visible above. It is
            // false whenever the menu was hidden.
            ViewModel.CanShowCollapseMenu = (visibilitySetting == Visibility.Visible) ? true : false;
        }

        private ScrollViewer _devicesGridScrollView;
        /// <summary>
        /// Lazily finds the first ScrollViewer in devicesGrid's visual tree and caches it. While
        /// none is found, the getter returns null and searches again on the next call.
        /// </summary>
        private ScrollViewer DevicesGridScrollView
        {
            get
            {
                if (_devicesGridScrollView == null)
                {
                    IEnumerable<ScrollViewer> scrollViewerResults = devicesGrid.FindVisualChildren<ScrollViewer>();
                    if (scrollViewerResults != null && scrollViewerResults.FirstOrDefault() != null)
                    {
                        _devicesGridScrollView = scrollViewerResults.FirstOrDefault();
                    }
                }
                return _devicesGridScrollView;
            }
        }

        private void DeviceDropDownButtonContextMenu_Opened(object sender, RoutedEventArgs e)
        {
            // Get a handle to the VM
            ManageDevicesViewModel viewModel = ViewModel;
            if (viewModel is null)
            {
                return;
            }

            // Refresh the device commission options, but don't pass a set of devices, as those will be determined based on selected device(s)
            viewModel.UpdateCommissionOptionsCommand.ExecuteIfCan(null);
        }

        private void OnSelectedSiteChangedMessageReceived(SelectedSiteChangedMessage msg)
        {
            UpdateCommissionStatusColumnVisibility(msg.IsVxSystemSelected);
        }

        /// <summary>
        /// For a non-VX site, a column that is not Collapsed has its state saved (Visible as true,
        /// Hidden as false) and is then collapsed. For a VX site, a Collapsed column is set back to
        /// Visible or Hidden from the saved preference, so Hidden marks a user choice and Collapsed
        /// a forced one. For example: Visible, then a non-VX site (pref true, Collapsed), then a VX
        /// site gives Visible again.
        /// </summary>
        private void UpdateCommissionStatusColumnVisibility(bool isConnectedToVxSite)
        {
            if (devicesGridCommissionStatusColumn is null)
            {
                return;
            }

            //if not connected to a vx site - hide and disable the column
            //leave the visibility alone if connected to a vx site
            if (!isConnectedToVxSite)
            {
                //if currently visible, save the preference of the user before we hide it
                if (devicesGridCommissionStatusColumn.Visibility != Visibility.Collapsed)
                {
                    SavedCommissionColumnVisibilityPref = devicesGridCommissionStatusColumn.Visibility == Visibility.Visible;
                    devicesGridCommissionStatusColumn.Visibility = Visibility.Collapsed;
                }
            }
            else if (devicesGridCommissionStatusColumn.Visibility == Visibility.Collapsed)
            {
                devicesGridCommissionStatusColumn.Visibility = (SavedCommissionColumnVisibilityPref == true) ? Visibility.Visible : Visibility.Hidden;
            }

            //rebuild the column headers so they will show/hide this based on user preference
            devicesGrid.BuildColumnHeaderContextMenu();

            // Only a Visible column can be resized; a Hidden or Collapsed one cannot.
            devicesGridCommissionStatusColumn.CanUserResize = devicesGridCommissionStatusColumn.Visibility == Visibility.Visible;
        }

        private void RestoreCommissionStatusColumnToUserPref()
        {
            //if in a local site, always restore the column visibility to the last user preference on unload
            //this will cover unload of this view usercontrol resetting the user preference if still on local site
            if (!(ViewModel?.IsVxSystemSelected == true))
            {
                // Passing true only has an effect when the column is Collapsed; it then returns to
                // Visible or Hidden from the saved preference.
                UpdateCommissionStatusColumnVisibility(true);
            }
        }
    }
}
