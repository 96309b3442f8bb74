/*
 * Loads, creates and opens the OpsCenter window layout. LoadWorkspace takes a stored or given
 * workspace, clones it when it is one of the originals, and gives every window and cell a new
 * Guid. It then marks which original workspace was last loaded, rebuilds the tab windows in
 * z-order and either docks the prime panel in one of them or leaves it standalone. With a null
 * workspace it builds a new one with a default tab window per screen. The OpenNewTabWindow
 * overloads create a window record, add it to the active workspace and show it, with placement
 * coming from the caller, a per-screen cascade or fixed defaults.
 */
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Instrumentation.Dispatcher;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DataTypes;
using Dranetia.Phoenix.Shared;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Properties;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.SyncPlayback;
using Dranetia.Phoenix.UI.Util.DragDrop;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Caching;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Threading;
using WinFormsScreen = System.Windows.Forms.Screen;

namespace Dranetia.Phoenix.UI.Util
{
    public partial class WorkspaceManager : IWorkspaceManager
    {
        public async Task LoadWorkspace(ISerWorkspace serWorkspace, bool keepOpenedWindows, bool useWorkspaceAsGiven = false)
        {
            // A call made while another load is running returns a completed task at once, without
            // waiting for the running load. IsWorkspaceLoading is cleared in the finally block, so
            // a failed load does not block later ones.
            if (IsWorkspaceLoading)
            {
                Log.Debug("Already loading workspace");
                return;
            }

            IsWorkspaceLoading = true;

            MultiTabSyncHelper.LAST_PLAYPARAMETER = null;

            try
            {
                TurnOffWindowAnimation();

                if (serWorkspace != null && OriginalWorkspaces != null)
                {
                    // Unless told to use the instance as given, the load works on the clone
                    // returned by Clone of the original with the same Id. When no original
                    // matches, it uses the instance passed in.
                    if (!useWorkspaceAsGiven)
                    {
                        // Look for the original workspace, and make a clone of it.
                        var originalWorkspace = OriginalWorkspaces.FirstOrDefault(t => t.Id == serWorkspace.Id);
                        if (originalWorkspace != null)
                        {
                            serWorkspace = (SerWorkspace)((ICloneable)originalWorkspace).Clone();
                        }
                    }

                    // Maps each cell Id in TabWindow-type windows to a new Guid. Add throws if two
                    // such cells share an Id, and the outer catch then logs and rethrows.
                    var tabWindowIdMapping = new Dictionary<Guid, Guid>();

                    if (serWorkspace != null && serWorkspace.Windows != null)
                    {
                        var activeTabWindows = serWorkspace.Windows.Where(t => t.WindowType == WindowType.TabWindow).ToList();
                        if (activeTabWindows != null && activeTabWindows.Count() > 0)
                        {
                            foreach (var wind in activeTabWindows)
                            {
                                foreach (var t in wind.Tabs)
                                {
                                    foreach (var cell in t.Cells)
                                    {
                                        tabWindowIdMapping.Add(cell.Id, Guid.NewGuid());
                                    }
                                }
                            }
                        }
                    }

                    // Runs before re-keying, so any lookups it makes still see the stored Ids.
                    serWorkspace.ApplyStoredSettingsToTabs();

                    // Re key everything:
                    foreach (var window in serWorkspace.Windows)
                    {
                        var newWindowId = Guid.NewGuid();

                        if (serWorkspace.ActiveWindowId == window.Id)
                        {
                            serWorkspace.ActiveWindowId = newWindowId;
                        }
                        window.Id = newWindowId;

                        foreach (var tab in window.Tabs)
                        {
                            foreach (var cell in tab.Cells)
                            {
                                if (tabWindowIdMapping.ContainsKey(cell.Id))
                                {
                                    cell.Id = tabWindowIdMapping[cell.Id];
                                }
                                else
                                {
                                    cell.Id = Guid.NewGuid();
                                }
                            }
                        }
                    }

                    // Runs after re-keying. Synchronized tabs are replaced here, and their cells
                    // get fresh Ids again.
                    UpdateWorkspaceCollabTabs(serWorkspace);

                    // Set active window index
                    if (serWorkspace != null && serWorkspace.Windows != null)
                    {
                        var activeWindow = serWorkspace.Windows.FirstOrDefault(t => t.Id == serWorkspace.ActiveWindowId);
                        // A SelectedTabIndex past the end of the tab list leaves ActiveSerTab
                        // unchanged rather than throwing.
                        if (activeWindow != null && activeWindow.SelectedTabIndex < activeWindow.Tabs.Count)
                        {
                            ActiveSerTab = activeWindow.Tabs[activeWindow.SelectedTabIndex];
                        }
                    }
                }

                ActiveWorkspace = serWorkspace;

                if (ActiveWorkspace != null)
                {
                    // LastLoaded and IsDirty are cleared on all originals first, so at most one
                    // original ends up flagged by the branches below.
                    foreach (var workspace in OriginalWorkspaces)
                    {
                        workspace.LastLoaded = false;
                        workspace.IsDirty = false;
                    }

                    // A workspace with its own name, other than the current-workspace name, flags
                    // the original with the same Id. An unnamed or current-named workspace instead
                    // flags the original it was saved from as both last loaded and dirty. If that
                    // original no longer exists, SavedFromId is reset to Guid.Empty.
                    if (!string.IsNullOrEmpty(ActiveWorkspace.Name) && !ActiveWorkspace.Name.Equals(DranetiaCurrentWorkspaceName))
                    {
                        var lastWorkspace =
                            OriginalWorkspaces.Where(ws => ws.Id == ActiveWorkspace.Id)
                                .FirstOrDefault();
                        if (lastWorkspace != null)
                        {
                            lastWorkspace.LastLoaded = true;
                        }
                    }
                    else if (ActiveWorkspace.SavedFromId != Guid.Empty)
                    {
                        var lastWorkspace =
                            OriginalWorkspaces.Where(ws => ws.Id == ActiveWorkspace.SavedFromId)
                                .FirstOrDefault();
                        if (lastWorkspace != null)
                        {
                            lastWorkspace.LastLoaded = true;
                            lastWorkspace.IsDirty = true;
                        }
                        else
                        {
                            ActiveWorkspace.SavedFromId = Guid.Empty;
                        }
                    }

                    _activeTabViewModel = null;

                    // Existing windows are closed only after the workspace bookkeeping above is
                    // done.
                    if (!keepOpenedWindows)
                    {
                        await CloseOpenedWindows();
                    }

                    TabWindow primeWindow = null;
                    Dranetia.Serenity.Resources.Custom.WindowState windowState = Dranetia.Serenity.Resources.Custom.WindowState.Normal;

                    // Cleared each load, so it holds clones of only the windows rebuilt by this
                    // call.
                    RecentlyCreatedSerWindows.Clear();
                    // Windows are shown ordered by their start up z-index
                    foreach (var serWindow in ActiveWorkspace.Windows.OrderByDescending(t => t.ZIndex))
                    {
                        Log.Debug("Load Windows " + serWindow.WindowType + "  " + serWindow.Tabs[0].CurrentLayoutId);
                        // A saved tab window keeps the type a new window has, Main (as GetWindow reads it).
                        if (serWindow.WindowType == WindowType.Main)
                        {
                            RecentlyCreatedSerWindows.Add((ISerWindow)((ICloneable)serWindow).Clone());

                            var tabWindow = CreateTabWindow(serWindow);

                            // The first window whose ZIndex equals the prime window's becomes the
                            // host for the prime panel. It is held back and shown after docking,
                            // while every other window is shown right away.
                            if (serWindow.ZIndex == ActiveWorkspace.PrimeWindow.ZIndex && primeWindow == null)
                            {
                                primeWindow = tabWindow;
                                windowState = serWindow.WindowState;
                            }
                            else
                            {
                                // A maximized window is first set to Minimized. RestoreWindowState
                                // then sets it to Normal, flags ShowMaximized and shows it.
                                if (serWindow.WindowState == Dranetia.Serenity.Resources.Custom.WindowState.Maximized)
                                {
                                    tabWindow.WindowState = System.Windows.WindowState.Minimized;
                                }

                                RestoreWindowState(tabWindow, serWindow.WindowState.ToSystemWindowState());
                            }
                        }
                    }

                    // No window matched the prime's ZIndex. The prime panel is undocked into its
                    // own window, sized from the stored PrimeWindow record with the width replaced
                    // by the resolution-adjusted one. It is moved only when both height and width
                    // are positive, and is activated in any case.
                    if (primeWindow == null)
                    {
                        var prime = PrimeDockManager.UndockPrimeToStandaloneWindow();
                        var context = CreateWindowContextByISerWindow(ActiveWorkspace.PrimeWindow);
                        var width = PrimeWindow.GetResolutionAdjustedPrimeWidth(prime);
                        context.Width = width;

                        if (context.Height > 0 && context.Width > 0)
                        {
                            _globalWindowManager.MoveAndResizeWindow(prime, context, false);
                        }

                        prime.Activate();
                    }
                    else
                    {
                        // The prime panel is docked before the host window is shown, so it appears
                        // inside the window when it opens.
                        PrimeDockManager.DockPrimeInTabWindow(primeWindow);

                        primeWindow.ShowActivated = true;

                        if (windowState == Dranetia.Serenity.Resources.Custom.WindowState.Maximized)
                        {
                            primeWindow.WindowState = System.Windows.WindowState.Minimized;
                        }

                        RestoreWindowState(primeWindow, windowState.ToSystemWindowState());
                    }
                }
                else if (ActiveWorkspace == null)
                {
                    // With no workspace to load, a new unsaved one is built under the
                    // current-workspace name, with an empty window list and a new prime window
                    // record.
                    ActiveWorkspace = CreateWorkspace();
                    ActiveWorkspace.Id = Guid.NewGuid();
                    ActiveWorkspace.Name = DranetiaCurrentWorkspaceName;
                    ActiveWorkspace.WorkspacePresetIndex = 0;
                    ActiveWorkspace.IsExplicitlySaved = false;
                    ActiveWorkspace.LastLoaded = false;
                    ActiveWorkspace.IsDirty = false;
                    ActiveWorkspace.ModifiedDate = DateTime.Now;
                    ActiveWorkspace.KeyboardShortcut = string.Empty;
                    ActiveWorkspace.PrimeWindow = _serClientDataObject?.NewWindow();
                    ActiveWorkspace.Windows = new List<ISerWindow>();

                    // One default tab window is created per connected screen. Only the primary
                    // screen's window may receive the prime panel.
                    foreach (WinFormsScreen screen in System.Windows.Forms.Screen.AllScreens)
                    {
                        CreateDefaultWorkspace(PrimeDockManager, screen.Primary, screen.Bounds);
                    }
                }

                // Sent on both the loaded and the newly created path, after all windows are shown.
                _messenger.Send(new WorkspaceDefinitionChangedMessage(null));
            }
            catch (Exception e)
            {
                Log.Error("Error loading Workspace...", e);
                // The error is logged here and rethrown to the caller after the finally block
                // runs.
                throw e;
            }
            finally
            {
                IsWorkspaceLoading = false;
                // Runs whether the load succeeded or failed.
                _navigationManager.UpdateSelectedCellSerDataSource();
            }
        }

