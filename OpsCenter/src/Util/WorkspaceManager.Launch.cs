/*
 * Routes a content source (data source, data source start info, bookmark or plugin start info) to
 * a cell, a tab or a new tab window, and finds the tab window, tab container or tab that owns a
 * given cell or tab id. LoadCellSourceInNextAvailableCell chooses among those targets from the
 * next free cell, the active tab and the user's double-click preferences; new windows are
 * requested through NewTabWindowMessage on the messenger. The rest saves plugin cell state, keeps
 * only one workspace definition flagged dirty, checks keyboard shortcut collisions, opens tab
 * definitions, and writes the current window layout to a shared display file on a timer.
 */
namespace Dranetia.Phoenix.UI.Util
{
    using DataTypes.Enum;
    using GalaSoft.MvvmLight.Messaging;
    using Interfaces.Plugins;
    using Interfaces.Streaming;
    using Login;
    using Unity;
    using Newtonsoft.Json;
    using Phoenix.Common.Constants;
    using Phoenix.Common.Extensions;
    using Phoenix.Common.Logging;
    using Phoenix.Common.Threading;
    using Phoenix.DataTypes.Streaming;
    using Phoenix.Shared.Util;
    using Phoenix.UI.Cell;
    using Phoenix.UI.Exports;
    using Playback.Bookmarks;
    using Prime;
    using Serenity.Interfaces;
    using Serenity.Interfaces.Custom;
    using Shutdown;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Threading;
    using Phoenix.UI.Tab.Investigation;
    using Phoenix.UI.Tab;
    using Phoenix.UI.Tab.ViewModel;
    using Phoenix.UI.Tab.Messages;
    using Phoenix.UI.Util.Keyboard;
    using Phoenix.UI.Util.Messages;
    using Phoenix.UI.View;

