using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Interop;
using System.Windows.Threading;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.PluginHost;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.FullScreen;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Resources.Custom.Messages;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;

namespace Dranetia.Phoenix.UI.Tab.Navigation
{
    /// <summary>
    /// Holds one selection for the whole application: SelectedCellModel is built from a cell index
    /// plus the tab view model it belongs to, so a move into another window replaces both together.
    /// </summary>
    public class NavigationManager : SeManagerBase, INavigationManager
    {
        /// <summary>
        /// The first repeated move waits 800 ms; the tick handler then switches the interval to
        /// NAVIGATE_SPAN so later moves come every 400 ms.
        /// </summary>
        public static readonly TimeSpan INITIAL_NAVIGATE_SPAN = TimeSpan.FromMilliseconds(800);
        public static readonly TimeSpan NAVIGATE_SPAN = TimeSpan.FromMilliseconds(400);

        /// <summary>
        /// Lazy providers: the window and workspace managers are resolved on first use, for example
        /// the first read of TabViewModel, not at construction.
        /// </summary>
        private readonly Lazy<IGlobalWindowManager> _globalWindowManagerProvider;
        private readonly Lazy<IWorkspaceManager> _workspaceManagerProvider;
        /// <summary>
        /// Kept apart from the base class because UpdateSelectedCellSerDataSource reads its
        /// Repository to find the shared data source instance.
        /// </summary>
        private readonly ISecurityManager _securityManager;

        /// <summary>
        /// At most one repeat timer exists; every Schedule method calls NavigateStop first, so
        /// starting a new direction cancels the old one.
        /// </summary>
        private DispatcherTimer NavigationMoveTimer;

        /// <summary>
        /// Highest grid index in each direction, so indices run 0 to 119. It caps moves right and
        /// down, and is the column or row used when entering a window from its right or bottom
        /// side.
        /// </summary>
        private readonly uint MAX_COLUMN = 119;
        private readonly uint MAX_ROW = 119;

        private SelectedCellModel _selectedCell;
        private ISerDataSource _selectedCellSerDataSource;

        public NavigationManager(Lazy<IGlobalWindowManager> globalWindowManagerProvider, Lazy<IWorkspaceManager> workspaceManagerProvider, ISecurityManager securityManager)
            : base(securityManager)
        {
            _globalWindowManagerProvider = globalWindowManagerProvider;
            _workspaceManagerProvider = workspaceManagerProvider;
            _securityManager = securityManager;

            // Subscribes this instance for preference changes for the rest of its life; only the
            // two highlight and scroll preferences trigger work.
            Messenger.Default.Register<UserPreferenceChangedMessage>(this, UserPreferenceChangedMessageReceived);
        }

        private IGlobalWindowManager GlobalWindowManager
        {
            get { return _globalWindowManagerProvider.Value; }
        }

        private IWorkspaceManager WorkspaceManager
        {
            get { return _workspaceManagerProvider.Value; }
        }



        protected override void OnUserLoggedOff(UserLogoffMessage msg)
        {
            // Base handling runs first; then any repeat timer is stopped before the selection is
            // dropped, so no tick can select a cell after logoff.
            base.OnUserLoggedOff(msg);

            NavigateStop();
            SelectedCell = null;
            // Clearing SelectedCell already re-resolves the source to null when it changed; this
            // line also clears the source when SelectedCell was already null and its setter did
            // nothing.
            SelectedCellSerDataSource = null;
        }



        private void UserPreferenceChangedMessageReceived(UserPreferenceChangedMessage msg)
        {
            // if settings for highlighting affected camera changed we need to update SerDataSource for selected cell
            if (
                string.Equals(msg.UserPreferenceName, "IsHighlightSelectedCameraEnabled")
                ||
                string.Equals(msg.UserPreferenceName, "IsScrollToSelectedCameraEnabled")
            ) {
                // Forced so the flag is reapplied under the new preference: the source is first
                // set to null, clearing IsSelectedCell on the old instance, then set again,
                // raising it only if highlighting is now enabled.
                UpdateSelectedCellSerDataSource(true);
            }
        }



        public TabViewModelBase TabViewModel
        {
            // Read afresh on every move, so navigation always starts from the tab the workspace
            // reports as active.
            get { return WorkspaceManager.GetActiveTabViewModel(); }
        }

        public SelectedCellModel SelectedCell
        {
            get { return _selectedCell; }
            private set {
                // Only a real change, as reported by Set, re-resolves the data source; assigning
                // an equal value does nothing more.
                if (Set(ref _selectedCell, value))
                {
                    UpdateSelectedCellSerDataSource();
                }
            }
        }

