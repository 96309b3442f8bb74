using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.WindowManager;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;
using ViewModelBase = GalaSoft.MvvmLight.ViewModelBase;

namespace Dranetia.Phoenix.UI.Util.Workspace
{
    /// <summary>
    /// Opens linked video either as a new tab in a window on the cursor's screen or in a separate
    /// tab window tracked by key.
    /// </summary>
    public class LaunchAssociatedVideoHelper
    {
        private readonly IWorkspaceManager _workspaceManager;
        private readonly IWindowComponent _windowComponent;
        private readonly ITabLayoutManager _tabLayoutManager;
        private readonly INavigationManager _navigationManager;

        /// <summary>
        /// Maps a caller's window key to the tab window opened for it; entries leave on window
        /// close or when the key is reused after its window was closed or hidden.
        /// </summary>
        public Dictionary<object, ITabWindow> TabWindows { get; } = new Dictionary<object, ITabWindow>();

        public LaunchAssociatedVideoHelper(IWorkspaceManager workspaceManager,
            IWindowComponent windowComponent,
            ITabLayoutManager tabLayoutManager,
            INavigationManager navigationManager)
        {
            _workspaceManager = workspaceManager;
            _windowComponent = windowComponent;
            _tabLayoutManager = tabLayoutManager;
            _navigationManager = navigationManager;
        }

        /// <summary>
        /// Tries each tab window on the cursor's screen in sorted order and stops at the first that
        /// accepts a new tab; if none does, or the screen is unknown, falls back to a separate
        /// window.
        /// </summary>
        public LaunchAssociatedVideoResult LaunchAssociatedVideo(IList<ISerDataSource> serDataSources, TabCellsPlaybackState playbackState, object windowKey = null)
        {
            var cursorScreen = _windowComponent.GetCursorScreen();

            if (cursorScreen != null)
            {
                var tabWindows = _windowComponent.GetSortedWindows<ITabWindow>().ToList();
                var tabWindowsOnScreen = GetTabWindowsOnScreen(tabWindows, cursorScreen);

                foreach (var tabWindow in tabWindowsOnScreen)
                {
                    // With no data sources no tab is added, so the loop finishes without returning
                    // and the fallback runs.
                    if (serDataSources != null && serDataSources.Count > 0)
                    {
                        // Picks the first predefined layout with enough cells, e.g. three sources
                        // skip a two-cell layout; when none is big enough the four-up layout is
                        // used even if it has fewer cells than sources.
                        var layout = _tabLayoutManager.PredefinedLayouts.FirstOrDefault(x => x.Cells.Count >= serDataSources.Count)
                                     ?? _tabLayoutManager.FourUpLayout;
                        var tabViewModel = tabWindow.AddTab(serDataSources, layout, playbackState);

                        // A null tab means this window refused the tab, so the next window on the
                        // screen is tried.
                        if (tabViewModel != null)
                        {
                            tabWindow.SetSelectedTabViewModel(tabViewModel);
                            // Focuses the first cell of the new tab.
                            _navigationManager.SelectCell(0, tabViewModel, false);
                            tabWindow.Activate();
                            return new LaunchAssociatedVideoResult(tabWindow, serDataSources, layout, cursorScreen);
                        }
                    }
                }
            }

            return LaunchAssociatedVideoInOwnWindow(serDataSources, playbackState, windowKey);
        }

        /// <summary>
        /// With a null key a fresh GUID is used, so that call never matches an existing entry and
        /// always opens a new window.
        /// </summary>
        public LaunchAssociatedVideoResult LaunchAssociatedVideoInOwnWindow(IList<ISerDataSource> serDataSources, TabCellsPlaybackState playbackState, object windowKey)
        {
            var key = windowKey ?? Guid.NewGuid().ToString();

            // A second call with a known key brings that window forward, if it is still shown,
            // instead of opening another; the result then has no sources, layout or screen. A
            // window no longer shown loses its entry, and a new one is opened below.
            if (TabWindows.ContainsKey(key))
            {
                var tabWindowa = TabWindows[key];

                if (tabWindowa.IsLoaded && tabWindowa.IsVisible)
                {
                    tabWindowa.Activate();
                    return new LaunchAssociatedVideoResult(tabWindowa, null, null, null);
                }

                TabWindows.Remove(key);
            }

            // The ContainsKey check is always true here because the branch above returns or
            // drops the entry for any known key.
            if (serDataSources != null && serDataSources.Count > 0 && !TabWindows.ContainsKey(key))
            {
                // Whether the window opens maximised depends on the show-normal key state at call
                // time.
                var window = _workspaceManager.OpenNewTabWindow(serDataSources, null, !_workspaceManager.IsShowNormalKeyDown(), LaunchContentSourceTriggerType.ASSOCIATED_VIDEO, playbackState);
                var ownedWindow = window as Window;

                if (ownedWindow != null)
                {
                    // The handler removes itself after the first close so the closure over the key
                    // and window is released.
                    EventHandler handler = null;
                    handler = (s, e) =>
                    {
                        TabWindows.Remove(key);
                        ownedWindow.Closed -= handler;
                    };

                    ownedWindow.Closed += handler;
                }

                // Add is safe from duplicates because the key was checked above; a window that is
                // not a Window keeps its entry until the key is used again after it was closed or hidden.
                TabWindows.Add(key, window);
                return new LaunchAssociatedVideoResult(window, serDataSources, null, null);
            }
            return null;
        }

        private IEnumerable<ITabWindow> GetTabWindowsOnScreen(IList<ITabWindow> tabWindows, ScreenWrapper screen)
        {
            foreach (var window in tabWindows)
            {
                if (screen.Equals(window.GetScreen()))
                {
                    yield return window;
                }
            }
        }

        /// <summary>
        /// Builds a paused state centred on the timestamp with 30 minutes either side, e.g. 10:00
        /// gives 09:30 to 10:30 across a 60 minute scope at normal speed.
        /// </summary>
        public TabCellsPlaybackState GetTabCellsPlaybackState(DateTime timestamp, bool syncPlayback)
        {
            ISerPlaybackState playbackState = new SerPlaybackState()
            {
                VcrMode = VcrMode.PAUSED,
                Timestamp = timestamp,
                StartRange = timestamp.AddMinutes(-30),
                EndRange = timestamp.AddMinutes(30),
                PlaybackScopeInMinutes = 60,
                Speed = 1
            };

            // The boolean constructor marks the cells to play in sync.
            if (syncPlayback)
            {
                return new TabCellsPlaybackState(true, playbackState);
            }

            return new TabCellsPlaybackState(playbackState);
        }
    }
}
