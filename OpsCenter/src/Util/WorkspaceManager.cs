/*
 * WorkspaceManager keeps the signed-in user's client data object and the workspace and tab
 * definitions, and mirrors them into observable collections for the UI. LoadAsync stores the user
 * and calls PopulateUserData, which fetches the client data object, copies its saved filters,
 * builds models and then loads workspaces and tabs. After that it sends the loaded notification,
 * picks a default workspace, loads it and, in shared display mode, starts a timer that saves the
 * workspace at intervals. Message handlers registered in the constructor drive closing, opening
 * and saving of windows and tabs, and keyboard shortcuts. Tab reloads run one at a time behind a
 * semaphore, and a newer request cancels the older one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.Serialization.Json;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Newtonsoft.Json;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Interfaces.User;
using Dranetia.Phoenix.PluginHost.Host;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Login;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime;
using Dranetia.Phoenix.UI.Prime.ScreenArranger;
using Dranetia.Phoenix.UI.Prime.SourceList;
using Dranetia.Phoenix.UI.Prime.SourceList.FolderView;
using Dranetia.Phoenix.UI.Tab;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.Navigation;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Keyboard.Messages;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Serenity.Enums;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.JsonValidators;
using Dranetia.Serenity.Resources.Custom;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.UI.Util
{
    /// <summary>
    ///   Loads and saves tabs and workspaces from the shared database
    /// </summary>
    /// <remarks>
    ///   This class is used by the tab host to load workspaces and tabs to
    ///   populate the navigation window. It used by modules on the tab host
    ///   itself to access the database
    /// </remarks>
    public partial class WorkspaceManager : IWorkspaceManager
    {
        #region constants

        /// <summary>
        /// Name of the automatically kept current workspace; FindDefaultWorkspaceForCurrentUser
        /// matches only workspaces with exactly this name that are not explicitly saved.
        /// </summary>
        private const string DranetiaCurrentWorkspaceName = "Dranetia Current Workspace";
        private const double TabWindowMaxSizeMargin = 100.0;
        private const int NEW_WINDOW_CASCADE = 3;
        private const int NEW_WINDOW_GAP = 30;
        /// <summary>
        /// File name appended to the common application data folder to read the shared display
        /// workspace in FindDefaultWorkspaceForCurrentUser.
        /// </summary>
        private const string SHARED_DISPLAY_DATA_FILE = "SharedDisplayData.json";
        #endregion
        #region fields

        /// <summary>
        /// Cancelled at the start of every LoadTabsAndTabDefinitions call and replaced once the
        /// semaphore is held. A load still awaiting GetTabDataObjects then sees its token cancelled
        /// and returns without overwriting the newer data.
        /// </summary>
        private CancellationTokenSource _tabsLoadingTokenSource = new CancellationTokenSource();
        private CancellationTokenSource _workspacesLoadingTokenSource = new CancellationTokenSource();
        private ISerUser _serUser;
        private ISerClientDataObject _serClientDataObject;
        /// <summary>
        /// Holds the object fetched by PopulateUserData; IsClientDataObjectLoaded, UserPreferences,
        /// SavedPluginPasswords and SavedFolderTagState all read through it, while SavedFilters and
        /// CurrentFilter read the separate _serClientDataObject.
        /// </summary>
        private ISerClientDataObject _serClientDataObjectOriginal;

        private readonly IGlobalWindowManager _globalWindowManager;

        private readonly ITabLayoutManager _layoutManager;
        private readonly IShutdownManager _shutdownManager;
        private readonly ISecurityManager _securityManager;
        private readonly IWorkstationDataRepository _workstationDataRepository;
        private readonly IKeyboardShortcutManager _keyboardShortcutManager;
        private readonly ILoginManager _loginManager;
        private readonly IDispatcher _dispatcher;
        private IPrimeDockManager _primeDockManager;
        private readonly Lazy<IPluginFactory> _pluginFactory;

        private readonly INavigationManager _navigationManager;
        private readonly IClipManager _clipManager;
        private readonly IMessenger _messenger;
        private readonly IUnityContainer _container;

        /// <summary>
        /// Initial count of 1 lets only one tab load run at a time; it is released in a finally
        /// block, so a throwing load does not block later ones.
        /// </summary>
        private readonly SemaphoreSlim _loadTabsSemaphore = new SemaphoreSlim(1);
        private readonly SemaphoreSlim _loadWorkspacesSemaphore = new SemaphoreSlim(1);
        private Dictionary<System.Windows.Forms.Screen, int> _cascadeCountByScreen = new Dictionary<System.Windows.Forms.Screen, int>();
        private TabWorkspaceHelper _tabWorkspaceHelper = new TabWorkspaceHelper();
        /// <summary>
        /// ContextIdle priority makes ticks run only when the dispatcher has no higher-priority
        /// work; the constructor sets the interval and tick handler, and EnableSharedDisplayTimer
        /// starts it in shared display mode.
        /// </summary>
        private DispatcherTimer _saveSharedDisplayTimer = new DispatcherTimer(DispatcherPriority.ContextIdle);
        /// <summary>
        /// Wraps TabDefinitions; the shortcut lookup reads through it, and
        /// LoadTabsAndTabDefinitions holds its Lock while clearing and refilling.
        /// </summary>
        private readonly ThreadSafeListWrapper<TabDefinitionModel> _tabsThreadSafe;
        private readonly ThreadSafeListWrapper<WorkspaceDefinitionModel> _workspacesThreadSafe;

        public ObservableCollection<WorkspaceDefinitionModel> WorkspaceDefinitions { get; } = new ObservableCollection<WorkspaceDefinitionModel>();
        public ObservableCollection<TabDefinitionModel> TabDefinitions { get; } = new ObservableCollection<TabDefinitionModel>();
        private ObservableCollection<TabDefinitionModel> _predefinedLayoutDefinitions = new ObservableCollection<TabDefinitionModel>();
        private ObservableCollection<TabDefinitionModel> _customLayoutDefinitions = new ObservableCollection<TabDefinitionModel>();

        private ISerWorkspace _activeWorkspace;
        private IList<ISerWindow> _recentlyCreatedSerWindows;
        private ISerAddNewTabListFilter _addNewTabListFilter;
        private ISerTabListFilter _tabListFilter;
        private ISerWorkspaceListFilter _workspaceListFilter;
        private TabViewModelBase _activeTabViewModel;

        public bool DoNotSaveWorkspaceOnLogoutOrExit { get; set; }
        public bool IsWorkspaceLoading { get; set; }

        /// <summary>
        /// Stays false if GetClientDataObject returned null or PopulateUserData failed before
        /// storing its result.
        /// </summary>
        public bool IsClientDataObjectLoaded
        {
            get { return _serClientDataObjectOriginal != null; }
        }

        /// <summary>
        /// Every assignment also calls ResetActiveWorkspaceDefinition, even if the same workspace
        /// is assigned again.
        /// </summary>
        public ISerWorkspace ActiveWorkspace
        {
            get { return _activeWorkspace; }
            set
            {
                _activeWorkspace = value;
                ResetActiveWorkspaceDefinition(_activeWorkspace);
            }
        }

        public ISerUser CurrentUser
        {
            get { return _serUser; }
        }

        private IList<ISerWorkspace> OriginalWorkspaces { get; set; }
        private IList<ISerTab> OriginalTabs { get; set;}

        public ObservableCollection<TabDefinitionModel> PredefinedLayoutDefinitions
        {
            get { return _predefinedLayoutDefinitions; }
        }

        public ObservableCollection<TabDefinitionModel> CustomLayoutDefinitions
        {
            get { return _customLayoutDefinitions; }
        }

        public IList<ISerSavedFilter> SavedFilters
        {
            get { return _serClientDataObject.SavedFilters; }
        }

        public ISerSavedFilter CurrentFilter
        {
            get { return _serClientDataObject.CurrentFilter; }
        }

        /// <summary>
        /// The getter returns null before the client data object is loaded, but setting requires it
        /// to be loaded, because the setter dereferences it directly.
        /// </summary>
        public ISerPhxUserPreferences UserPreferences
        {
            get { return _serClientDataObjectOriginal?.UserPreferences; }
            set { _serClientDataObjectOriginal.UserPreferences = value; }
        }
        
        public IDictionary<string, string> SavedPluginPasswords
        {
            get { return _serClientDataObjectOriginal?.SavedPluginPasswords; }
            set { _serClientDataObjectOriginal.SavedPluginPasswords = value; }
        }

        public IDictionary<string, FolderTagState> SavedFolderTagState
        {
            get { return _serClientDataObjectOriginal?.SourceTreeState; }
        }

        /// <summary>
        /// Created empty on first read, so callers get a list even before any window has been
        /// recorded.
        /// </summary>
        public IList<ISerWindow> RecentlyCreatedSerWindows
        {
            get
            {
                if (_recentlyCreatedSerWindows == null)
                {
                    _recentlyCreatedSerWindows = new List<ISerWindow>();
                }

                return _recentlyCreatedSerWindows;
            }
            private set { _recentlyCreatedSerWindows = value; }
        }

        /// <summary>
        /// True if any of the three map kinds is loaded; the first read creates the lazily built
        /// plugin factory.
        /// </summary>
        public bool IsMapLoaded
        {
            get { return _pluginFactory.Value.IsMapLoaded || _pluginFactory.Value.IsStreetMapLoaded || _pluginFactory.Value.IsVxMapsLoaded; }
        }

        /// <summary>
        /// Defaults to an empty filter on first read; PopulateFilterValuesFromClientDataObject
        /// replaces it with a clone of the saved filter when one exists.
        /// </summary>
        public ISerAddNewTabListFilter AddNewTabListFilter
        {
            get
            {
                if (_addNewTabListFilter == null)
                {
                    _addNewTabListFilter = new SerAddNewTabListFilter();
                }
                return _addNewTabListFilter;
            }
            set { _addNewTabListFilter = value; }
        }

        /// <summary>
        /// On first read, the default filter takes its category from the helper, based on whether
        /// multiple sites are in use, and is set to Monitoring mode.
        /// </summary>
        public ISerTabListFilter TabListFilter
        {
            get
            {
                if (_tabListFilter == null)
                {
                    _tabListFilter = new SerTabListFilter();
                    _tabListFilter.CategoryType = _tabWorkspaceHelper.GetDefaultCategoryIndex(_loginManager.ConfigurationModel.UseMultipleSites);
                    _tabListFilter.TabMode = (int)TabMode.Monitoring;
                }
                return _tabListFilter;
            }
            set { _tabListFilter = value; }
        }

        /// <summary>
        /// Created on first read with the same default category rule as TabListFilter, but with no
        /// mode.
        /// </summary>
        public ISerWorkspaceListFilter WorkspaceListFilter
        {
            get
            {
                if (_workspaceListFilter == null)
                {
                    _workspaceListFilter = new SerWorkspaceListFilter();
                    _workspaceListFilter.CategoryType = _tabWorkspaceHelper.GetDefaultCategoryIndex(_loginManager.ConfigurationModel.UseMultipleSites);
                }
                return _workspaceListFilter;
            }
            set { _workspaceListFilter = value; }
        }

        public ObservableCollection<TreeNodeModel> DataSourceTreeViewCollection { get; set; }

        public IOnScreenDataSourceManager OnScreenDataSourceManager { get; }
        #endregion

        /// <summary>
        ///   Initializes a new instance of the <see cref="WorkspaceManager" /> class.
        /// </summary>
        public WorkspaceManager(
            IGlobalWindowManager globalWindowManager,
            ITabLayoutManager layoutManager,
            IShutdownManager shutdownManager,
            ISecurityManager securityManager,
            IWorkstationDataRepository workstationDataRepository,
            IDispatcher dispatcher,
            IKeyboardShortcutManager keyboardShortcutManager,
            ILoginManager loginManager,
            Lazy<IPluginFactory> pluginFactory,
            INavigationManager navigationManager,
            IClipManager clipManager,
            IMessenger messenger,
            IUnityContainer container,
            ISchedulerFactory schedulerFactory)

        {
            _globalWindowManager = globalWindowManager;
            _layoutManager = layoutManager;
            _shutdownManager = shutdownManager;
            _securityManager = securityManager;
            _workstationDataRepository = workstationDataRepository;
            _dispatcher = dispatcher;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;
            _pluginFactory = pluginFactory;
            _navigationManager = navigationManager;
            _clipManager = clipManager;
            _messenger = messenger;
            _container = container;

            // Built here from the injected security manager, messenger, dispatcher and scheduler
            // factory, so every instance has its own data source manager.
            OnScreenDataSourceManager = new OnScreenDataSourceManager(_securityManager, messenger, dispatcher, schedulerFactory);
            // Handlers are registered with this instance as recipient; messages sent before the
            // constructor reaches this point are not received.
            _messenger.Register<CloseSerWindowMessage>(this, CloseWindow);
            _messenger.Register<CloseTabMessage>(this, CloseTab);
            _messenger.Register<NewTabMessage>(this, NewTab);
            _messenger.Register<TabSavingMessage>(this, ReceiveTabSavingMessage);
            _messenger.Register<CellSelectedMessage>(this, ReceiveCellSelectedMessage);
            _messenger.Register<NewTabWindowMessage>(this, NewTabWindow);
            _messenger.Register<NewWorkspaceSavingMessage>(this, SaveAsNewWorkspace);
            _messenger.Register<UserLogoffMessage>(this, UserLogoffMessageReceived);
            _messenger.Register<ActiveWorkspaceIsDirtyMessage>(this, ReceiveActiveWorkspaceIsDirtyMessage);
            _messenger.Register<ApplicationGlobalKeyMessage>(this, ReceiveApplicationGlobalKeyMessage);

            // The interval is given in seconds; for example, a setting of 60 makes the timer save
            // the shared display workspace once a minute while it runs.
            var saveIntv = Dranetia.Phoenix.UI.Properties.Settings.Default.SaveSharedDisplayIntervalInSeconds;
            _saveSharedDisplayTimer.Interval = TimeSpan.FromSeconds(saveIntv);
            _saveSharedDisplayTimer.Tick += SaveSharedDisplayTimer_Tick;
            // Set flag for schema to match the setting value for EnableCustomTestLayout
            JsonSchemaHelper.IS_TEST_SCHEMA_ACTIVE = Dranetia.Phoenix.UI.Properties.Settings.Default.EnableCustomTestLayout;

            // The wrappers are built over the same public collections, so changes made through
            // them show up in TabDefinitions and WorkspaceDefinitions.
            _tabsThreadSafe = new ThreadSafeListWrapper<TabDefinitionModel>(TabDefinitions);
            _workspacesThreadSafe = new ThreadSafeListWrapper<WorkspaceDefinitionModel>(WorkspaceDefinitions);
        }

        /// <summary>
        /// Opens the workspace or tab that has the pressed shortcut: the user's own preset before a shared one, as
        /// IsKeyboardShortcutInUse keeps each shortcut to one preset per scope.
        /// </summary>
        private void ReceiveApplicationGlobalKeyMessage(ApplicationGlobalKeyMessage message)
        {
            var shortcut = message.Args.Name;
            // The first pass (false) looks only at personal presets owned by the current user, and
            // the second pass (true) looks at shared ones. If a user preset and a shared preset
            // both use F5, the user's preset opens.
            foreach (var isGlobal in new[] { false, true })
            {
                // A personal match also needs Owner to equal the current user's name; shared
                // presets match whatever their owner is.
                var workspace = _workspacesThreadSafe.FirstOrDefault(w => w.KeyboardShortcut == shortcut && w.SaveAsGlobalWorkspace == isGlobal
                                                                          && (isGlobal || w.Owner == CurrentUser?.Name));
                var tab = _tabsThreadSafe.FirstOrDefault(t => t.KeyboardShortcut == shortcut && t.SaveAsGlobalTab == isGlobal
                                                              && (isGlobal || t.Owner == CurrentUser?.Name));
                // Within one pass, a workspace wins over a tab that has the same shortcut.
                if (workspace != null)
                {
                    OpenWorkspace(workspace.SerWorkspace);
                }
                else if (tab != null)
                {
                    OpenTab(tab, LaunchContentSourceTriggerType.KEYBOARD_SHORTCUT);
                }
                else
                {
                    // No match in this pass. If neither pass matches, Handled is left unset, so
                    // the key stays available to other handlers.
                    continue;
                }

                // Marking the key handled and returning stops the second pass from also opening a
                // shared preset.
                message.Args.Handled = true;
                return;
            }
        }

        /// <summary>
        /// Reloads all data objects at once, unlike the two methods below, which each reload one
        /// kind.
        /// </summary>
        public Task ReloadWorkspacesAndTabsAsync()
        {
            return ReloadAllDataObjects();
        }

        public async Task ReloadWorkspacesAsync()
        {
            // The reloaded message is sent with true only after the workspace load finishes.
            await LoadWorkspaceAndWorkspaceDefinitionModels();
            SendWorkspaceManagerReLoadedMessage(true);
        }

        public async Task ReloadTabsAsync()
        {
            // LoadTabsAndTabDefinitions sends its own reloaded message by default, so none is sent
            // here.
            await LoadTabsAndTabDefinitions();
        }

        /// <summary>
        /// Get the process window by tab
        /// </summary>
        /// <param name="tab">tab object</param>
        /// <returns >the instance of TabWindow</returns>
        public ISerWindow GetWindow(ISerTab tab)
        {
            // Returns the first window in the active workspace whose tabs contain this tab;
            // returns null when there is no active workspace or no window holds the tab.
            if (ActiveWorkspace == null)
                return null;
            return ActiveWorkspace.Windows.Where(p => p.Tabs.Contains(tab)).FirstOrDefault();
        }

        public TabWindow GetWindow(ISerWindow window)
        {
            if (window == null)
                return null;
            // Only Main windows map to a TabWindow here; any other window type gives null.
            if (window.WindowType != WindowType.Main)
                return null;

            // Scans the windows in the order GetSortedWindows gives, keeps only TabWindows, and
            // returns the first one whose active window equals the given one.
            var windows = _globalWindowManager.GetSortedWindows().OfType<TabWindow>().ToList();
            TabWindow result = null;
            foreach (var w in windows)
            {
                var serWin = GetWindow(w);
                if (serWin != null && serWin.Equals(window))
                {
                    result = w;
                    break;
                }
            }
            return result;
        }

        private ISerWindow GetWindow(TabWindow window)
        {
            // Runs on the window's dispatcher, as needed for reading UI content. It walks content,
            // view, data context and view model down to ActiveWindow, and returns null at the
            // first missing step.
            return window.DispatchIfNeeded(() =>
            {
                var content = window.DockableWindowContent;
                if (content == null || content.Content == null)
                {
                    return null;
                }
                var view = (TabContainerViewBase)content.Content;
                if (view == null || view.DataContext == null)
                {
                    return null;
                }
                var viewModel = (TabContainerViewModelBase)view.DataContext;
                if (viewModel == null || viewModel.ActiveWindow == null)
                {
                    return null;
                }
                return viewModel.ActiveWindow;
            });
        }

        public async Task LoadAsync(ISerUser serUser)
        {
            // Stored first, because PopulateUserData and FindDefaultWorkspaceForCurrentUser both
            // read _serUser.
            _serUser = serUser;

            try
            {
                await PopulateUserData();
            }
            catch (SerenityException serEx)
            {
                // A SerenityException ends loading: it is logged, the server error dialog is
                // shown, and the method returns before the loaded notification, the workspace load
                // and the timer. Other exceptions propagate to the caller.
                Log.DebugException(serEx);
                _globalWindowManager.ShowServerErrorDialog();
                return;
            }            

            // All view models are now constructed. We need to perform any additional operations
            // on objects that need other objects in their constructor to exist, otherwise the object
            // may not exist when one of these objects would be constructed.
            _messenger.Send(new NotificationMessage(Constants.WorkspaceManagerLoadedMessage));

            //Get the workspace to be loaded depending upon WindowDisplayMode
            WorkspaceDefinitionModel defaultWorkspaceToLoad = FindDefaultWorkspaceForCurrentUser();

            //By now, if UserPreference::WindowDisplayMode is SharedDisplay, the shared workspace will have been loaded in LoadWorkspaceDefinitimModels
            //hence the need to check GlobalWindowManager::IsSharedDisplayMode again to obtain the latest value.
            ISerWorkspace defaultSerWorkspaceToLoad = null;
            // In shared display mode, a default workspace with no windows is dropped, so
            // LoadWorkspace receives null; otherwise any default found is used.
            if (defaultWorkspaceToLoad != null)
            {
                if (!_globalWindowManager.IsSharedDisplayMode ||
                    (_globalWindowManager.IsSharedDisplayMode && defaultWorkspaceToLoad.SerWorkspace.Windows.Count > 0))
                {
                    defaultSerWorkspaceToLoad = defaultWorkspaceToLoad.SerWorkspace;
                }
            }
            await LoadWorkspace(defaultSerWorkspaceToLoad, true, true);
            if (_globalWindowManager.IsSharedDisplayMode)
            {
                //No auto save of the shared display workspace happens, hence enable a timer to auto save the workspace
                //at regular intervals.
                EnableSharedDisplayTimer();
            }
        }

        /// <summary>
        /// Returns null for a local admin on a single-site setup. If the login manager or its
        /// configuration is missing, the setup counts as multiple sites, so the admin is not
        /// excluded.
        /// </summary>
        WorkspaceDefinitionModel FindDefaultWorkspaceForCurrentUser()
        {
            WorkspaceDefinitionModel workspaceToLoad = null;
            if ((_serUser?.IsLocalAdmin ?? false) &&
                !(_loginManager?.ConfigurationModel?.UseMultipleSites ?? true))
            {
                return workspaceToLoad;
            }

            // In normal mode, the result is the most recently modified auto-kept current workspace
            // owned by the user; domain-local users are matched by name first, then by UPN.
            if (OriginalWorkspaces != null && !_globalWindowManager.IsSharedDisplayMode)
            {
                if (_serUser.IsDomainLocal)
                {
                    string ownerPrefix = _serUser.Name;
                    // Owner and Name use the default string Equals, which is case-sensitive. If
                    // two matches were modified at 09:00 and 10:00, the 10:00 one is chosen.
                    workspaceToLoad = _workspacesThreadSafe.Where(ws => !ws.IsExplicitlySaved && !string.IsNullOrEmpty(ws.Owner) && ws.Owner.Equals(ownerPrefix) && ws.Name.Equals(DranetiaCurrentWorkspaceName))
                        .OrderByDescending(ws => ws.SerWorkspace.ModifiedDate).FirstOrDefault();
                }

                if (workspaceToLoad == null)
                {
                    var owner = _serUser.UPN;
                    workspaceToLoad = _workspacesThreadSafe.Where(ws => !ws.IsExplicitlySaved && !string.IsNullOrEmpty(ws.Owner) && ws.Owner.Equals(owner) && ws.Name.Equals(DranetiaCurrentWorkspaceName))
                        .OrderByDescending(ws => ws.SerWorkspace.ModifiedDate).FirstOrDefault();
                }                
            }
            else if (_globalWindowManager.IsSharedDisplayMode)
            {
                // IncludeTrailingBackslash ensures a separator between the folder and the file
                // name; an empty or missing file leaves the result null.
                var sharedDataStr = DataFileHelper.ReadDataFromFile(Dranetia.Phoenix.Common.Constants.CommonDirectories.CommonAppDataFolder.IncludeTrailingBackslash() + SHARED_DISPLAY_DATA_FILE);
                if (!string.IsNullOrEmpty(sharedDataStr))
                {
                    var workspace = SerDataObjectHelper.DeserializeSerDataObject<ISerWorkspace>(sharedDataStr);
                    if (workspace != null)
                    {
                        // Only the first stored window is kept, and it is docked as Main with
                        // ZIndex 1. For example, a file with three windows is cleared and refilled
                        // with just the first one; a workspace with no windows is kept as is, and
                        // LoadAsync then drops it.
                        if (workspace.Windows.Count > 0)
                        {
                            var win = workspace.Windows[0];
                            win.DockPosition = PrimeDockPosition.Main;
                            win.ZIndex = 1;
                            if (workspace.Windows.Count > 1)
                            {
                                workspace.Windows.Clear();
                                workspace.Windows.Add(win);
                            }
                        }
                        var sys = _securityManager.SerSystem;
                        // Wrapped in a new definition model for the current user and system; it is
                        // not added to WorkspaceDefinitions.
                        workspaceToLoad = new WorkspaceDefinitionModel(workspace, CurrentUser, sys);
                    }
                }
            }
            return workspaceToLoad;
        }

        private void PopulateFilterValuesFromClientDataObject(ISerClientDataObject serClientDataObject)
        {
            // Each saved filter is cloned, so the properties and the client data object hold
            // separate filter objects; a filter that was never saved keeps its lazy default.
            if (_serClientDataObjectOriginal.TabListFilter != null)
            {
                TabListFilter = (ISerTabListFilter)_serClientDataObjectOriginal.TabListFilter.Clone();
                // With multiple sites in use, the category is forced to System whatever was saved;
                // on a single site, the saved category is kept.
                TabListFilter.CategoryType = _loginManager.ConfigurationModel.UseMultipleSites ? (int)CategoryType.System : TabListFilter.CategoryType;
            }

            if (_serClientDataObjectOriginal.WorkspaceListFilter != null)
            {
                WorkspaceListFilter = (ISerWorkspaceListFilter)_serClientDataObjectOriginal.WorkspaceListFilter.Clone();
                WorkspaceListFilter.CategoryType = _loginManager.ConfigurationModel.UseMultipleSites ? (int)CategoryType.System : WorkspaceListFilter.CategoryType;
            }

            if (_serClientDataObjectOriginal.AddNewTabListFilter != null)
            {
                AddNewTabListFilter = (ISerAddNewTabListFilter)_serClientDataObjectOriginal.AddNewTabListFilter.Clone();
            }
        }
        #region private methods

        private async Task PopulateUserData()
        {
            // Each step is timed separately, and the stopwatch is restarted between steps so each
            // log shows only that step's time.
            var sw = Stopwatch.StartNew();
            // Must come before the filter copy, which reads _serClientDataObjectOriginal.
            _serClientDataObjectOriginal = await GetClientDataObject();
            PopulateFilterValuesFromClientDataObject(_serClientDataObjectOriginal);
            Log.Debug($"Getting data object took {sw.ElapsedMilliseconds}ms");

            sw.Restart();
            PopulateObservableModels();
            Log.Debug($"Populating models took {sw.ElapsedMilliseconds}ms");

            // A local admin on a single site stops here with models populated but no workspaces or
            // tabs loaded; FindDefaultWorkspaceForCurrentUser returns null for the same case.
            if (_serUser.IsLocalAdmin && !_loginManager.ConfigurationModel.UseMultipleSites)
            {
                // Do not show anything on Prime Window
                return;
            }
            sw.Restart();
            // Workspaces are loaded before tabs, and each load is awaited before the next starts.
            await LoadWorkspaceAndWorkspaceDefinitionModels();
            Log.Debug($"Loading workspaces and definitions took {sw.ElapsedMilliseconds}ms");

            sw.Restart();
            await LoadTabsAndTabDefinitions();
            Log.Debug($"Loading tabs took {sw.ElapsedMilliseconds}ms");

            sw.Stop();
        }

        private async Task LoadTabsAndTabDefinitions(bool sendReloadedMessage = true)
        {
            // Cancelling before waiting tells any load currently holding the semaphore to discard
            // its result once its fetch returns.
            _tabsLoadingTokenSource.Cancel();
            await _loadTabsSemaphore.WaitAsync();
            try
            {
                // A fresh source is created only after the semaphore is acquired, so this load's
                // token is cancelled only by a later call.
                _tabsLoadingTokenSource = new CancellationTokenSource();
                var cancellationToken = _tabsLoadingTokenSource.Token;
                IList<ISerTab> tabloads = await GetTabDataObjects();
                // A failed fetch keeps the existing definitions and sends no reloaded message.
                if (tabloads == null)
                {
                    Log.Error("Loading tabs from dataobject failed.");
                    return;
                }

                if (cancellationToken.IsCancellationRequested)
                {
                    Log.Info("Loading tabs cancelled.");
                    return;
                }

                // OriginalTabs is replaced before the lock; the definitions are rebuilt inside it,
                // so readers using the wrapper never see a half-filled list.
                OriginalTabs = tabloads;
                lock (_tabsThreadSafe.Lock)
                {
                    _tabsThreadSafe.Clear();
                    foreach (ISerTab tab in OriginalTabs)
                    {
                        // Video quality settings are applied to each tab before its definition
                        // model is built from it.
                        tab.ApplyVideoQualitySettingsToTab();
                        var layout = _layoutManager.GetLayout(tab.CurrentLayoutId.ToLayoutTypeString());

                        // A tab whose layout id is unknown falls back to the four-up layout
                        // instead of being skipped.
                        if (layout == null)
                        {
                            Log.DebugFormat1("unknown layout {0}", tab.CurrentLayoutId.ToLayoutTypeString());
                            layout = _layoutManager.FourUpLayout;
                        }

                        var tabDefinition = new TabDefinitionModel(tab, layout, _securityManager.SerUser, _securityManager, this, _keyboardShortcutManager, _loginManager);

                        // Tabs with an empty name are left out of the list with a warning, but
                        // they stay in OriginalTabs.
                        if (tabDefinition.Name.HasValue())
                        {
                            _tabsThreadSafe.Add(tabDefinition);
                        }
                        else
                        {
                            Log.Warn($"Saved tab not added because the name is empty: {tabDefinition.TabID}");
                        }
                    }
                }

                // Sent after the lock is released; passing false gives
                // SendWorkspaceManagerReLoadedMessage a false flag for callers that do not want a
                // reload notice.
                SendWorkspaceManagerReLoadedMessage(sendReloadedMessage);
            }
            finally
            {
                // Released on every path, including the early returns for a failed fetch and a
                // cancelled load.
                _loadTabsSemaphore.Release();
            }
        }
        #endregion
    }
}