        public ISerDataSource SelectedCellSerDataSource
        {
            get { return _selectedCellSerDataSource; }
            private set {
                // The old value is kept so its highlight flag can be cleared after the new one is
                // stored.
                ISerDataSource prevValue = _selectedCellSerDataSource;

                if (Set(ref _selectedCellSerDataSource, value))
                {
                    // if IsHighlightSelectedCameraEnabled update UI data category for selected source
                    if (_selectedCellSerDataSource != null)
                    {
                        // If UIData is null or of another type, it is replaced with a new
                        // DataSourceUIDataModel so the flag has somewhere to live.
                        DataSourceUIDataModel newUiData = _selectedCellSerDataSource.UIData as DataSourceUIDataModel;
                        if (newUiData == null)
                        {
                            newUiData = new DataSourceUIDataModel();
                            _selectedCellSerDataSource.UIData = newUiData;
                        }

                        if (IsHighlightSelectedCameraEnabled)
                        {
                            newUiData.IsSelectedCell = true;
                        }
                    }

                    // The previous source is cleared even when the new value is null, so
                    // deselecting removes the highlight.
                    DataSourceUIDataModel prevUiData = prevValue?.UIData as DataSourceUIDataModel;
                    if (prevUiData != null)
                    {
                        prevUiData.IsSelectedCell = false;
                    }
                }
            }
        }

        public bool IsHighlightSelectedCameraEnabled
        {
            // False when no preferences are loaded yet.
            get { return WorkspaceManager.UserPreferences?.IsHighlightSelectedCameraEnabled ?? false; }
        }

        public bool IsScrollToSelectedCameraEnabled
        {
            get
            {
                // Scrolling counts only together with highlighting: highlight off and scroll on
                // gives false, and missing preferences give false.
                ISerPhxUserPreferences prefs = WorkspaceManager.UserPreferences;

                bool isEnabled = false;
                
                if (prefs != null)
                {
                    isEnabled = prefs.IsHighlightSelectedCameraEnabled && prefs.IsScrollToSelectedCameraEnabled;
                }

                return isEnabled;
            }
        }

        private void ScheduleMoveLeftTick()
        {
            // The caller already moved once; the timer adds the repeats. With the 800 and 400 ms
            // spans, holding a direction moves at 0, 0.8, 1.2 and 1.6 seconds and so on, until
            // NavigateStop.
            NavigateStop();
            // Input priority lets the ticks run alongside keyboard handling on the dispatcher
            // thread.
            NavigationMoveTimer = new DispatcherTimer(DispatcherPriority.Input);
            NavigationMoveTimer.Interval = INITIAL_NAVIGATE_SPAN;
            NavigationMoveTimer.IsEnabled = false;
            NavigationMoveTimer.Tick += (s, e) =>
                                        {
                                            NavigationMoveTimer.Interval = NAVIGATE_SPAN;
                                            MoveLeft();
                                        };
            NavigationMoveTimer.Start();
        }

        private void ScheduleMoveRightTick()
        {
            // Same pattern as the left timer, repeating MoveRight.
            NavigateStop();
            NavigationMoveTimer = new DispatcherTimer(DispatcherPriority.Input);
            NavigationMoveTimer.Interval = INITIAL_NAVIGATE_SPAN;
            NavigationMoveTimer.IsEnabled = false;
            NavigationMoveTimer.Tick += (s, e) =>
                                        {
                                            NavigationMoveTimer.Interval = NAVIGATE_SPAN;
                                            MoveRight();
                                        };
            NavigationMoveTimer.Start();
        }

        private void ScheduleMoveUpTick()
        {
            // Same pattern as the left timer, repeating MoveUp.
            NavigateStop();
            NavigationMoveTimer = new DispatcherTimer(DispatcherPriority.Input);
            NavigationMoveTimer.Interval = INITIAL_NAVIGATE_SPAN;
            NavigationMoveTimer.IsEnabled = false;
            NavigationMoveTimer.Tick += (s, e) =>
                                        {
                                            NavigationMoveTimer.Interval = NAVIGATE_SPAN;
                                            MoveUp();
                                        };
            NavigationMoveTimer.Start();
        }

        private void ScheduleMoveDownTick()
        {
            // Same pattern as the left timer, repeating MoveDown.
            NavigateStop();
            NavigationMoveTimer = new DispatcherTimer(DispatcherPriority.Input);
            NavigationMoveTimer.Interval = INITIAL_NAVIGATE_SPAN;
            NavigationMoveTimer.IsEnabled = false;
            NavigationMoveTimer.Tick += (s, e) =>
                                        {
                                            NavigationMoveTimer.Interval = NAVIGATE_SPAN;
                                            MoveDown();
                                        };
            NavigationMoveTimer.Start();
        }