    public partial class WorkspaceManager : IWorkspaceManager
    {
        /// <summary>
        /// Objects that are not one of the four handled source types are ignored. With a free cell,
        /// the source goes to a new window, is handed to the active tab, or the cell is asked to
        /// close through the shutdown manager with the new source. With no free cell, the user's
        /// double-click preferences decide between a new window and the active tab's grid.
        /// </summary>
        public void LoadCellSourceInNextAvailableCell(object obj, LaunchContentSourceTriggerType sourceTrigger, Guid? id = null)
        {
            if (obj is ISerDataSource || obj is IPluginStartInfo || obj is BookmarkModel || obj is IDataSourceStartInfo)
            {
                var cell = GetNextAvailableCell();
                if (cell != null)
                {
                    // Because && binds tighter than ||, this is true either when the caller's id
                    // matches the free cell's id, or when the free cell holds a plugin and the
                    // source is a data source or data source start info. Either way the source is
                    // not placed in that cell.
                    if (id != null && id.Equals(cell.CellInfo.Id) || cell.HasPlugin() &&
                        (obj is ISerDataSource || obj is IDataSourceStartInfo))
                    {
                        // Bookmarks and plugin start infos only reach here through the id match,
                        // and they get a new window built from their own content.
                        if (!(obj is ISerDataSource || obj is IDataSourceStartInfo))
                        {
                            CreateNewWindowByStartInfo(obj, sourceTrigger);
                            return;
                        }

                        // A start info carries only an id, so the full data source is fetched from
                        // the security manager's repository and waited on synchronously with
                        // Result.
                        ISerDataSource ds = (obj as ISerDataSource) ??
                                            (_securityManager.Repository.GetDataSourceAsync(((ICellStartInfo)(obj as IDataSourceStartInfo)).ID).Result);
                        
                        _messenger.Send(
                            new NewTabWindowMessage
                            {
                                DataSources = new List<IDataSourceStartInfo> { new DataSourceStartInfo(ds.ID) },
                                SourceTrigger = sourceTrigger
                            });
                    }
                    else
                    {
                        // The shutdown manager's RequestClose receives both the cell and the
                        // incoming source, so the cell is closed and refilled there.
                        var cs = _container.Resolve<IShutdownManager>();
                        if (obj is ISerDataSource || obj is IDataSourceStartInfo)
                        {
                            ISerDataSource ds = (obj as ISerDataSource) ??
                                                (_securityManager.Repository.GetDataSourceAsync(((ICellStartInfo)(obj as IDataSourceStartInfo)).ID).Result);

                            var activeTab = GetActiveTabViewModel();
                            // A null active tab, a tab that is not a TabViewModel, or a false
                            // return all count as not handled. When the tab handles it, nothing
                            // more is done here.
                            var tabHandled = (activeTab as TabViewModel)?.HandleDataSource(cell, ds) ?? false;
                            if (!tabHandled)
                            {
                                if (cell is VideoCellViewModelBase)
                                {
                                    var videoCell = (VideoCellViewModelBase)cell;
                                    // Leaves a maximized video cell in an investigation tab
                                    // untouched when it already shows the same data source id, so
                                    // the source is not reloaded.
                                    if (activeTab is InvestigationTabViewModel &&
                                        videoCell.IsMaximizedCellActivated &&
                                        videoCell.DataSource != null &&
                                        videoCell.DataSource.ID == ds.ID)
                                    {
                                        return;
                                    }
                                }

                                // The start info is passed on as is rather than the fetched data
                                // source.
                                if (obj is IDataSourceStartInfo)
                                {
                                    var startInfo = (IDataSourceStartInfo)obj;
                                    cs.RequestClose(cell, startInfo);
                                    return;
                                }

                                cs.RequestClose(cell, ds);
                                return;
                            }
                        }
                        else if (obj is BookmarkModel)
                        {
                            // The bookmark is applied only when the cell accepts the playback
                            // action; on false nothing happens.
                            if (cell.OnPerformingUserPlaybackAction(UserPlaybackAction.AssigningCellDataSourceViaBookmark))
                            {
                                cs.RequestClose(cell, obj as BookmarkModel);
                                return;
                            }
                        }
                        else if (cell.OnPerformingUserPlaybackAction(UserPlaybackAction.AssigningCellPlugin))
                        {
                            var startInfo = obj as IPluginStartInfo;
                            cs.RequestClose(cell, startInfo);
                                return;
                        }
                    }
                }
                else
                {
                    if (UserPreferences.SourceDoubleClickOption == SourceDoubleClickOptions.NewWindow)
                    {
                        CreateNewWindowByStartInfo(obj, sourceTrigger);
                        return;
                    }
                    // Both preferences must hold. Other preference combinations, and an active
                    // RetrimTabViewModel, leave the source unopened.
                    if (UserPreferences.SourceDoubleClickOption == SourceDoubleClickOptions.NewGrid
                        && UserPreferences.ActiveTabIsFullOption == ActiveTabIsFullOptions.OpenNewGrid)
                    {
                        var tabViewModel = GetActiveTabViewModel();
                        if (tabViewModel != null && !(tabViewModel is RetrimTabViewModel))
                        {
                            List<IDataSourceStartInfo> openDataSources = new List<IDataSourceStartInfo>();

                            if (obj is ISerDataSource)
                            {
                                var dsSub = obj as ISerDataSource;
                                openDataSources.Add(new DataSourceStartInfo(dsSub.ID));
                                // Each branch wraps its source in a one-item list and passes true
                                // to OpenItems. Bookmarks open by their DataSourceId only.
                                tabViewModel.OpenItems(openDataSources, true);
                                return;
                            }
                            if (obj is IDataSourceStartInfo)
                            {
                                openDataSources.Add((IDataSourceStartInfo)obj);
                                tabViewModel.OpenItems(openDataSources, true);
                                return;
                            }
                            if (obj is BookmarkModel)
                            {
                                var sub = obj as BookmarkModel;
                                openDataSources.Add(new DataSourceStartInfo(sub.DataSourceId));
                                tabViewModel.OpenItems(openDataSources, true);
                                return;
                            }
                            if (obj is IPluginStartInfo)
                            {
                                var sub = obj as IPluginStartInfo;
                                tabViewModel.OpenPlugin(sub, true);
                                return;
                            }
                        }
                        else if (tabViewModel == null)
                        {
                            CreateNewWindowByStartInfo(obj, sourceTrigger);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sends a NewTabWindowMessage filled with the source. Data sources and start infos fill
        /// DataSources; bookmarks and plugins fill their own fields. The checks run in order, so an
        /// object of several types takes the first match; any other type sends nothing.
        /// </summary>
        private void CreateNewWindowByStartInfo(object startInfo, LaunchContentSourceTriggerType sourceTrigger)
        {
            if (startInfo is ISerDataSource)
            {
                var ds = startInfo as ISerDataSource;
                _messenger.Send(
                                new NewTabWindowMessage
                                {
                                    DataSources = new List<IDataSourceStartInfo> { new DataSourceStartInfo(ds.ID) },
                                    SourceTrigger = sourceTrigger
                                });
                return;
            }
            if (startInfo is IDataSourceStartInfo)
            {
                _messenger.Send(
                                new NewTabWindowMessage
                                {
                                    DataSources = new List<IDataSourceStartInfo> { (IDataSourceStartInfo)startInfo },
                                    SourceTrigger = sourceTrigger
                                });
                return;
            }
            if (startInfo is BookmarkModel)
            {
                _messenger.Send(
                                new NewTabWindowMessage
                                {
                                    Bookmark = startInfo as BookmarkModel,
                                    SourceTrigger = sourceTrigger
                                });
                return;
            }
            if (startInfo is IPluginStartInfo)
            {
                var plugin = startInfo as IPluginStartInfo;
                _messenger.Send(
                                new NewTabWindowMessage
                                {
                                    Plugin = plugin,
                                    SourceTrigger = sourceTrigger
                                });
            }
        }

        /// <summary>
        /// Opens a four-up investigation tab whose first three cells show the same data source from
        /// camera, local and server storage. The fourth cell is left unassigned, and a null data
        /// source does nothing.
        /// </summary>
        public void LoadInvestigationWindowForOnboardCameraStorage(ISerDataSource datasource)
        {
            if (datasource != null)
            {
                var gridLayout = _layoutManager.FourUpLayout;
                var newTab = CreateInvestigationTab(gridLayout);

                for (var i = 0; i < 3; i++)
                {
                    var cell = newTab.Cells[i];
                    cell.ContentType = CellContentType.DataSource;
                    cell.DataSourceID = datasource.ID;  //each cell gets same data source
                }

                newTab.Cells[0].DataStorageSource = StorageSource.CameraStorage;
                newTab.Cells[1].DataStorageSource = StorageSource.LocalStorage;
                // The storage values map to cells by index, so cell 0 is camera storage, cell 1
                // local and cell 2 server.
                newTab.Cells[2].DataStorageSource = StorageSource.ServerlStorage;

                var sourceTrigger = LaunchContentSourceTriggerType.BUTTON_CLICK;

                // With an active tab, the new tab is wrapped in a definition and added through
                // OpenTab, which places it in the active tab's window. Otherwise it becomes a
                // one-tab workspace in a new tab window.
                if (GetActiveTabViewModel() != null)
                {
                    var td = new TabDefinitionModel(
                                           newTab,
                                           gridLayout,
                                           CurrentUser,
                                           _securityManager,
                                           this,
                                           _keyboardShortcutManager,
                                           _loginManager);
                    OpenTab(td, sourceTrigger);
                }
                else
                {
                    List<ISerTab> newWorkspace = new List<ISerTab> { newTab };
                    OpenNewTabWindow(newWorkspace, null, true, sourceTrigger);
                }
            }
        }

        /// <summary>
        /// Returns the first TabViewModel, in GetSortedWindows order, whose cells include a cell
        /// with this id, or null. The exact type check skips subclasses of TabWindow, and the
        /// direct casts assume every TabWindow's content is an ISeViewBase whose DataContext is a
        /// TabContainerViewModel.
        /// </summary>
        public TabViewModelBase GetMappedTabViewModelOfFullScreenCell(Guid fullScreenCellId)
        {
            var windows = _globalWindowManager.GetSortedWindows();
            foreach (var window in windows)
            {
                if (window.GetType() == typeof(TabWindow))
                {
                    var tabContainerViewModel = (TabContainerViewModel)((ISeViewBase)((TabWindow)window).DockableWindowContent.Content).DataContext;
                    // OfType skips tab view models that are not TabViewModel, so cells of other
                    // tab kinds are never matched.
                    foreach (TabViewModel tabViewModel in tabContainerViewModel.TabViewModels.OfType<TabViewModel>())
                    {
                        foreach (CellViewModelBase cell in tabViewModel.CellViewModels)
                        {
                            if (cell.CellInfo.Id == fullScreenCellId)
                            {
                                return tabViewModel;
                            }
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the container holding the tab view model with this id, searching every tab kind
        /// since it iterates TabViewModels without filtering. Returns null when none matches.
        /// </summary>
        public TabContainerViewModelBase GetMappedTabContainerViewModelOfFullScreen(Guid tabViewModelId)
        {
            var windows = _globalWindowManager.GetSortedWindows();
            foreach (var window in windows)
            {
                if (window.GetType() == typeof(TabWindow))
                {
                    TabContainerViewModelBase tabContainerViewModel = (TabContainerViewModelBase)((ISeViewBase)((TabWindow)window).DockableWindowContent.Content).DataContext;
                    foreach (TabViewModelBase tabViewModel in tabContainerViewModel.TabViewModels)
                    {
                        if (tabViewModel.TabViewModelId == tabViewModelId)
                        {
                            return tabContainerViewModel;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Same search as the container lookup, but returns the hosting TabWindow itself. Here the
        /// DataContext is cast to TabContainerViewModel rather than its base type.
        /// </summary>
        public TabWindow GetMappedTabWindowOfFullScreen(Guid tabViewModelId)
        {
            var windows = _globalWindowManager.GetSortedWindows();
            foreach (var window in windows)
            {
                if (window.GetType() == typeof(TabWindow))
                {
                    var tabWindow = (TabWindow)window;
                    TabContainerViewModel tabContainerViewModel = (TabContainerViewModel)((ISeViewBase)tabWindow.DockableWindowContent.Content).DataContext;
                    foreach (TabViewModelBase tabViewModel in tabContainerViewModel.TabViewModels)
                    {
                        if (tabViewModel.TabViewModelId == tabViewModelId)
                        {
                            return tabWindow;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolved from the Unity container on first use and cached in _primeDockManager
        /// afterwards.
        /// </summary>
        private IPrimeDockManager PrimeDockManager => _primeDockManager ?? (_primeDockManager = _container.Resolve<IPrimeDockManager>());

        public bool IsFolderViewSelected
        {
            get
            {
                if (_serClientDataObject == null)
                {
                    return false;
                }
                return _serClientDataObjectOriginal.IsFolderViewSelected;
            }
            set
            {
                _serClientDataObjectOriginal.IsFolderViewSelected = value;
            }
        }

        /// <summary>
        /// True while Alt is held. OpenTab passes the negation to OpenNewTabWindow.
        /// </summary>
        public bool IsShowNormalKeyDown()
        {
            return KeysDown.IsAltKeyHeldDown();
        }

        /// <summary>
        /// Gathers every cell that implements ICanShutdown across all open tab windows and runs
        /// their SaveState calls at once, completing when all finish. DataContext is read through
        /// DispatchIfNeeded because windows belong to the UI thread. Windows whose view model has
        /// no TabCVM are skipped.
        /// </summary>
        private async Task GetStateForPlugins()
        {
            IList<ICanShutdown> canShutdownItems =
                _globalWindowManager.GetOpenedWindows<TabWindow>().Select(
                    window => DispatchHelper.DispatchIfNeeded(window, () => window.DataContext))
                        .OfType<TabWindowViewModel>()
                        .Where(wsvms => wsvms.TabCVM != null)
                        .SelectMany(
                            wsvms => wsvms.TabCVM.TabViewModels.OfType<TabViewModel>().SelectMany(
                                cvms => cvms.CellViewModels.OfType<ICanShutdown>()))
                        .ToList();

            if (canShutdownItems.Count != 0)
            {
                await Task.WhenAll(canShutdownItems.Select(x => x.SaveState()).ToArray());
            }
        }

        /// <summary>
        /// Same as GetStateForPlugins but limited to the cells of one tab.
        /// </summary>
        private async Task GetStateForPluginsInTab(TabViewModel tabViewModel)
        {
            IList<ICanShutdown> canShutdownItems = tabViewModel.CellViewModels.OfType<ICanShutdown>().ToList();

            if (canShutdownItems.Count != 0)
            {
                await Task.WhenAll(canShutdownItems.Select(x => x.SaveState()).ToArray());
            }
        }

        private void ReceiveActiveWorkspaceIsDirtyMessage(ActiveWorkspaceIsDirtyMessage obj)
        {
            // Dirty notifications are ignored while a workspace is loading or when none is active.
            if (ActiveWorkspace == null || IsWorkspaceLoading) { return; }

            //Check for explicit save sets
            if (ActiveWorkspace.IsExplicitlySaved)
            {
                ResetDirtyWorkspaceDefinition(ActiveWorkspace.Id);
                return;
            }
            //Check for explicitly saved workspace sets
            var recentlyExplicitlyLoadedWorkspace = _workspacesThreadSafe.FirstOrDefault(t => t.IsExplicitlySaved && t.LastLoaded);
            if (recentlyExplicitlyLoadedWorkspace != null)
            {
                ResetDirtyWorkspaceDefinition(recentlyExplicitlyLoadedWorkspace.Id);
            }

        }

        /// <summary>
        /// Leaves exactly the matching workspace dirty and clears the flag on every other one. An
        /// id that matches none clears them all.
        /// </summary>
        private void ResetDirtyWorkspaceDefinition(Guid dirtyWorkspaceId)
        {
            _workspacesThreadSafe.ForEach(w =>
            {
                if (w.Id == dirtyWorkspaceId)
                {
                    w.IsDirty = true;
                }
                else
                {
                    w.IsDirty = false;
                }
            });

            //Since LandingScreenViewModel doesn't use bindings we need to send a message
            _messenger.Send(new WorkspaceDefinitionChangedMessage(nameof(WorkspaceDefinitionModel.IsDirty)));
        }

        private void ResetActiveWorkspaceDefinition(ISerWorkspace activeWorkspace)
        {
            // A non-null workspace that is not explicitly saved sends nothing. A null workspace
            // still sends the message, with a null property name.
            if (activeWorkspace != null && !activeWorkspace.IsExplicitlySaved) { return; }
            //Since LandingScreenViewModel doesn't use bindings we need to send a message
            _messenger.Send(new WorkspaceDefinitionChangedMessage(null));
        }

        /// <summary>
        /// Returns true when another workspace or tab already uses this shortcut string within the
        /// same scope. The model with modelId is excluded so an item never conflicts with itself.
        /// Global items are checked only against global items. Personal items are checked only
        /// against personal items with a non-empty owner equal to modelOwner, compared
        /// case-sensitively. For example, a personal tab owned by "ops1" conflicts with another
        /// personal "ops1" tab using the same shortcut, but not with one owned by "ops2" or with a
        /// global tab.
        /// </summary>
        public bool IsKeyboardShortcutInUse(string keyboardShortcutDisplayString,
                                                    bool isGlobal,
                                                    Guid modelId,
                                                    string modelOwner,
                                                    KeyboardShortcutSearchOptions searchOptions = KeyboardShortcutSearchOptions.All)
        {
            //if there is a global workspace, search only global workspace typed workspace definitions
            if (searchOptions == KeyboardShortcutSearchOptions.All || searchOptions == KeyboardShortcutSearchOptions.WorkspacesOnly)
            {
                var wrkSpacesWithMatchingKey = 0;
                if (isGlobal)
                {
                    wrkSpacesWithMatchingKey = _workspacesThreadSafe.CountWhere(w => w.KeyboardShortcut == keyboardShortcutDisplayString
                                                                        && w.SaveAsGlobalWorkspace
                                                                        && w.Id != modelId);
                }
                else
                {
                    wrkSpacesWithMatchingKey = _workspacesThreadSafe.CountWhere(w => w.KeyboardShortcut == keyboardShortcutDisplayString
                                                                        && !w.SaveAsGlobalWorkspace
                                                                        && !string.IsNullOrEmpty(w.Owner)
                                                                        && w.Owner.Equals(modelOwner)
                                                                        && w.Id != modelId);
                }

                if (wrkSpacesWithMatchingKey > 0)
                {
                    return true;
                }
            }

            //if there is a global tab, search only global tab typed workspace definitions
            if (searchOptions == KeyboardShortcutSearchOptions.All || searchOptions == KeyboardShortcutSearchOptions.TabsOnly)
            {
                var tabsWithMatchingKey = 0;
                if (isGlobal)
                {
                    tabsWithMatchingKey = _tabsThreadSafe.CountWhere(t => t.KeyboardShortcut == keyboardShortcutDisplayString
                                                                        && t.SaveAsGlobalTab
                                                                        && t.TabID != modelId);
                }
                else
                {
                    tabsWithMatchingKey = _tabsThreadSafe.CountWhere(t => t.KeyboardShortcut == keyboardShortcutDisplayString
                                                                        && !t.SaveAsGlobalTab
                                                                        && !string.IsNullOrEmpty(t.Owner)
                                                                        && t.Owner.Equals(modelOwner)
                                                                        && t.TabID != modelId);
                }

                if (tabsWithMatchingKey > 0)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Opens the definition in tabWindow, or in the active tab's window when none is given,
        /// resolved through two GetWindow lookups. If no window is found or forceNewWindow is set,
        /// it opens a new tab window and returns true. Otherwise it returns the window container's
        /// OpenTab result. It returns false when the content is not a TabContainerViewBase or its
        /// DataContext is not a TabContainerViewModelBase.
        /// </summary>
        public bool OpenTab(ITabDefinitionModel tabDefinitionModel, LaunchContentSourceTriggerType sourceTrigger, TabWindow tabWindow = null, bool forceNewWindow = false, Rect? newWindowPlacement = null)
        {
            if (tabWindow == null && !forceNewWindow)
            {
                var activeTab = GetActiveTabViewModel();
                if (activeTab != null)
                {
                    var window = GetWindow(activeTab.TabDefinition.Tab);
                    if (window != null)
                    {
                        tabWindow = GetWindow(window);
                    }
                }
            }

            if (forceNewWindow || tabWindow == null)
            {
                // The new window receives a clone rather than the definition's own Tab instance.
                var tab = (ISerTab)tabDefinitionModel.Tab.Clone();
                OpenNewTabWindow(tab, newWindowPlacement, !IsShowNormalKeyDown(), sourceTrigger);
                return true;
            }

            TabContainerViewBase tabContainerViewOfTabWindow = tabWindow.DockableWindowContent.Content as TabContainerViewBase;
            if (tabContainerViewOfTabWindow != null)
            {
                TabContainerViewModelBase tabContainerViewModelOfTabWOindow = tabContainerViewOfTabWindow.DataContext as TabContainerViewModelBase;

                if (tabContainerViewModelOfTabWOindow != null && tabContainerViewModelOfTabWOindow.OpenTab(tabDefinitionModel))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Serializes the current workspace's window definitions to JSON and writes them to
        /// SHARED_DISPLAY_DATA_FILE in the common application data folder. The inner catch covers
        /// serialization and writing, and the outer catch covers building the definition. Both only
        /// log at debug level, so a failed save never throws to the timer or to
        /// DisableSharedDisplayTimer.
        /// </summary>
        public void SaveSharedDisplayWindow()
        {
            try
            {
                ISerWorkspace result = GetWindowsDefinitionOfCurrentWorkspace();

                try
                {
                    DataFileHelper.WriteDataToFile(JsonConvert.SerializeObject(result), CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + SHARED_DISPLAY_DATA_FILE);

                }
                catch (Exception ex)
                {
                    Log.DebugException("Failed to save shared display data object locally.", ex);
                }
            }
            catch (Exception ex2)
            {
                Log.DebugException(ex2);
            }
        }

        /// <summary>
        /// Each timer tick rewrites the shared display file with the current layout.
        /// </summary>
        private async void SaveSharedDisplayTimer_Tick(object sender, EventArgs e)
        {
            SaveSharedDisplayWindow();
        }

        public void EnableSharedDisplayTimer()
        {
            _saveSharedDisplayTimer.IsEnabled = true;
            _saveSharedDisplayTimer.Start();
        }

        /// <summary>
        /// Writes the layout one last time before stopping, so the file holds the state at the
        /// moment saving is turned off.
        /// </summary>
        public void DisableSharedDisplayTimer()
        {
            SaveSharedDisplayWindow();
            _saveSharedDisplayTimer.Stop();
            _saveSharedDisplayTimer.IsEnabled = false;
        }

        /// <summary>
        /// A full-screen layout tab retyped as BlankMonitorWall.
        /// </summary>
        public ISerTab CreateMonitorWallTab()
        {
            var tab = CreateTab(LayoutType.FullScreen);
            tab.TabType = TabType.BlankMonitorWall;
            return tab;
        }

        public IList<QuickLaunchGroupType> EnabledQuickLaunchButtons
        {
            // Returns null when _serClientDataObjectOriginal is not set.
            get { return _serClientDataObjectOriginal?.EnabledQuickLaunchButtons; }
            set { _serClientDataObjectOriginal.EnabledQuickLaunchButtons = value; }
        }
    }
}
