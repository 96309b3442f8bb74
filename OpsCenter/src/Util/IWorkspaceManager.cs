namespace Dranetia.Phoenix.UI.Util
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.Threading.Tasks;
    using System.Windows;

    using Dranetia.Phoenix.Common.Windows;
    using Dranetia.Phoenix.DataTypes.Enum;
    using Dranetia.Phoenix.Interfaces.Streaming;
    using Dranetia.Phoenix.UI.Cell;
    using Dranetia.Phoenix.UI.FullScreen;
    using Dranetia.Phoenix.UI.Prime.SourceList;
    using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
    using Dranetia.Phoenix.UI.Tab;
    using Dranetia.Phoenix.UI.Tab.MonitorWallTab;
    using Dranetia.Phoenix.UI.Tab.ViewModel;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Custom;

    using PluginHost;

    /// <summary>
    /// Contract for the service that owns the signed-in user's workspaces, tabs, layouts and saved
    /// filters, and opens their content into windows and cells.
    /// </summary>
    public interface IWorkspaceManager
    {
        /// <summary>
        /// True if workspace is loading
        /// </summary>
        bool IsWorkspaceLoading { get; set; }

        /// <summary>
        /// Indicates that the private client data object has been loaded.
        /// If set to false, then private client data is unavailable.
        /// </summary>
        bool IsClientDataObjectLoaded { get; }

        /// <summary>
        /// The SerWorkspace returned from the server for the active workspace
        /// </summary>
        ISerWorkspace ActiveWorkspace { get; set; }

        /// <summary>
        /// Get all workspaces. Includes Global workspaces from other users and custom user workspaces
        /// </summary>
        ObservableCollection<WorkspaceDefinitionModel> WorkspaceDefinitions { get; }

        /// <summary>
        /// Get all tabs. Includes Global tabs and custom user tabs
        /// </summary>
        ObservableCollection<TabDefinitionModel> TabDefinitions { get; }

        /// <summary>
        /// Get the predefined ("built-in") layouts.
        /// </summary>
        ObservableCollection<TabDefinitionModel> PredefinedLayoutDefinitions { get; }

        /// <summary>
        /// Gets the Custom ("Favorite") layouts.
        /// </summary>
        ObservableCollection<TabDefinitionModel> CustomLayoutDefinitions { get; }

        /// <summary>
        /// This holds information that is persisted with the opened workspace/tabs, such as the last selected audio source
        /// </summary>
        ISerPhxUserPreferences UserPreferences { get; set; }

        /// <summary>
        /// This holds all of the users containing plugin credential in the current opened workspace
        /// </summary>
        IDictionary<string, string> SavedPluginPasswords { get; set; }

        /// <summary>
        /// This holds all the Saved List Filters
        /// </summary>
        IList<ISerSavedFilter> SavedFilters { get; }

        /// <summary>
        /// This holds the user's current filter
        /// </summary>
        ISerSavedFilter CurrentFilter { get; }

        /// <summary>
        /// Open the requested tab
        /// </summary>
        /// <param name="tabDefinitionModel">The requested tab</param>
        /// <param name="sourceTrigger">Denotes where the action of opening the tab occurred.</param>
        /// <param name="tabWindow">The active window window</param>
        /// <param name="forceNewWindow">If set to true will force the tab to open in a new window</param>
        /// <param name="newWindowPlacement">The new window position and size</param>
        /// <returns>True if the tab is found and opened</returns>
        bool OpenTab(ITabDefinitionModel tabDefinitionModel,
                     LaunchContentSourceTriggerType sourceTrigger,
                     TabWindow tabWindow = null,
                     bool forceNewWindow = false,
                     Rect? newWindowPlacement = null);

        /// <summary>
        /// The user we are currently looking at
        /// </summary>
        ISerUser CurrentUser { get; }

        /// <summary>
        /// This holds any newly loaded windows so that the workspace can properly determine the currently active tab
        /// If we need to determine the currently active tab from a workspace, clear this list and refill it with the new workspaces windows
        /// If this list contains more than 1 window, the current window or the first window will be of the active tab
        /// </summary>
        IList<ISerWindow> RecentlyCreatedSerWindows { get; }

        /// <summary>
        /// Returns what we consider the currently active tab
        /// </summary>
        ISerTab ActiveSerTab { get; }

        /// <summary>
        /// Indicates if the Map in Tabs/Regions has been loaded yet.
        /// </summary>
        bool IsMapLoaded { get; }
        
        /// <summary>
        /// Add New windows filter parameters being used to filter the tabs in the add new window
        /// </summary>
        ISerAddNewTabListFilter AddNewTabListFilter { get; set; }

        /// <summary>
        /// Filter state for the tab list, held here next to the add-new-tab filter.
        /// </summary>
        ISerTabListFilter TabListFilter { get; set; }

        /// <summary>
        /// Filter state for the workspace list.
        /// </summary>
        ISerWorkspaceListFilter WorkspaceListFilter { get; set; }

        /// <summary>
        /// Manager for the on-screen data sources of the open workspace.
        /// </summary>
        IOnScreenDataSourceManager OnScreenDataSourceManager { get; }

        /// <summary>
        /// Creates a standard tab built on the given cell grid layout.
        /// </summary>
        ISerTab CreateTab(ISerCellGridDefinition layout);
        /// <summary>
        /// Creates an investigation tab on the given layout; it returns the same ISerTab type as
        /// CreateTab.
        /// </summary>
        ISerTab CreateInvestigationTab(ISerCellGridDefinition layout);

        /// <summary>
        /// Creates an XpertTab instance
        /// </summary>
        /// <returns></returns>
        ISerTab CreateTrafficXpertTab(ISerCellGridDefinition layout);

        /// <summary>
        /// Loads the workspace manager for a specified user
        /// If the user has no saved workspace this will open the default tab
        /// </summary>
        /// <returns>async/awaitable Task</returns>
        Task LoadAsync(ISerUser serUser);

        /// <summary>
        /// Load the specified workspace. Will close all open windows, and replace them with the tabs in the given workspace
        /// </summary>
        /// <param name="serWorkspace">The workspace to open</param>
        /// <param name="keepOpenedWindows">False to close opened windows</param>
        /// <param name="useWorkspaceAsGiven">True will force the workspace to open as given, if this workspace is araedy opened this will reopen it</param>
        /// <returns></returns>
        Task LoadWorkspace(ISerWorkspace serWorkspace, bool keepOpenedWindows, bool useWorkspaceAsGiven = false);
        
        /// <summary>
        /// Loads the specified workspace
        /// </summary>
        /// <param name="serWorkspace"></param>
        /// <returns>async awaitable Task</returns>
        Task LoadWorkspace(ISerWorkspace serWorkspace);

        /// <summary>
        /// Open a tab with the specified tab states into a new window with the given placement
        /// </summary>
        /// <param name="serTab">The tab to open</param>
        /// <param name="placement">The requested dimensions of the window to open, pass null to have the window sizes cascaded based on currently opened windows</param>
        /// <param name="showMaximized">True to show the tab window maximized</param>
        /// <param name="sourceTrigger">Denotes where the action of opening a new tab window occurred.</param>
        /// <returns>Returns the TabWindow of the newly opened tab</returns>
        TabWindow OpenNewTabWindow(
            ISerTab serTab,
            Rect? placement,
            bool showMaximized,
            LaunchContentSourceTriggerType sourceTrigger);

        /// <summary>
        /// Open a tab with the specified tab states into a new window with the given placement
        /// </summary>
        /// <param name="serTabs">The tabs to open</param>
        /// <param name="placement">The requested dimensions of the window to open, pass null to have the window sizes cascaded based on currently opened windows</param>
        /// <param name="showMaximized">True to show the tab window maximized</param>
        /// <param name="sourceTrigger">Denotes where action of opening a new tab window occurred.</param>
        /// <returns>Returns the TabWindow of the newly opened tab</returns>
        TabWindow OpenNewTabWindow(
            IList<ISerTab> serTabs,
            Rect? placement,
            bool showMaximized,
            LaunchContentSourceTriggerType sourceTrigger);

        /// <summary>
        /// Open a tab with the given cells into a new window with the given placement
        /// </summary>
        /// <param name="dataSources">The data sources to open in cells. The length of the list determines how many cells to open</param>
        /// <param name="placement">The requested dimensions of the window to open, pass null to have the window sizes cascaded based on currently opened windows</param>
        /// <param name="showMaximized">True to show the tab window maximized</param>
        /// <param name="sourceTrigger">Denotes where the action of opening a new tab window occurred.</param>
        /// <param name="playbackStateOfTabCells">Used to propagate a leader tab's playback state to a "pop-out" tab/window. Passing a null value will create cells in Live mode.</param>
        /// <returns>Returns the TabWindow of the newly opened tab</returns>
        ITabWindow OpenNewTabWindow(
            IList<ISerDataSource> dataSources,
            Rect? placement,
            bool showMaximized,
            LaunchContentSourceTriggerType sourceTrigger,
            TabCellsPlaybackState playbackStateOfTabCells = null);

        /// <summary>
        /// Open a tab with the given cells into a new window with the given placement
        /// </summary>
        /// <param name="launchContents">The data sources to open in cells. The length of the list determines how many cells to open</param>
        /// <param name="placement">The requested dimensions of the window to open, pass null to have the window sizes cascaded based on currently opened windows</param>
        /// <param name="showMaximized">True to show the tab window maximized</param>
        /// <param name="sourceTrigger">Denotes where the action of opening a new tab window occurred.</param>
        /// <param name="playbackStateOfTabCells">Used to propagate a leader tab's playback state to a "pop-out" tab/window. Passing a null value will create cells in Live mode.</param>
        /// <returns>Returns the TabWindow of the newly opened tab</returns>
        TabWindow OpenNewTabWindow(
            IList<IDataSourceStartInfo> launchContents,
            Rect? placement,
            bool showMaximized,
            LaunchContentSourceTriggerType sourceTrigger,
            TabCellsPlaybackState playbackStateOfTabCells = null);

        /// <summary>
        /// Open a tab with the given cells into a new window with the given placement
        /// </summary>
        /// <param name="cellContent">The data sources to open in cells. The length of the list determines how many cells to open</param>
        /// <param name="placement">The requested dimensions of the window to open, pass null to have the window sizes cascaded based on currently opened windows</param>
        /// <param name="showMaximized">True to show the tab window maximized</param>
        /// <param name="sourceTrigger">Denotes where the action of opening a new tab window occurred.</param>
        /// <returns>Returns the TabWindow of the newly opened tab</returns>
        TabWindow OpenNewTabWindow(
            IList<IHaveCellStartInfo> cellContent,
            Rect? placement,
            bool showMaximized,
            LaunchContentSourceTriggerType sourceTrigger);

        /// <summary>
        /// Saves the currently open workspace
        /// </summary>
        /// <returns>async awaitable task</returns>
        Task SaveCurrentWorkspaceAsync();

        /// <summary>
        /// Saves a batch of workspace definitions in one call.
        /// </summary>
        Task SaveWorkspacesAsync(IList<WorkspaceDefinitionModel> serWorkspaces);

        /// <summary>
        /// Save the changes made to the Workspace.
        /// </summary>
        /// <returns></returns>
        Task SaveWorkspaceChangesAsync(WorkspaceDefinitionModel serWorkspace);

        /// <summary>
        /// Save the list filters to the private Client Data Object
        /// </summary>
        /// <param name="serFilters"></param>
        /// <param name="serCurFilter"></param>
        void SaveFilters(List<ISerSavedFilter> serFilters, ISerSavedFilter serCurFilter);

        /// <summary>
        /// Saves the specified tabs
        /// </summary>
        /// <param name="serTabs">The tabs to save</param>
        Task SaveTabsAsync(IList<ITabDefinitionModel> serTabs);

        /// <summary>
        /// Saves the tab shown by the given view model under a new name and description. The
        /// shortcut string should be checked with IsKeyboardShortcutInUse first, or two presets may
        /// share one key combination.
        /// </summary>
        Task SaveTabAsync(
            TabViewModelBase tabViewModelBase,
            string saveAsName,
            string saveAsDescription,
            string keyboardShortcutDisplayString,
            bool isGlobal,
            bool isCollaborative);

        /// <summary>
        /// This method saves Client Data proeprties on the server
        /// </summary>
        /// <returns></returns>
        Task SaveClientDataObject();

        /// <summary>
        /// Pushes changes to a collaborative tab so that other viewers receive them.
        /// </summary>
        Task UpdateCollabTabAsync(TabViewModelBase tabViewModel);

        /// <summary>
        /// Deletes the specified Tab and workspaces that have that tab from the server
        /// </summary>
        /// <param name="tabDefinitionModel">The tab that is to be deleted</param>
        Task DeleteTabDefinitionAndTab(TabDefinitionModel tabDefinitionModel);

        /// <summary>
        /// Deletes a workspace.
        /// </summary>
        /// <returns></returns>
        Task DeleteWorkspaceDefinitionAndWorkspace(WorkspaceDefinitionModel deletedWorkspaceDefinitionModel);

        /// <summary>
        /// Gets the Window that has the tab
        /// </summary>
        /// <param name="tab"></param>
        /// <returns></returns>
        ISerWindow GetWindow(ISerTab tab);

        /// <summary>
        /// Gets the matching TabWindow for a ISerWindow
        /// </summary>
        /// <param name="window"></param>
        /// <returns></returns>
        TabWindow GetWindow(ISerWindow window);

        /// <summary>
        /// Get the requested window
        /// </summary>
        /// <returns>The requested ViewModel, null if it does not exist</returns>
        TabViewModelBase GetActiveTabViewModel();

        /// <summary>
        /// Get the requested window
        /// </summary>
        /// <returns>The requested ViewModel, null if it does not exist</returns>
        TabViewModelBase GetMostRecentTabViewModel();

        /// <summary>
        /// Gets the currently selected tab of the given window
        /// </summary>
        /// <param name="window">The window holding the tab</param>
        /// <returns>The selected tab's ViewModel</returns>
        TabViewModelBase GetCurrentSelectedTabViewModel(Window window);

        /// <summary>
        /// Gets the first available cell in a visible tab
        /// </summary>
        /// <returns>The next available cell. Will return null if no cells are available</returns>
        CellViewModelBase GetNextAvailableCell(SourceDoubleClickOptions? forceDoubleClickOption = null);

        /// <summary>
        /// Creates a new workspace
        /// </summary>
        /// <returns>An empty workspace</returns>
        ISerWorkspace CreateWorkspace();

        /// <summary>
        /// Creates a new window
        /// </summary>
        /// <returns>A default window</returns>
        ISerWindow CreateWindow();

        /// <summary>
        /// Creates a new cell
        /// </summary>
        /// <returns>A default cell</returns>
        ISerCell CreateCell();

        /// <summary>
        /// Disables the specified warning message
        /// </summary>
        /// <param name="warningKey">The warning message's key</param>
        /// <returns>Task</returns>
        Task DisableWarningMessage(string warningKey);

        /// <summary>
        /// Deletes all user preferences for disabled warning messages, which causes all warning messages to be shown again
        /// </summary>
        /// <returns>Task</returns>
        Task EnableAllWarningMessages();

        /// <summary>
        /// Determines if the specified warning message is disabled
        /// </summary>
        /// <param name="warningKey">The warning message's key</param>
        /// <returns>Boolean</returns>
        bool IsWarningMessageDisabled(string warningKey);

        /// <summary>
        /// Loads the datasource into the next available cell
        /// </summary>
        /// <param name="obj">The object to load into the first available cell</param>
        /// <param name="sourceTrigger">Denotes where the action of opening a new tile or even.</param> 
        void LoadCellSourceInNextAvailableCell(Object obj, LaunchContentSourceTriggerType sourceTrigger, Guid? id = null);

        /// <summary>
        /// Gets the view model of the parent tab cell model.
        /// </summary>
        /// <param name="fullScreenCellId">The identifier for the cell the tile is loaded in fullscreen.</param>
        /// <returns>The parent tab cell model view model.</returns>
        TabViewModelBase GetMappedTabViewModelOfFullScreenCell(Guid fullScreenCellId);

        /// <summary>
        /// Gets the tab container for the currently fullscreen tab.
        /// </summary>
        /// <param name="tabViewModelId">The cell container's parent tab view model id.</param>
        /// <returns>The tab container.</returns>
        TabContainerViewModelBase GetMappedTabContainerViewModelOfFullScreen(Guid tabViewModelId);

        /// <summary>
        /// Returns the tab window in which the cell container model resides.
        /// </summary>
        /// <param name="tabViewModelId">The <see cref="CellViewModelBase.ParentTabViewModelId"/></param>
        /// <returns></returns>
        TabWindow GetMappedTabWindowOfFullScreen(Guid tabViewModelId);

        /// <summary>
        /// Creates and returns a centered rectangle that is 90% the size of the Working Area of the primary screen
        /// </summary>
        /// <returns></returns>
        Rectangle GetPercentageOfScreenRectFromPoint(System.Windows.Point position, double percent);

        /// <summary>
        /// True while the key that asks for a normal (not maximized) window is held down.
        /// </summary>
        bool IsShowNormalKeyDown();

        /// <summary>
        /// Opens the given workspace. Unlike LoadWorkspace, this returns nothing to await.
        /// </summary>
        void OpenWorkspace(ISerWorkspace workspace);

        /// <summary>
        /// Checks whether a shortcut string is already taken within the search scope. The model id
        /// and owner are passed so the item being edited can be told apart from the rest.
        /// </summary>
        bool IsKeyboardShortcutInUse(string keyboardShortcutDisplayString, bool isGlobal, Guid modelId, string modelOwner,
            KeyboardShortcutSearchOptions searchOptions = KeyboardShortcutSearchOptions.All);

        /// <summary>
        /// Reassigns preset shortcuts on tabs. Tabs are reloaded after the save unless told
        /// otherwise; tabBeingSaved marks the tab whose save caused the overwrite.
        /// </summary>
        Task OverwriteTabShortcuts(List<OverwritePresetShortcutRequest> overwritePresetShortcutRequests, bool reloadTabsAfterSave = true, ITabDefinitionModel tabBeingSaved = null);

        /// <summary>
        /// Reassigns preset shortcuts on workspaces.
        /// </summary>
        Task OverwriteWorkspaceShortcuts(List<OverwritePresetShortcutRequest> overwritePresetShortcutRequests);

        /// <summary>
        /// Refreshes both workspace and tab definitions from the server.
        /// </summary>
        Task ReloadWorkspacesAndTabsAsync();

        /// <summary>
        /// Refreshes workspace definitions only.
        /// </summary>
        Task ReloadWorkspacesAsync();

        /// <summary>
        /// Refreshes tab definitions only.
        /// </summary>
        Task ReloadTabsAsync();

        /// <summary>
        /// Resets the warning shown when too many windows are open, so it can appear again.
        /// </summary>
        void ResetWindowsPerformanceWarning();

        /// <summary>
        /// Saves the window state used by the shared display.
        /// </summary>
        void SaveSharedDisplayWindow();

        /// <summary>
        /// Starts the timer that drives shared-display saving.
        /// </summary>
        void EnableSharedDisplayTimer();

        /// <summary>
        /// Stops the timer that drives shared-display saving.
        /// </summary>
        void DisableSharedDisplayTimer();

        /// <summary>
        /// Opens an investigation window for the given data source's onboard camera storage.
        /// </summary>
        void LoadInvestigationWindowForOnboardCameraStorage(ISerDataSource datasource);

        /// <summary>
        /// When true, the workspace is not saved as part of logout or exit.
        /// </summary>
        bool DoNotSaveWorkspaceOnLogoutOrExit { get; set; }

        /// <summary>
        /// True when the source list shows the folder view instead of the flat list.
        /// </summary>
        bool IsFolderViewSelected { get; set; } 

        /// <summary>
        /// The quick-launch groups whose buttons are enabled.
        /// </summary>
        IList<QuickLaunchGroupType> EnabledQuickLaunchButtons { get; set; } 

        /// <summary>
        /// Root nodes of the data source tree view.
        /// </summary>
        ObservableCollection<TreeNodeModel> DataSourceTreeViewCollection { get; set; }

        /// <summary>
        /// Saved expand and selection state of folder tags, keyed by string.
        /// </summary>
        IDictionary<string, FolderTagState> SavedFolderTagState { get; }

        /// <summary>
        /// Creates a tab that hosts a monitor wall.
        /// </summary>
        ISerTab CreateMonitorWallTab();

        /// <summary>
        /// True if the given tab counts as recently active.
        /// </summary>
        bool IsTabRecentlyActive(TabViewModelBase tabViewModelBase);

        /// <summary>
        /// Notifies the manager that a monitor wall tab has been activated.
        /// </summary>
        void MonitorWallTabViewModelActivated(MonitorWallTabViewModel monitorWallTabViewModel);
    }

    /// <summary>
    /// Scope of the search done by IsKeyboardShortcutInUse.
    /// </summary>
    public enum KeyboardShortcutSearchOptions
    {
        /// <summary>
        /// Searches both workspaces and tabs.
        /// </summary>
        All,
        /// <summary>
        /// Searches workspaces only.
        /// </summary>
        WorkspacesOnly,
        /// <summary>
        /// Searches tabs only.
        /// </summary>
        TabsOnly,
    }

    /// <summary>
    /// The enum is passed to open a cell call up dialog and the SerDataSource to track how the dialog was opened.
    /// Can add new values as needed, but should NOT delete any. This can be perisisted in the saved workspace.
    /// </summary>
    public enum LaunchContentSourceTriggerType
    {
        /// <summary>
        /// Default value is used when the Tab/Workspace is loaded from the skeleton workspace (yehawnire loading).
        /// </summary>
        UNSET_VALUE = 0,

        /// <summary>
        /// Launch content from a UI element's mouse double-click action.
        /// </summary>
        MOUSE_DOUBLE_CLICK = 1,

        /// <summary>
        /// Launch content from a UI element's button click action.
        /// </summary>
        BUTTON_CLICK = 2,

        /// <summary>
        /// Launch content from a plugin.
        /// </summary>
        PLUGIN = 3,

        /// <summary>
        /// Launch content from an item in a UI element's dropdown list.
        /// </summary>
        DROP_DOWN_LIST = 4,

        /// <summary>
        /// Launch content from the local monitor service when an accepted alert is received.
        /// </summary>
        LOCAL_MONITOR_SERVICE = 5,

        /// <summary>
        /// Launch content from using a keyboard shortcut to launch content.
        /// </summary>
        KEYBOARD_SHORTCUT = 6,

        /// <summary>
        /// Launch content from using drag and drop to launch content.
        /// </summary>
        DRAG_AND_DROP = 7,

        /// <summary>
        /// Launch content from an associated video action.
        /// </summary>
        ASSOCIATED_VIDEO = 8,

        /// <summary>
        /// Load content from the saved view item in the Saved Views datasource
        /// </summary>
        SAVED_VIEW_LAUNCHER = 9,
    }

    /// <summary>
    /// Tells whether a preset shortcut belongs to one user or is shared globally.
    /// </summary>
    public enum PresetShortcutType
    {
        /// <summary>
        /// Visible only to the user who owns it.
        /// </summary>
        PersonalShortcut,
        /// <summary>
        /// Shared with every user.
        /// </summary>
        GlobalShortcut
    }

    /// <summary>
    /// Where the saved view launcher window is opened.
    /// </summary>
    public enum SavedViewLauncherPosition
    {
        /// <summary>
        /// Opened over the active tab.
        /// </summary>
        ACTIVE_TAB,
        /// <summary>
        /// Opened over the prime window.
        /// </summary>
        PRIME
    }
}