        public void NavigateStop()
        {
            // Safe to call repeatedly; nulling the field marks that no repeat is running.
            if (NavigationMoveTimer != null)
            {
                NavigationMoveTimer.Stop();
                NavigationMoveTimer = null;
            }
        }

        public void NavigateLeft(bool repeat = false)
        {
            // Always moves once at once; with repeat the timer keeps moving until a caller invokes
            // NavigateStop.
            MoveLeft();
            if (repeat)
            {
                ScheduleMoveLeftTick();
            }
        }

        private void MoveLeft()
        {
            TabViewModelBase tabViewModel = this.TabViewModel;

            // Navigation needs a selected cell in the active tab; without one, or without an
            // active tab, nothing happens.
            CellViewModelBase currentNavigationCellViewModel = tabViewModel?.Capabilities.Navigation.FindSelected();

            if (currentNavigationCellViewModel != null)
            {
                // Stays inside the grid unless the cell starts at column 0 or a cell is maximized;
                // both of those cases look for a window further left.
                if (currentNavigationCellViewModel.CellDefinition.Column != 0 &&
                    !currentNavigationCellViewModel.IsMaximizedCellActivated)
                {
                    // When not maximized and can move one column
                    uint newColumn = currentNavigationCellViewModel.CellDefinition.Column - 1;
                    // The row is usually the cell's top row; a cell that reaches the last row
                    // without starting at row 0 aims at row 119 instead.
                    uint newRow = DetermineTargetRow(currentNavigationCellViewModel.CellDefinition.Row, currentNavigationCellViewModel.CellDefinition.Height);
                    // If no cell covers the target point the selection stays put; this branch
                    // never falls through to another window.
                    CellViewModelBase cellViewModel = FindCellOccupyingColumnAndRow(newColumn, newRow, tabViewModel);

                    if (cellViewModel != null)
                    {
                        SelectCell(cellViewModel.CellDefinition.Index, tabViewModel);
                    }
                }
                else
                {
                    // A tab with no parent window cannot cross to another window.
                    Window window = GlobalWindowManager.GetParentWindowOrNull(tabViewModel);
                    if (window == null)
                    {
                        return;
                    }

                    // Candidates are unminimized tab windows whose right edge is at or left of
                    // this window's left edge, nearest first by distance from this window's
                    // left-edge midpoint to their right-edge midpoint.
                    double startingX = window.GetWindowLeftAdjusted();
                    Point myPoint = window.LeftSideCenterPoint();
                    IList<Window> sortedList = GlobalWindowManager
                        .GetOpenedWindows<TabWindow>()
                        .Where(w => w.GetWindowLeftAdjusted() + w.GetWindowWidthAdjusted() <= startingX && w.WindowState != WindowState.Minimized)
                        .OrderBy(w => myPoint.SquaredDistanceTo(w.RightSideCenterPoint()))
                        .ToList<Window>();
                    // Takes the nearest candidate that is not covered by a later candidate, or
                    // null when none are left.
                    Window nextWindow = findFirstNonOverlappedWindowOrNull(sortedList, GlobalWindowManager);

                    if (nextWindow != null && nextWindow is TabWindow)
                    {
                        uint newRow = DetermineTargetRow(currentNavigationCellViewModel.CellDefinition.Row, currentNavigationCellViewModel.CellDefinition.Height);

                        // Enters the neighbour at its last column, so the cell on its right side
                        // that covers the same row is chosen.
                        FindAndSetNextCell((TabWindow)nextWindow, MAX_COLUMN, newRow);
                    }
                }
            }
        }

        public void SelectCell(uint cellIndex, TabViewModelBase tabViewModel, bool focusCell = false)
        {
            // SelectedCell is set before the message is built, so its setter has already resolved
            // SelectedCellSerDataSource and the message carries the current source.
            SelectedCell = new SelectedCellModel((int)cellIndex, tabViewModel);
            Messenger.Default.Send(new CellSelectedMessage(cellIndex, tabViewModel, focusCell, SelectedCell, SelectedCellSerDataSource));
        }

        public void NavigateRight(bool repeat = false)
        {
            MoveRight();
            if (repeat)
            {
                ScheduleMoveRightTick();
            }
        }