        #region OLD

        private void UpdateWorkspaceCollabTabs(ISerWorkspace serWorkspace)
        {
            // If there are tabs with a collaborationOption of Synchronize,
            // replace the tabs in the workspace with the original tabs.
            foreach (var window in serWorkspace.Windows)
            {
                // An index loop, because a matching tab is replaced in place in window.Tabs.
                for (int i = 0; i < window.Tabs.Count; i++)
                {
                    var workspaceVersionOfTab = window.Tabs[i];
                    if (workspaceVersionOfTab.CollaborationOption == CollaborationOption.Synchronize)
                    {
                        // Tabs are matched on SavedID, not on Id, since Ids were just regenerated.
                        var originalTab = OriginalTabs.FirstOrDefault(tab => tab.SavedID == workspaceVersionOfTab.SavedID);
                        if (originalTab == null)
                        {
                            // We deleted the tab from resources.  So turn off sync.
                            workspaceVersionOfTab.CollaborationOption = CollaborationOption.None;
                        }
                        else
                        {
                            // Set up a new tab from the original id, and give it the id from the workspace collection.
                            var newID = window.Tabs[i].Id;
                            // The cloned original keeps the workspace tab's Id, so references to
                            // that tab Id still resolve. Its cells get new Guids instead of the
                            // Ids held by the original tab.
                            window.Tabs[i] = (ISerTab)((ICloneable)originalTab).Clone();
                            window.Tabs[i].Id = newID;
                            foreach (var clonedCell in window.Tabs[i].Cells)
                            {
                                clonedCell.Id = Guid.NewGuid();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a four-cell tab in a new window sized to the configured percentage of the given
        /// screen bounds. The prime panel is docked only on the primary screen and only when shared
        /// display mode is off. The window is then shown maximized.
        /// </summary>
        public void CreateDefaultWorkspace(IPrimeDockManager primeDockManager, bool isPrime, Rectangle screenBounds)
        {            
            var defaultTab = CreateTab(_layoutManager.FourUpLayout);
            var tabWindow = NewTabWindow(defaultTab, null, false);

            // For example, bounds of 1920x1080 and a setting of 0.8 would give a rect of about
            // 1536x864, placed as GetPercentageOfRect computes it.
            var percentageOfScreen = screenBounds.GetPercentageOfRect(Settings.Default.DefaultTabAsPercentOfScreen);
            CommonGlobalWindowManager.MoveAndResizeWindow(tabWindow, percentageOfScreen.Left, percentageOfScreen.Top, percentageOfScreen.Width, percentageOfScreen.Height);

            if (isPrime && !_globalWindowManager.IsSharedDisplayMode)
            {
                primeDockManager.DockPrimeInTabWindow(tabWindow);
            }

            tabWindow.ShowActivated = true;
            // Set to Minimized, then changed back to Normal by RestoreWindowState, which shows the
            // window maximized through ShowMaximized.
            tabWindow.WindowState = System.Windows.WindowState.Minimized;

            RestoreWindowState(tabWindow, System.Windows.WindowState.Maximized);
        }

        /// <summary>
        /// Every branch calls Show. The maximized and minimized requests keep WindowState at Normal
        /// and pass the request through the ShowMaximized and ShowMinimized flags. Only the
        /// remaining states are assigned directly.
        /// </summary>
        public void RestoreWindowState(TabWindow tabWindow, System.Windows.WindowState windowState)
        {
            if (windowState == System.Windows.WindowState.Maximized)
            {
                tabWindow.WindowState = System.Windows.WindowState.Normal;
                tabWindow.ShowMaximized = true;
                tabWindow.ShowMinimized = false;
                tabWindow.Show();

                //Need to set the max/norm rects now for maximization to behave properly.
                SetNormalPosition(tabWindow);

                // Queued at Render priority on the window's own dispatcher, so the check runs
                // after the window has been shown. If maximizing did not take, a minimize followed
                // by a maximize is issued as a retry.
                DispatcherWrapper.InvokeAsync(() =>
                {
                    if (tabWindow.HasMaximizeFailed())
                    {
                        SystemCommands.MinimizeWindow(tabWindow);
                        SystemCommands.MaximizeWindow(tabWindow);
                    }
                }, tabWindow.Dispatcher, DispatcherPriority.Render);
            }
            else if (windowState == System.Windows.WindowState.Minimized)
            {
                // Unlike the maximized branch, no later check follows.
                tabWindow.WindowState = System.Windows.WindowState.Normal;
                tabWindow.ShowMaximized = false;
                tabWindow.ShowMinimized = true;
                tabWindow.Show();

                SetNormalPosition(tabWindow);
            }
            else
            {
                tabWindow.WindowState = windowState;
                tabWindow.ShowMaximized = false;
                tabWindow.ShowMinimized = false;
                tabWindow.Show();
            }
        }

        /// <summary>
        /// Keeps the window on the screen it is mostly on and gives it the default size for that
        /// screen. The restored size after a maximize or minimize then fits that screen. For
        /// example, Left 100, Width 800, Top 50 and Height 600 give a center of (500, 350).
        /// </summary>
        private void SetNormalPosition(TabWindow window)
        {
            //
            // Center the position of the window in the center of the screen
            //
            var windowCenter = new System.Drawing.Point
            {
                X = (int)(window.Left + window.Width / 2),
                Y = (int)(window.Top + window.Height / 2)
            };

            var preferredRect = GetPercentageOfScreenRectFromDrawingPoint(windowCenter, Settings.Default.DefaultTabAsPercentOfScreen);

            Log.DebugFormat2("Current: {0}, Target: {1}", window, preferredRect);

            window.Left = preferredRect.Left;
            window.Top = preferredRect.Top;

            window.Width = window.Width = preferredRect.Width;
            window.Height = window.Height = preferredRect.Height;
        }

        /// <summary>
        /// Truncates the WPF point to whole pixels before the screen lookup. For example, (10.9,
        /// 5.2) becomes (10, 5).
        /// </summary>
        public Rectangle GetPercentageOfScreenRectFromPoint(System.Windows.Point position, double percent)
        {
            var windowCenter = new System.Drawing.Point
            {
                X = (int)position.X,
                Y = (int)position.Y
            };

            return GetPercentageOfScreenRectFromDrawingPoint(windowCenter, percent);
        }

        public Rectangle GetPercentageOfScreenRectFromDrawingPoint(System.Drawing.Point pt, double percent)
        {
            // If no screen is found for the point, the lookup is retried at (10, 10). If that also
            // fails, a fixed 620 by 520 rectangle at (20, 20) is returned.
            var foundScreen = WinFormsScreen.FromPoint(pt);
            if (foundScreen == null)
            {
                pt.X = 10;
                pt.Y = 10;
                foundScreen = WinFormsScreen.FromPoint(pt);
                if (foundScreen == null)
                {
                    return new Rectangle(20, 20, 620, 520);
                }
            }

            return foundScreen.Bounds.GetPercentageOfRect(percent);
        }

        #endregion

        /// <summary>
        /// The workspace is loaded with keepOpenedWindows false, so windows already open are
        /// closed.
        /// </summary>
        public async Task LoadWorkspace(ISerWorkspace serWorkspace)
        {
            await LoadWorkspace(serWorkspace, false);
        }

        /// <summary>
        /// Adds one new cell per cell of the layout definition. For example, the four-up layout
        /// yields a tab with four cells.
        /// </summary>
        public ISerTab CreateTab(ISerCellGridDefinition layout)
        {
            // Re-encascpulate calls from current IFactory usages.
            var retVal = _serClientDataObject.NewTab(layout);
            foreach (var cell in layout.Cells)
            {
                retVal.Cells.Add(CreateCell());
            }

            return retVal;
        }

        /// <summary>
        /// Unlike the layout overload, adds no cells here and leaves cell creation to NewTab.
        /// </summary>
        public ISerTab CreateTab(LayoutType layoutType)
        {
            return _serClientDataObject.NewTab(layoutType);
        }

        /// <summary>
        /// A null layout falls back to the four-up layout. The same holds for the traffic tab
        /// below.
        /// </summary>
        public ISerTab CreateInvestigationTab(ISerCellGridDefinition layout)
        {
            if (layout == null)
            {
                layout = _layoutManager.FourUpLayout;
            }
            var tab = CreateTab(layout);
            tab.TabType = TabType.Investigation;
            return tab;
        }

        public ISerTab CreateTrafficXpertTab(ISerCellGridDefinition layout)
        {
            if (layout == null)
            {
                layout = _layoutManager.FourUpLayout;
            }
            var tab = CreateTab(layout);
            tab.TabType = TabType.TrafficXpert;
            return tab;
        }

        /// <summary>
        /// Docks the prime panel only for a maximized open, and only when a dock manager exists and
        /// the prime panel is not already docked. Both windows must also be WPF Windows on the same
        /// screen.
        /// </summary>
        private void HandleAutoDockPrimeInNewWindow(ICanDockPrime newDockCandidate, bool showMaximized)
        {
            //Hack to opening Tab windows in "full screen"  from when prime window wants to be docked
            if (showMaximized && PrimeDockManager != null && !PrimeDockManager.IsPrimeDocked)
            {
                // Only dock prime if the prime window is on the same display as the new tab window
                var primeCurrentWindow = PrimeDockManager.PrimeCurrentWindow as Window;
                var candidateWindow = newDockCandidate as Window;

                if (candidateWindow != null && primeCurrentWindow != null && candidateWindow.IsOnSameScreen(primeCurrentWindow))
                {
                    PrimeDockManager.DockPrimeInTabWindow(newDockCandidate);
                }
            }
        }

        /// <summary>
        /// Placement decides the window's bounds. A given rect has its left and top clamped to the
        /// virtual screen's origin, while its size is kept as is. Without one, and with at least
        /// two windows open, the window cascades on the screen under the cursor. Otherwise it uses
        /// 50, 50, 600 by 500.
        /// </summary>
        private ISerWindow CreateNewSerWindow(Rect? placement, bool maximized)
        {
            var sortedWindows = _globalWindowManager.GetSortedWindows();
            // Reuses the sequence when it is already a list, so it is not enumerated twice.
            var list = sortedWindows as IList<Window> ?? sortedWindows.ToList();

            var targetLeft = 50.0;
            var targetTop = 50.0;
            var targetWidth = 600.0;
            var targetHeight = 500.0;

            if (placement.HasValue)
            {
                targetLeft = Math.Max(placement.Value.Left, SystemParameters.VirtualScreenLeft);
                targetTop = Math.Max(placement.Value.Top, SystemParameters.VirtualScreenTop);
                targetWidth = placement.Value.Width;
                targetHeight = placement.Value.Height;
            }
            else if (list.Count() >= 2)
            {
                //Cascade logic
                var workArea = WinFormsScreen.FromPoint(System.Windows.Forms.Cursor.Position);
                // Falls back to the primary screen when no screen is found under the cursor.
                if (workArea == null)
                {
                    workArea = WinFormsScreen.PrimaryScreen;
                }

                // Get the default position and size, and then
                // offset the position by the window gap times the cascade counter modulus 3
                var preferredRect = workArea.Bounds.GetPercentageOfRect(Settings.Default.DefaultTabAsPercentOfScreen);

                var cascadeCount = this.GetThenIncrementCascadeCount(workArea) % NEW_WINDOW_CASCADE;
                // With cascadeCount in 0..2 the offset is 3, 2 or 1 gaps up and left of the
                // default position. With a gap of 30 this moves successive windows by 90, 60, 30
                // and then starts over, so every fourth window lands on the first.
                preferredRect.X = preferredRect.Left - (NEW_WINDOW_CASCADE - cascadeCount) * NEW_WINDOW_GAP;
                preferredRect.Y = preferredRect.Top - (NEW_WINDOW_CASCADE - cascadeCount) * NEW_WINDOW_GAP;

                targetLeft = preferredRect.Left;
                targetTop = preferredRect.Top;
                targetWidth = preferredRect.Width;
                targetHeight = preferredRect.Height;
            }

            var newSerWindow = _serClientDataObject.NewWindow();
            newSerWindow.Id = Guid.NewGuid();
            newSerWindow.Height = targetHeight;
            newSerWindow.Width = targetWidth;
            newSerWindow.Top = targetTop;
            newSerWindow.Left = targetLeft;
            newSerWindow.SelectedTabIndex = 0;
            // ZIndex -1 marks a window created at run time rather than loaded.
            newSerWindow.ZIndex = -1;

            // Only the stored state changes, while the bounds above stay as the restore size.
            if (maximized)
            {
                newSerWindow.WindowState = Dranetia.Serenity.Resources.Custom.WindowState.Maximized;
            }

            return newSerWindow;
        }

        /// <summary>
        /// Per-screen counter that returns the count before incrementing. The first call for a
        /// screen returns 0 and stores 1, and the next returns 1 and stores 2. It is never reset,
        /// so the caller takes it modulo the cascade size.
        /// </summary>
        private int GetThenIncrementCascadeCount(WinFormsScreen screen)
        {
            int returnValue = 0;
            if (_cascadeCountByScreen.ContainsKey(screen))
            {
                returnValue = _cascadeCountByScreen[screen];
            }
            else
            {
                _cascadeCountByScreen.Add(screen, returnValue);
            }

            _cascadeCountByScreen[screen] = returnValue + 1;

            return returnValue;
        }

        private TabWindow NewTabWindow(ISerTab serTab, Rect? placement, bool maximized)
        {
            var newSerWindow = CreateNewSerWindow(placement, maximized);

            if (serTab != null)
            {
                // The given tab is cloned, not added itself. VideoQuality is copied onto the clone
                // explicitly.
                var clone = (ISerTab)((ICloneable)serTab).Clone();
                clone.VideoQuality = serTab.VideoQuality;
                newSerWindow.Tabs.Add(clone);
            }

            // With no active workspace, the window is still created but belongs to no workspace.
            ActiveWorkspace?.Windows.Add(newSerWindow);

            // The window is not shown here. OpenNewTabWindow and CreateDefaultWorkspace show it
            // afterwards.
            return CreateTabWindow(newSerWindow);
        }

        public TabWindow OpenNewTabWindow(ISerTab serTab, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            var tabWindow = NewTabWindow(serTab, placement, showMaximized);

            // Shown before the auto-dock check, so the same-screen test compares live window
            // positions.
            tabWindow.Show();
            this.HandleAutoDockPrimeInNewWindow(tabWindow, showMaximized);

            return tabWindow;
        }

        public TabWindow OpenNewTabWindow(IList<ISerTab> serTabs, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            // The whole build runs through _dispatcher, and the created window is returned from
            // it. Null entries in serTabs are skipped, and each other tab is added as a clone.
            return _dispatcher.Dispatch(() =>
            {
                var newSerWindow = CreateNewSerWindow(placement, showMaximized);

                foreach (var serTabCell in serTabs)
                {
                    if (serTabCell != null)
                    {
                        newSerWindow.Tabs.Add((ISerTab)((ICloneable)serTabCell).Clone());
                    }
                }

                if (ActiveWorkspace != null)
                {
                    ActiveWorkspace.Windows.Add(newSerWindow);
                }

                var newTabWindow = CreateAndDisplayTabWindow(newSerWindow);
                HandleAutoDockPrimeInNewWindow(newTabWindow, showMaximized);

                return newTabWindow;
            });
        }

        /// <summary>
        /// Populate a new window with a single row and a single cell
        /// </summary>
        public async Task OpenNewTabWindow(CellViewModelBase existingCell, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger)
        {
            // A one-cell layout, so the new window has a single cell to take the existing cell's
            // content.
            var cellGridDefinition = _layoutManager.OneUpLayout;

            var tab = CreateTab(cellGridDefinition);

            var tabWindow = OpenNewTabWindow(tab, placement, showMaximized, sourceTrigger);

            // Returns without swapping if the new window has no TabViewModel selected.
            var vm = tabWindow?.ViewModel?.TabCVM?.SelectedTabViewModel as TabViewModel;
            if (vm == null)
            {
                return;
            }

            // InvokeAsync<Task> yields a task that wraps the inner async lambda's task, so both
            // are awaited. The swap therefore finishes before this method completes.
            await await DispatcherWrapper.InvokeAsync<Task>(async () =>
            {
                // Waits for the tab's cells to load, so FirstOrDefault finds the new cell.
                await vm.LoadingTask;

                CellViewModelBase newViewModel = vm.CellViewModels.FirstOrDefault();

                var swapCommand = new InterTabCellSwap(existingCell, newViewModel);
                swapCommand.Execute();
            }, tabWindow.Dispatcher, DispatcherPriority.Normal);
        }

        /// <summary>
        /// Serenity Data source should not be null.
        /// </summary>
        public ITabWindow OpenNewTabWindow(IList<ISerDataSource> dataSources, Rect? placement, bool showMaximized, LaunchContentSourceTriggerType sourceTrigger, TabCellsPlaybackState playbackStateOfTabCells = null)
        {
            var tabs = new List<ISerTab>();

            //Build Tabs
            //First determine how many tabs we'll need, 1 for each four-cells.
            //Create those tabs.

            //IterateRecordingIds for each tab.
            var sourceCount = dataSources.Count;

            // One tab per four sources, rounded up. For example, 6 sources give 2 tabs.
            var tabCount = (int)Math.Ceiling((double)sourceCount / 4);

            // The layout is chosen once from the total count and used for every tab.
            ISerCellGridDefinition preferredLayout = GetPreferredLayout(sourceCount, sourceTrigger);

            for (int i = 0; i < tabCount; i++)
            {
                var newSerTab = CreateTab(preferredLayout);

                // Sources are taken from the end of the list. With 6 sources, the first tab's
                // cells get indexes 5, 4, 3 and 2, and the second tab's cells get 1 and 0.
                for (int j = 0; j < 4 && sourceCount > 0; j++)
                {
                    var tabCell = newSerTab.Cells[j];
                    tabCell.ContentType = CellContentType.Video;
                    tabCell.DataSourceID = dataSources[--sourceCount].ID;

                    //When a tab is opened to full screen using the CollapsePaneControl.expandButton.Click. the state of the tab needs to be transferred to the containing tabcells.

                    if (null != playbackStateOfTabCells)
                    {
                        tabCell.RejoinSync = playbackStateOfTabCells.IsInSync;
                        tabCell.SyncPlaybackState = playbackStateOfTabCells.SyncPlaybackState;
                        tabCell.SinglePlaybackState = playbackStateOfTabCells.PlaybackState;
                    }
                }

                tabs.Add(newSerTab);
            }

            // Uses the tab-list overload, which clones these tabs into the new window on the
            // dispatcher.
            var newTabWindow = OpenNewTabWindow(tabs, placement, showMaximized, sourceTrigger);

            //common window workflow from to enable auto PTZ for single camera.
            if (dataSources.Count == 1)
            {
                var firstTabModel = newTabWindow.ViewModel.TabCVM.SelectedTabViewModel as TabViewModel;
                if (firstTabModel != null)
                {
                    firstTabModel.IsNewWindowCheckAutoPtz = true;
                }
            }

            return newTabWindow;
        }
    }
}