        private void MoveRight()
        {
            TabViewModelBase tabViewModel = this.TabViewModel;

            // Same starting conditions as MoveLeft: an active tab with a selected cell.
            CellViewModelBase currentNavigationCellViewModel = tabViewModel?.Capabilities.Navigation.FindSelected();

            if (currentNavigationCellViewModel != null)
            {
                // First column past the cell's right edge; for example column 2 and width 3 give
                // 5. A cell ending at column 119 gives 120, which fails the bound below and leads
                // to the window search.
                uint newColumn = currentNavigationCellViewModel.CellDefinition.Column + currentNavigationCellViewModel.CellDefinition.Width;

                if (newColumn <= MAX_COLUMN &&
                    !currentNavigationCellViewModel.IsMaximizedCellActivated)
                {
                    // When not maximized and can move one column
                    uint newRow = DetermineTargetRow(currentNavigationCellViewModel.CellDefinition.Row, currentNavigationCellViewModel.CellDefinition.Height);
                    CellViewModelBase cellViewModel = FindCellOccupyingColumnAndRow(newColumn, newRow, tabViewModel);

                    if (cellViewModel != null)
                    {
                        SelectCell(cellViewModel.CellDefinition.Index, tabViewModel);
                    }
                }
                else
                {
                    Window window = GlobalWindowManager.GetParentWindowOrNull(tabViewModel);
                    if (window == null)
                    {
                        return;
                    }

                    // Candidates must have their left edge at or right of this window's right
                    // edge; they are ranked by the distance between facing edge midpoints.
                    double startingX = window.GetWindowLeftAdjusted() + window.GetWindowWidthAdjusted();
                    Point myPoint = window.RightSideCenterPoint();
                    IList<Window> sortedList = GlobalWindowManager
                        .GetOpenedWindows<TabWindow>()
                        .Where(w => w.GetWindowLeftAdjusted() >= startingX && w.WindowState != WindowState.Minimized)
                        .OrderBy(w => myPoint.SquaredDistanceTo(w.LeftSideCenterPoint()))
                        .ToList<Window>();
                    Window nextWindow = findFirstNonOverlappedWindowOrNull(sortedList, GlobalWindowManager);

                    if (nextWindow != null && nextWindow is TabWindow)
                    {
                        uint newRow = DetermineTargetRow(currentNavigationCellViewModel.CellDefinition.Row, currentNavigationCellViewModel.CellDefinition.Height);

                        // Enters the neighbour at column 0, its left side, keeping the same target
                        // row.
                        FindAndSetNextCell((TabWindow)nextWindow, 0, newRow);
                    }
                }
            }
        }

        public void NavigateUp(bool repeat = false)
        {
            MoveUp();
            if (repeat)
            {
                ScheduleMoveUpTick();
            }
        }

        private void MoveUp()
        {
            TabViewModelBase tabViewModel = this.TabViewModel;

            CellViewModelBase currentNavigationCellViewModel = tabViewModel?.Capabilities.Navigation.FindSelected();

            if (currentNavigationCellViewModel != null)
            {
                // Row 0 or a maximized cell sends the move to a window above instead of to the row
                // above.
                if (currentNavigationCellViewModel.CellDefinition.Row != 0 &&
                    !currentNavigationCellViewModel.IsMaximizedCellActivated)
                {
                    // When not maximized and can move one row
                    uint newRow = currentNavigationCellViewModel.CellDefinition.Row - 1;
                    // The column is the cell's left column unless the cell touches the last column
                    // without starting at 0, in which case it is 119.
                    uint newColumn = DetermineTargetColumn(currentNavigationCellViewModel.CellDefinition.Column, currentNavigationCellViewModel.CellDefinition.Width);
                    CellViewModelBase cellViewModel = FindCellOccupyingColumnAndRow(newColumn, newRow, tabViewModel);

                    if (cellViewModel != null)
                    {
                        SelectCell(cellViewModel.CellDefinition.Index, tabViewModel);
                    }
                }
                else
                {
                    Window window = GlobalWindowManager.GetParentWindowOrNull(tabViewModel);
                    if (window == null)
                    {
                        return;
                    }

                    // Candidates must have their bottom edge at or above this window's top edge.
                    double topY = window.GetWindowTopAdjusted();
                    Point myPoint = window.TopSideCenterPoint();
                    IList<Window> sortedList = GlobalWindowManager
                        .GetOpenedWindows<TabWindow>()
                        .Where(w => w.GetWindowTopAdjusted() + w.GetWindowHeightAdjusted() <= topY && w.WindowState != WindowState.Minimized)
                        .OrderBy(w => myPoint.SquaredDistanceTo(w.BottomSideCenterPoint()))
                        .ToList<Window>();
                    Window nextWindow = findFirstNonOverlappedWindowOrNull(sortedList, GlobalWindowManager);

                    if (nextWindow != null && nextWindow is TabWindow)
                    {
                        uint newColumn = DetermineTargetColumn(currentNavigationCellViewModel.CellDefinition.Column, currentNavigationCellViewModel.CellDefinition.Width);

                        // Enters the neighbour at its last row, on the bottom side.
                        FindAndSetNextCell((TabWindow)nextWindow, newColumn, MAX_ROW);
                    }
                }
            }
        }

        public void NavigateDown(bool repeat = false)
        {
            MoveDown();
            if (repeat)
            {
                ScheduleMoveDownTick();
            }
        }

        private void MoveDown()
        {
            TabViewModelBase tabViewModel = this.TabViewModel;

            CellViewModelBase currentNavigationCellViewModel = tabViewModel?.Capabilities.Navigation.FindSelected();

            if (currentNavigationCellViewModel != null)
            {
                // First row below the cell; for example row 0 and height 120 give 120, which is
                // past MAX_ROW and so crosses to a window below.
                uint newRow = currentNavigationCellViewModel.CellDefinition.Row + currentNavigationCellViewModel.CellDefinition.Height;

                if (newRow <= MAX_ROW && !currentNavigationCellViewModel.IsMaximizedCellActivated)
                {
                    // When not maximized and can move one row
                    uint newColumn = DetermineTargetColumn(currentNavigationCellViewModel.CellDefinition.Column, currentNavigationCellViewModel.CellDefinition.Width);
                    CellViewModelBase cellViewModel = FindCellOccupyingColumnAndRow(newColumn, newRow, tabViewModel);
                    if (cellViewModel != null)
                    {
                        SelectCell(cellViewModel.CellDefinition.Index, tabViewModel);
                    }
                }
                else
                {
                    Window window = GlobalWindowManager.GetParentWindowOrNull(tabViewModel);
                    if (window == null)
                    {
                        return;
                    }

                    // Bottom edge of this window; candidates must have their top edge at or below
                    // it.
                    double topY = window.GetWindowTopAdjusted() + window.GetWindowHeightAdjusted();
                    Point myPoint = window.BottomSideCenterPoint();
                    IList<Window> sortedList = GlobalWindowManager
                        .GetOpenedWindows<TabWindow>()
                        .Where(w => w.GetWindowTopAdjusted() >= topY && w.WindowState != WindowState.Minimized)
                        .OrderBy(w => myPoint.SquaredDistanceTo(w.TopSideCenterPoint()))
                        .ToList<Window>();
                    Window nextWindow = findFirstNonOverlappedWindowOrNull(sortedList, GlobalWindowManager);

                    if (nextWindow != null && nextWindow is TabWindow)
                    {
                        uint newColumn = DetermineTargetColumn(currentNavigationCellViewModel.CellDefinition.Column, currentNavigationCellViewModel.CellDefinition.Width);

                        // Enters the neighbour at row 0, on its top side.
                        FindAndSetNextCell((TabWindow)nextWindow, newColumn, 0);
                    }
                }
            }
        }

        private void FindAndSetNextCell(TabWindow nextWindow, uint column, uint row)
        {
            // Uses the first tab container found in the window's visual tree and its selected tab;
            // if that tab is not a TabViewModel, nothing is selected.
            IEnumerable<TabContainerViewBase> tabContainerViews = nextWindow.FindVisualChildren<TabContainerViewBase>();
            TabContainerViewBase tabContainerView = tabContainerViews.FirstOrDefault();
            if (tabContainerView != null)
            {
                TabContainerViewModelBase tabContainerViewModel = tabContainerView.DataContext as TabContainerViewModelBase;
                TabViewModel tabViewModel = tabContainerViewModel?.SelectedTabViewModel as TabViewModel;
                if (tabViewModel != null)
                {
                    // A maximized cell in the target tab wins over the computed column and row.
                    if (tabViewModel.CheckIsMaximizedCellActivated())
                    {
                        // Force a maximized cell
                        SelectCell(tabViewModel.GetMaximizedCellViewModel().CellDefinition.Index, tabViewModel);

                        return;
                    }

                    // If no cell covers the entry point the selection stays in the current window.
                    CellViewModelBase cellViewModel = FindCellOccupyingColumnAndRow(column, row, tabViewModel);
                    if (cellViewModel != null)
                    {
                        // Force a cell that is active
                        SelectCell(cellViewModel.CellDefinition.Index, tabViewModel);
                    }
                }
            }
        }

        private uint DetermineTargetColumn(uint currentColumn, uint cellWidth)
        {
            // Example: column 100 and width 20 give 120, equal to MAX_COLUMN + 1, so 119 is
            // returned and the move targets the neighbour's cell in the last column. Column 0 and
            // width 120 stay at 0, and column 10 and width 5 stay at 10.
            uint moveCamera = currentColumn;
            if (currentColumn != 0 && currentColumn + cellWidth == MAX_COLUMN + 1)
            {
                moveCamera = MAX_COLUMN;
            }
            return moveCamera;
        }

        private uint DetermineTargetRow(uint currentRow, uint cellHeight)
        {
            // Same rule for rows: a cell touching the last row but not the first aims at MAX_ROW.
            uint moveCamera = currentRow;
            if (currentRow != 0 && currentRow + cellHeight == MAX_ROW + 1)
            {
                moveCamera = MAX_ROW;
            }
            return moveCamera;
        }

        private Window findFirstNonOverlappedWindowOrNull(IList<Window> windows, IGlobalWindowManager globalWindowManager)
        {
            // Each rectangle is shrunk by 1 in width and height, so windows that only share an
            // edge are not counted as overlapping.
            const double epsilon = 1.0;

            // The candidates are checked in distance order; each is compared only with the windows
            // after it in the list.
            for (int i = 0; i < windows.Count; i++)
            {
                bool nextIterationRequired = false;
                Window w1 = windows[i];
                Rect r1 = new Rect(w1.GetWindowLeftAdjusted(), w1.GetWindowTopAdjusted(), w1.GetWindowWidthAdjusted() - epsilon, w1.GetWindowHeightAdjusted() - epsilon);
                int z1 = globalWindowManager.GetZIndex(w1);

                for (int j = i + 1; j < windows.Count; j++)
                {
                    Window w2 = windows[j];
                    Rect r2 = new Rect(w2.GetWindowLeftAdjusted(), w2.GetWindowTopAdjusted(), w2.GetWindowWidthAdjusted() - epsilon, w2.GetWindowHeightAdjusted() - epsilon);

                    // A later candidate that intersects and has a greater Z value covers this one,
                    // so the search moves on to the next candidate.
                    if (r1.IntersectsWith(r2) && globalWindowManager.GetZIndex(w2) > z1)
                    {
                        nextIterationRequired = true;
                        break;
                    }
                }

                if (!nextIterationRequired)
                {
                    return w1;
                }
            }

            // Reached for an empty list or when every candidate is covered.
            return null;
        }

        public CellViewModelBase FindCellOccupyingColumnAndRow(uint column, uint row, TabViewModelBase targetTabViewModel)
        {
            // Spans are half-open: a cell at column 4 with width 2 covers columns 4 and 5 but not
            // 6. The first match in CellViewModels order is returned; a tab without cell support
            // yields null.
            if (targetTabViewModel.Capabilities.Cells.IsSupported)
            {
                foreach (CellViewModelBase cellViewModel in targetTabViewModel.Capabilities.Cells.CellViewModels)
                {
                    if (column >= cellViewModel.CellDefinition.Column && column < (cellViewModel.CellDefinition.Column + cellViewModel.CellDefinition.Width) &&
                        row >= cellViewModel.CellDefinition.Row && row < (cellViewModel.CellDefinition.Row + cellViewModel.CellDefinition.Height))
                    {
                        return cellViewModel;
                    }
                }
            }
            return null;
        }

        public void OnCellViewModelChanged(VideoCellViewModelBase viewModel)
        {
            // Refreshes when the changed cell is the selected one, or when the cached source no
            // longer matches the selected cell's current source, which also holds when there is no
            // selection but a cached source remains.
            if (SelectedCell?.CellViewModel == viewModel || SelectedCellSerDataSource != SelectedCell?.SerDataSource)
            {
                SelectedCell?.OnCellViewModelChanged();
                // Raised by hand because SelectedCell keeps the same reference, so its setter
                // would not report a change.
                RaisePropertyChanged(() => SelectedCell);
                UpdateSelectedCellSerDataSource();
            }
        }

        public void UpdateSelectedCellSerDataSource(bool forcePropertyChange = false)
        {
            // Only a source whose ID passes HasValue is looked up; otherwise the result is null.
            ISerDataSource newValue = SelectedCell?.SerDataSource;
            if (newValue != null && newValue.ID.HasValue())
            {
                // we need to get data source instance from security manager repository, because this instance will be
                // used in calendar and video send requests
                newValue = _securityManager.Repository.LastDataSourceRequestResults?.FirstOrDefault(sds => sds != null && string.Equals(sds.ID, newValue.ID));
            }
            else
            {
                newValue = null;
            }

            if (forcePropertyChange)
            {
                // reset existing value to guarantee that property update message will be sent
                SelectedCellSerDataSource = null;
            }

            // If the repository has no matching ID, FirstOrDefault gives null and the selection
            // loses its source and its highlight.
            SelectedCellSerDataSource = newValue;
        }
    }

    public static class WindowSizeHelper
    {
        /// <summary>
        /// A maximized window is moved 9 units in from each edge and full-screen windows are
        /// widened by 1 on each side; all the comparisons in NavigationManager use these corrected
        /// edges.
        /// </summary>
        private const double CHROME_SIZE = 9;
        private const double FULLSCREEN_PIXEL_OFFSET = 1;

        /// <summary>
        /// Horizontal coordinate of the left edge of the window adjusted to in-screen pixel coordinates
        /// </summary>
        public static double GetWindowLeftAdjusted(this Window window)
        {
            // Example: a maximized window whose actual left is -9 gives 0; for a full-screen
            // window the 1-unit offset is then subtracted. Both corrections apply when both
            // conditions hold.
            double left = GetWindowActualLeft(window);
            if (window.WindowState == WindowState.Maximized)
            {
                left += CHROME_SIZE;
            }
            if (window is FullScreenWindow)
            {
                left -= FULLSCREEN_PIXEL_OFFSET;
            }
            return left;
        }

        public static System.Drawing.Rectangle GetScreenDimensionsForWindow(Window window)
        {
            WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
            // The screen is chosen from the window handle; WorkingArea is that screen's usable
            // area, without the taskbar.
            Screen screenForWindow = Screen.FromHandle(windowInteropHelper.Handle);
            return screenForWindow.WorkingArea;
        }

        public static bool IsWindowWithinScreen(Window window, System.Drawing.Rectangle rectangle)
        {
            // Tests the point 9 units in from the window's origin in screen pixels; the
            // coordinates are truncated to int before the Contains check.
            Point topCornerOfWindowInPixels = window.PointToScreen(new Point(0, 0));
            topCornerOfWindowInPixels.X += CHROME_SIZE;
            topCornerOfWindowInPixels.Y += CHROME_SIZE;

            return rectangle.Contains((int)topCornerOfWindowInPixels.X, (int)topCornerOfWindowInPixels.Y);
        }

        public static bool IsWindowWithinHorizontalPlane(Window window, System.Drawing.Rectangle screen)
        {
            Point topCornerOfWindowInPixels = window.PointToScreen(new Point(0, 0));

            topCornerOfWindowInPixels.Y += CHROME_SIZE;

            // Only the vertical position is tested, against the screen's top and bottom, both ends
            // included.
            return topCornerOfWindowInPixels.Y >= screen.Top && topCornerOfWindowInPixels.Y <= screen.Y + screen.Height;
        }

        public static bool IsWindowWithinVerticalPlane(Window window, System.Drawing.Rectangle screen)
        {
            Point topCornerOfWindowInPixels = window.PointToScreen(new Point(0, 0));
            topCornerOfWindowInPixels.X += CHROME_SIZE;

            // Only the horizontal position is tested, against the screen's left and right, both
            // ends included.
            return topCornerOfWindowInPixels.X >= screen.Left && topCornerOfWindowInPixels.X <= screen.X + screen.Width;
        }

        public static double GetWindowWidthAsMaximizedAdjusted(Window window)
        {
            double width = window.ActualWidth;
           
            // A normal window takes the working-area width of its screen; a maximized one takes
            // ActualWidth less 18; a full-screen window adds 2 after that. Any other state keeps
            // ActualWidth.
            if (window.WindowState == WindowState.Normal)
            {
                System.Drawing.Rectangle screenForWindow = GetScreenDimensionsForWindow(window);
                width = screenForWindow.Width;
            }
            if (window.WindowState == WindowState.Maximized)
            {
                width = width - (2 * CHROME_SIZE);
            }
            if (window is FullScreenWindow)
            {
                width = width + (2 * FULLSCREEN_PIXEL_OFFSET);
            }
            return width;
        }

        public static double GetWindowWidthAdjusted(this Window window)
        {
            // Example: a maximized window with ActualWidth 1938 gives 1920; a full-screen window
            // that is not maximized gains 2.
            double width = window.ActualWidth;
            if (window.WindowState == WindowState.Maximized)
            {
                width = width - (2 * CHROME_SIZE);
            }
            if (window is FullScreenWindow)
            {
                width = width + (2 * FULLSCREEN_PIXEL_OFFSET);
            }
            return width;
        }

        public static double GetWindowHeightAsMaximizedAdjusted(Window window)
        {
            double height = window.ActualHeight;

            // Same rules as the width version, reading the screen's working-area height directly.
            if (window.WindowState == WindowState.Normal)
            {
                WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
                Screen screenForWindow = Screen.FromHandle(windowInteropHelper.Handle);
                height = screenForWindow.WorkingArea.Height;
            }
            if (window.WindowState == WindowState.Maximized)
            {
                height = height - (2 * CHROME_SIZE);
            }
            if (window is FullScreenWindow)
            {
                height = height + (2 * FULLSCREEN_PIXEL_OFFSET);
            }
            return height;
        }

        public static double GetWindowHeightAdjusted(this Window window)
        {
            // Mirrors GetWindowWidthAdjusted: 18 less when maximized, 2 more for full screen.
            double height = window.ActualHeight;

            if (window.WindowState == WindowState.Maximized)
            {
                height = height - (2 * CHROME_SIZE);
            }
            if (window is FullScreenWindow)
            {
                height = height + (2 * FULLSCREEN_PIXEL_OFFSET);
            }
            return height;
        }

        /// <summary>
        /// Vertical coordinate of the top edge of the window adjusted to in-screen pixel coordinates
        /// </summary>
        public static double GetWindowTopAdjusted(this Window window)
        {
            // Uses the same corrections as the left edge: 9 more when maximized, 1 less for full
            // screen.
            double top = GetWindowActualTop(window);
            if (window.WindowState == WindowState.Maximized)
            {
                top += CHROME_SIZE;
            }
            if (window is FullScreenWindow)
            {
                top -= FULLSCREEN_PIXEL_OFFSET;
            }
            return top;
        }

        /// <summary>
        /// Horizontal coordinate of the left edge of the window in device independent pixels
        /// </summary>
        private static double GetWindowActualLeft(Window window)
        {
            // For maximized or full-screen windows the private _actualLeft field of Window is read
            // by reflection; other windows use Left.
            if (window.WindowState == WindowState.Maximized || window is FullScreenWindow)
            {
                return (double)typeof(Window).GetField("_actualLeft", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window);
            }
            else
            {
                return window.Left;
            }
        }

        /// <summary>
        /// Vertical coordinate of the top edge of the window in device independent pixels
        /// </summary>
        private static double GetWindowActualTop(Window window)
        {
            // Same approach as GetWindowActualLeft, reading the private _actualTop field.
            if (window.WindowState == WindowState.Maximized || window is FullScreenWindow)
            {
                return (double)typeof(Window).GetField("_actualTop", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(window);
            }
            else
            {
                return window.Top;
            }
        }

        public static Point RightSideCenterPoint(this Window window)
        {
            // Edge midpoints are the anchors for ranking neighbours; each one uses the adjusted
            // edges so chrome does not skew the distances.
            double x = window.GetWindowLeftAdjusted() + window.GetWindowWidthAdjusted();
            double y = window.GetWindowTopAdjusted() + window.GetWindowHeightAdjusted() / 2;
            return new Point(x, y);
        }

        public static Point LeftSideCenterPoint(this Window window)
        {
            double x = window.GetWindowLeftAdjusted();
            double y = window.GetWindowTopAdjusted() + window.GetWindowHeightAdjusted() / 2;
            return new Point(x, y);
        }

        public static Point TopSideCenterPoint(this Window window)
        {
            double y = window.GetWindowTopAdjusted();
            return new Point(window.GetWindowLeftAdjusted() + window.GetWindowWidthAdjusted() / 2, y);
        }

        public static Point BottomSideCenterPoint(this Window window)
        {
            double y = window.GetWindowTopAdjusted() + window.GetWindowHeightAdjusted();
            return new Point(window.GetWindowLeftAdjusted() + window.GetWindowWidthAdjusted() / 2, y);
        }

        public static double DistanceTo(this Point point1, Point point2)
        {
            // Sorting uses SquaredDistanceTo instead, since leaving out the root keeps the same
            // order.
            return Math.Sqrt(point1.SquaredDistanceTo(point2));
        }

        public static double SquaredDistanceTo(this Point point1, Point point2)
        {
            // Example: from (0,0) to (3,4) gives 9 + 16 = 25.
            double dX = point2.X - point1.X;
            double dY = point2.Y - point1.Y;
            return dX * dX + dY * dY;
        }
    }
}
