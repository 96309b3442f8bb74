/*
 * Keeps the ordered list of tab view models for one window and manages which one is selected,
 * loaded and shown. The constructor builds view models from the window's saved tabs, restores the
 * saved selected index and registers Messenger handlers for closing tabs, layout changes,
 * workspace reloads, cell selection and shared display updates. Changing SelectedTabViewModel
 * first unloads the old tab and detaches its name observer. It then calls LoadSelectedTab, which
 * acts only once IsTabWindowReady is true and the tab is not already loaded. New tabs from menu
 * items, data sources, plugins, drag-and-drop or investigation drill-downs all go through
 * CreateNewTab, which inserts into TabViewModels and ActiveWindow.Tabs at the same index. The
 * new-tab menu list is built lazily, and its default view is grouped, sorted and filtered by
 * FilterText.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Unity;
using Unity.Resolution;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Interfaces.Plugins;
using Dranetia.Phoenix.Interfaces.Streaming;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Cell;
using Dranetia.Phoenix.UI.Messages;
using Dranetia.Phoenix.UI.Tab.Investigation;
using Dranetia.Phoenix.UI.Tab.Messages;
using Dranetia.Phoenix.UI.Tab.TabMode;
using Dranetia.Phoenix.UI.Tab.ViewModel;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Util.Keyboard;
using Dranetia.Phoenix.UI.Util.Messages;
using Dranetia.Phoenix.UI.Util.Shutdown;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Serenity.Resources.Custom;

namespace Dranetia.Phoenix.UI.Tab
{
    public abstract class TabContainerViewModelBase : SeViewModelBase
    {
        #region Constants

        protected const string CellGridsMenuKey = "CellGridsMenu";

        protected const string NextTabParameter = "Next";
        protected const string PreviousTabParameter = "Previous";

        #endregion

        #region Fields

        protected readonly IWorkspaceManager _workspaceManager;
        protected readonly ITabLayoutManager _layoutManager;
        protected readonly IShutdownManager _shutdownManager;
        protected readonly IGlobalWindowManager _globalWindowManager;
        protected readonly ISecurityManager _securityManager;
        protected readonly IKeyboardShortcutManager _keyboardShortcutManager;
        protected readonly Login.ILoginManager _loginManager;

        /// <summary>
        /// Used for monitor wall, TrafficXpert and standard tabs; investigation tabs are resolved
        /// from the Unity container instead, with a ParameterOverride carrying their context.
        /// </summary>
        private readonly IViewModelFactory _viewModelFactory;

        /// <summary>
        /// Watches DisplayName on the loaded tab so DisplayNameChanged can raise
        /// SelectedTabDisplayNameChangedEvent; a new observer is made on each load and its handler
        /// is unregistered when the selection moves away.
        /// </summary>
        protected PropertyObserver<TabViewModelBase> _selectedTabViewModelObserver;

        /// <summary>
        /// Layout used by the AddTab overloads when the caller passes none; the constructor sets it
        /// to the four-up layout.
        /// </summary>
        protected ISerCellGridDefinition _defaultNewTabLayout;

        protected IUnityContainer _container;
        /// <summary>
        /// Tab on which LoadSelectedTab last ran; compared with SelectedTabViewModel so the same
        /// tab is not loaded twice, for example when IsTabWindowReady is set again.
        /// </summary>
        private TabViewModelBase _loadedTabViewModel;

        /// <summary>
        /// Gate for loading: a selection made before the window is ready is stored but not loaded
        /// until this becomes true.
        /// </summary>
        private bool _isTabWindowReady;
        private bool _isNewTabGalleryOpen;

        /// <summary>
        /// While true, FilterCollection skips the view refresh, so ClearAllFilters can reset
        /// FilterText and then refresh only once.
        /// </summary>
        private bool _deferRefresh;

        /// <summary>
        /// Last non-empty shared display name and number; SetSharedDisplayTitle keeps these when a
        /// message brings empty values.
        /// </summary>
        private string _sharedDisplayName;
        private string _sharedDisplayNumber;
        #endregion

        #region Event Handlers

        public event SelectedTabDisplayNameChangedHandler SelectedTabDisplayNameChangedEvent;

        #endregion

        #region Constructor

        /// <summary>
        /// Order matters here: ActiveWindow must be read from the context before
        /// CreateTabViewModels runs, because that method returns without adding tabs when the
        /// window is null, and the selection logic below reads the tab list it fills.
        /// </summary>
        public TabContainerViewModelBase(ViewModelContext viewModelContext,
            IWorkspaceManager workspaceManager,
            ITabLayoutManager layoutManager,
            IShutdownManager shutdownManager,
            IGlobalWindowManager globalWindowManager,
            IUnityContainer container,
            ISecurityManager securityManager,
            IKeyboardShortcutManager keyboardShortcutManager,
            Login.ILoginManager loginManager,
            IViewModelFactory viewModelFactory) : base(viewModelContext)
        {
            _container = container;

            // May be null when the context has no "serWindow" entry; then no tabs are created and
            // the selection stays null.
            ActiveWindow = Context.GetParam<ISerWindow>("serWindow");

            _workspaceManager = workspaceManager;
            _layoutManager = layoutManager;
            _shutdownManager = shutdownManager;
            _globalWindowManager = globalWindowManager;
            _securityManager = securityManager;
            _keyboardShortcutManager = keyboardShortcutManager;
            _loginManager = loginManager;

            _viewModelFactory = viewModelFactory;

            _defaultNewTabLayout = _layoutManager.FourUpLayout;

            NewTabCommand = new RelayCommand<TabDefinitionModel>(ExecuteNewTabCommand, CanExecuteNewTabCommand);
            CloseTabCommand = new RelayCommand<object>(ExecuteCloseTabCommand);
            MaximizeCellCommand = new RelayCommand(ExecuteMaximizeCellCommand);
            SelectedTabViewModelChangingCommand = new RelayCommand(ExecuteSelectedTabChanging);
            ClearFilterTextCommand = new RelayCommand(ExecuteClearFilterTextCommand);

            // This handler is registered with the window as recipient rather than this view model;
            // ChangeLayout still compares window ids before acting.
            Messenger.Default.Register<ChangeLayoutMessage>(ActiveWindow, ChangeLayout);
            Messenger.Default.Register<CloseTabMessage>(this, CloseTab);
            Messenger.Default.Register<TabSavedMessage>(this, SavedTab);
            Messenger.Default.Register<WorkspaceManagerReLoadedMessage>(this, ReceiveWorkspaceManagerReloadedMessage);
            Messenger.Default.Register<CellSelectedMessage>(this, ReceiveCellSelectedMessage);
            Messenger.Default.Register<SharedDisplayMonitorPropertiesUpdatedMessage>(this,
                ReceiveMonitorPropertiesUpdatedMessage);

            CreateTabViewModels();

            // Restores the window's saved selection when its index is valid for TabViewModels,
            // otherwise picks the first tab. With no tabs, FirstOrDefault gives null, which equals
            // the current null field, so the setter does nothing and does not touch ActiveWindow.
            if (ActiveWindow != null && TabViewModels.IsValidIndex(ActiveWindow.SelectedTabIndex))
            {
                SelectedTabViewModel = TabViewModels[ActiveWindow.SelectedTabIndex];
            }
            else
            {
                SelectedTabViewModel = TabViewModels.FirstOrDefault();
            }

            // The placeholder hint counts as empty, so the clear button stays hidden while the box
            // shows only the hint.
            ShowClearFilterButton = !string.IsNullOrEmpty(FilterText) &&
                                    !string.Equals(FilterText, PhoenixStrings.TabNameFilterHint);
        }

        #endregion Constructor

        #region Properties

        // view
        public ISerWindow ActiveWindow { get; set; }

        /// <summary>
        /// For tabs added through CreateNewTab, each entry sits at the same index as its tab in
        /// ActiveWindow.Tabs.
        /// </summary>
        private ObservableCollection<TabViewModelBase> _tabViewModels = new ObservableCollection<TabViewModelBase>();

        public ObservableCollection<TabViewModelBase> TabViewModels
        {
            get { return _tabViewModels; }
            set { Set(ref _tabViewModels, value); }
        }

        private TabViewModelBase _selectedTabViewModel;

        public TabViewModelBase SelectedTabViewModel
        {
            get { return _selectedTabViewModel; }
            set
            {
                // Setting the same instance again is ignored, so it neither unloads nor reloads
                // the tab.
                if (_selectedTabViewModel != value)
                {
                    // PropertyChanging is raised before the old tab is unloaded, so listeners
                    // still see the outgoing tab.
                    NotifyPropertyChanging("SelectedTabViewModel");

                    // before we select a new view model, check the old one to remove the cell maximization command
                    ExecuteSelectedTabChanging();

                    _selectedTabViewModel = value;

                    NotifyPropertyChanged("SelectedTabViewModel");

                    SelectedTabViewModelChanged();
                }
            }
        }

        /// <summary>
        /// Also bound to SelectedTabViewModelChangingCommand, so the view can start the unload
        /// before the selection changes; it does nothing when no tab is selected.
        /// </summary>
        private void ExecuteSelectedTabChanging()
        {
            if (_selectedTabViewModel == null)
            {
                return;
            }

            var tabVm = _selectedTabViewModel as TabViewModel;
            // A maximized cell is restored by running its own toggle command, so the old tab is
            // left in its normal grid state before it is unloaded.
            if (tabVm != null && tabVm.CheckIsMaximizedCellActivated())
            {
                tabVm.GetMaximizedCellViewModel().MaximizeCellCommand.Execute(null);
            }

            // The unload is started with RunAsync and not awaited, so the setter goes on to select
            // and load the next tab while this one may still be unloading.
            _selectedTabViewModel.UnloadTabAsync().RunAsync();

            if (_selectedTabViewModelObserver != null)
            {
                // Detaches the DisplayName handler so renames of the outgoing tab no longer raise
                // SelectedTabDisplayNameChangedEvent.
                _selectedTabViewModelObserver.UnregisterHandler(x => x.DisplayName);
            }
        }

        // after the SelectedTabViewModel is set
        private void SelectedTabViewModelChanged()
        {
            // A null selection writes -1 to the window's SelectedTabIndex, meaning no tab is
            // selected.
            if (_selectedTabViewModel == null)
            {
                ActiveWindow.SelectedTabIndex = -1;
                return;
            }

            LoadSelectedTab();
        }

        /// <summary>
        /// Only the change to a new value calls LoadSelectedTab; setting it to false unloads
        /// nothing, and LoadSelectedTab then returns early.
        /// </summary>
        public bool IsTabWindowReady
        {
            get { return _isTabWindowReady; }
            set
            {
                if (_isTabWindowReady != value)
                {
                    _isTabWindowReady = value;
                    LoadSelectedTab();
                }
            }
        }

        /// <summary>
        /// Both conditions must hold. If tab A is selected before the window is ready, nothing
        /// loads. Setting IsTabWindowReady to true loads A and records it in _loadedTabViewModel.
        /// Setting it to false and back to true then loads nothing more, because A is already the
        /// loaded tab.
        /// </summary>
        public void LoadSelectedTab()
        {
            if (IsTabWindowReady &&
                SelectedTabViewModel != _loadedTabViewModel)
            {
                _selectedTabViewModel.LoadTabAsync().RunAsync();

                // The index is written back to the window, which the constructor reads to restore
                // the selection.
                ActiveWindow.SelectedTabIndex = TabViewModels.IndexOf(_selectedTabViewModel);

                Messenger.Default.Send(new SelectedTabChangedMessage(_selectedTabViewModel));

                // A fresh observer is built for the newly loaded tab; the previous one had its
                // handler removed in ExecuteSelectedTabChanging.
                _selectedTabViewModelObserver = new PropertyObserver<TabViewModelBase>(_selectedTabViewModel);
                _selectedTabViewModelObserver.RegisterHandler(x => x.DisplayName, x => this.DisplayNameChanged());

                _loadedTabViewModel = SelectedTabViewModel;
                // CollapseSpaceBetweenCells reads the selected tab, so the binding is told to
                // re-read it once the new tab is loaded.
                NotifyPropertyChanged("CollapseSpaceBetweenCells");
            }
        }

        private ObservableCollection<TabDefinitionModel> _newTabMenuLayouts;

        public ObservableCollection<TabDefinitionModel> NewTabMenuLayouts
        {
            get
            {
                // Built on first read and assigned through the private setter, which raises the
                // change notification.
                if (_newTabMenuLayouts == null)
                {
                    // The monitor tabs of the list are the layouts the monitor wall sends to a monitor, not new tabs.
                    NewTabMenuLayouts = new ObservableCollection<TabDefinitionModel>(_layoutManager.GetNewTabDefinitionsList()
                        .Where(tab => tab.TabType != TabType.MonitorTab));
                }

                return _newTabMenuLayouts;
            }

            private set { Set(ref _newTabMenuLayouts, value); }
        }

        private ObservableCollection<TabDefinitionModel> _newTabMenuTabs;

        public ObservableCollection<TabDefinitionModel> NewTabMenuTabs
        {
            get
            {
                if (_newTabMenuTabs == null)
                {
                    // Built on first read; ReceiveWorkspaceManagerReloadedMessage sets the field
                    // back to null so the next read rebuilds the list from the reloaded
                    // definitions.
                    _newTabMenuTabs = CreateNewTabMenuTabs();
                }

                return _newTabMenuTabs;
            }
        }

        public bool IsNewTabGalleryOpen
        {
            get { return _isNewTabGalleryOpen; }
            set
            {
                _isNewTabGalleryOpen = value;
                NotifyPropertyChanged("IsNewTabGalleryOpen");

                // Opening the gallery starts a workspace reload; the returned Task is not awaited,
                // so the setter returns before the reload and the menu refresh finish.
                if (_isNewTabGalleryOpen)
                {
                    OnNewTabGalleryOpened();
                }
            }
        }

        private object _selectedNewTabItem;
        
        public object SelectedNewTabItem
        {
            get { return _selectedNewTabItem; }
            set { Set(ref _selectedNewTabItem, value); }
        }

        private bool _isDropTarget;

        public bool IsDropTarget
        {
            get { return _isDropTarget; }
            set { Set(ref _isDropTarget, value); }
        }

        /// <summary>
        /// -1 means no drop position; CreateNewTab treats a negative index as "insert after the
        /// selected tab".
        /// </summary>
        private int _dropIndex = -1;

        public int DropIndex
        {
            get { return _dropIndex; }
            set { Set(ref _dropIndex, value); }
        }

        public bool IsSharedDisplayMode
        {
            // Read from the global window manager each time and not cached here.
            get { return _globalWindowManager.IsSharedDisplayMode; }
        }

        private string _sharedDisplayTitle;

        public string SharedDisplayTitle
        {
            get { return _sharedDisplayTitle; }
            set
            {
                _sharedDisplayTitle = value;
                NotifyPropertyChanged("SharedDisplayTitle");
            }
        }

        private double _top;

        public double Top
        {
            get { return _top; } set { Set(ref _top, value); }
        }

        private double _left;

        public double Left
        {
            get { return _left; } set { Set(ref _left, value); }
        }

        private bool _containsSelectedCell;

        public bool ContainsSelectedCell
        {
            get { return _containsSelectedCell; }
            set
            {
                _containsSelectedCell = value;
                NotifyPropertyChanged("ContainsSelectedCell");
            }
        }

        /// <summary>
        /// The text is held in the workspace manager's AddNewTabListFilter, not in this view model;
        /// the constructor reads it from there to set ShowClearFilterButton.
        /// </summary>
        public string FilterText
        {
            get { return _workspaceManager.AddNewTabListFilter.FilterText; }
            set
            {
                // An unchanged value returns early, which avoids a redundant notification and view
                // refresh.
                if (_workspaceManager.AddNewTabListFilter.FilterText == value)
                {
                    return;
                }

                _workspaceManager.AddNewTabListFilter.FilterText = value;
                ShowClearFilterButton = !string.IsNullOrEmpty(_workspaceManager.AddNewTabListFilter.FilterText) && !string.Equals(_workspaceManager.AddNewTabListFilter.FilterText, PhoenixStrings.TabNameFilterHint);
                NotifyPropertyChanged(nameof(FilterText));

                // Re-runs OnFilter over the menu view unless ClearAllFilters has deferred the
                // refresh.
                FilterCollection();
            }
        }

        private bool _showClearFilterButton;

        public bool ShowClearFilterButton
        {
            get { return _showClearFilterButton; }
            set
            {
                if (_showClearFilterButton == value)
                {
                    return;
                }

                _showClearFilterButton = value;
                NotifyPropertyChanged(nameof(ShowClearFilterButton));
            }
        }

        public bool CollapseSpaceBetweenCells
        {
            get
            {
                // Only TabViewModel has this setting; other tab types and no selection give false.
                var vm = SelectedTabViewModel as TabViewModel;
                return vm?.CollapseSpaceBetweenCells ?? false;
            }
        }

        protected void DisplayNameChanged()
        {
            SelectedTabDisplayNameChangedEvent?.Invoke();
        }
        #endregion

        #region command properties

        public RelayCommand<TabDefinitionModel> NewTabCommand { get; private set; }

        public RelayCommand<object> CloseTabCommand { get; private set; }

        public RelayCommand MaximizeCellCommand { get; private set; }

        public RelayCommand SelectedTabViewModelChangingCommand { get; }

        public RelayCommand ClearFilterTextCommand { get; private set; }

        #endregion

        #region Command Methods

        /// <summary>
        /// Picks a view model type for each saved tab of the window. An Investigation tab without
        /// playback permission matches neither of the next two branches and ends in the last else
        /// as a standard tab. Factory results that are null are not added.
        /// </summary>
        private void CreateTabViewModels()
        {
            if (ActiveWindow == null)
            {
                return;
            }

            foreach (ISerTab tab in ActiveWindow.Tabs)
            {
                var context = new ViewModelContext();
                context.AddOrSetParam("serTab", tab);

                TabViewModelBase tabViewModel;
                if (tab.TabType == TabType.Investigation && _securityManager.Repository.HasPlaybackPermission())
                {
                    // The override supplies the context to the constructor parameter named
                    // viewModelContext, so the new view model receives its saved tab through
                    // "serTab".
                    tabViewModel = _container.Resolve<InvestigationTabViewModel>(new ParameterOverride("viewModelContext", context));
                }
                else if (tab.TabType == TabType.MonitorWall || tab.TabType == TabType.BlankMonitorWall)
                {
                    tabViewModel = _viewModelFactory.CreateMonitorWallTabViewModel(tab);
                }
                else if (tab.TabType == TabType.TrafficXpert)
                {
                    tabViewModel = _viewModelFactory.CreateTrafficXpertTabViewModel(tab); 
                }
                else
                {
                    tabViewModel = _viewModelFactory.CreateTabViewModel(tab);
                }

                if (tabViewModel != null)
                {
                    TabViewModels.Add(tabViewModel);
                }
            }
        }

        /// <summary>
        /// The selected tab is unloaded rather than cleaned up here, as the comment below explains;
        /// the unload runs through RunAsync and is not awaited before base.Cleanup.
        /// </summary>
        public override void Cleanup()
        {
            foreach (TabViewModelBase tabVm in TabViewModels)
            {
                if (tabVm == SelectedTabViewModel)
                {
                    // need to be unloaded it first - flag saying already cleaned up is checked and triggers an error later if not cleaned up already
                    // unload the tab before it is cleaned up (Ex: World Window plugin needed to run AppCleanup before Application is shutdown from a tab being cleaned up)
                    tabVm.UnloadTabAsync().RunAsync();
                }
                else
                {
                    tabVm.Cleanup();
                }
            }

            base.Cleanup();
        }

        #endregion

        private async Task OnNewTabGalleryOpened()
        {
            await _workspaceManager.ReloadWorkspacesAndTabsAsync();
            // Raised after the reload so the binding re-reads NewTabMenuTabs, which may have been
            // reset to null by a reload message.
            NotifyPropertyChanged(nameof(NewTabMenuTabs));
        }

        /// <summary>
        /// Moves the selection to a neighbour before removing, so the outgoing tab is unloaded by
        /// the setter first. With three tabs, removing index 2 selects index 1, and removing index
        /// 0 or 1 selects the next index. A tab that is not in the list is ignored.
        /// </summary>
        internal void RemoveTab(TabViewModelBase tabViewModel, bool closeOnRemoveLast, bool resetSelectedTabViewModel = false)
        {
            int index = TabViewModels.IndexOf(tabViewModel);

            if (index == -1)
            {
                return;
            }

            if (TabViewModels.Count > 1)
            {
                int newIndex = (index == TabViewModels.Count - 1) ? index - 1 : index + 1;

                SelectedTabViewModel = TabViewModels[newIndex];

                TabViewModels.Remove(tabViewModel);
            }
            else
            {
                // Last tab: it is removed. The selection is cleared only when both flags are true.
                // With closeOnRemoveLast, the window's data contexts for the tab and its mode view
                // model are cleared and the window is asked to close. With closeOnRemoveLast
                // false, the selection still refers to the removed tab until the caller selects
                // another.
                TabViewModels.Remove(tabViewModel);

                if (closeOnRemoveLast && resetSelectedTabViewModel)
                {
                    SelectedTabViewModel = null;
                }

                if (closeOnRemoveLast)
                {
                    _globalWindowManager.ClearDataContext(ActiveWindow, tabViewModel);
                    _globalWindowManager.ClearDataContext(ActiveWindow, tabViewModel.TabModeViewModel);
                    CloseTabWindow();
                }
            }
        }

        /// <summary>
        /// Sets the bindable flag before sending the close message, so the flag is already true
        /// when the message is handled.
        /// </summary>
        public void CloseTabWindow()
        {
            CloseTabWindowRequested = true;
            Messenger.Default.Send(new CloseSerWindowMessage(ActiveWindow));
        }

        private bool _closeTabWindowRequested;
        public bool CloseTabWindowRequested
        {
            get { return _closeTabWindowRequested; }
            set
            {
                _closeTabWindowRequested = value;
                NotifyPropertyChanged("CloseTabWindowRequested");
            }
        }

        /// <summary>
        /// The message goes to every container, so the index check makes only the window that holds
        /// the tab act. Cleanup runs only when the tab has not already cleaned itself up.
        /// </summary>
        private void CloseTab(CloseTabMessage closeTabMessage)
        {
            TabViewModelBase tabViewModel = closeTabMessage.Tab;

            if (TabViewModels.IndexOf(tabViewModel) >= 0)
            {
                RemoveTab(tabViewModel, true, true);

                if (!tabViewModel.IsCleanedUp)
                {
                    tabViewModel.Cleanup();
                }

                if (SelectedTabViewModel == tabViewModel)
                {
                    Messenger.Default.Send(new UpdateMonitorsLayoutMessage());
                }
            }
        }

        private void SavedTab(TabSavedMessage msg)
        {
        }

        /// <summary>
        /// Dropping the cached list makes the next read of NewTabMenuTabs rebuild it and its
        /// filtered view from the reloaded workspace.
        /// </summary>
        private void ReceiveWorkspaceManagerReloadedMessage(WorkspaceManagerReLoadedMessage obj)
        {
            _newTabMenuTabs = null;
            NotifyPropertyChanged(nameof(NewTabMenuTabs));
        }

        private void ReceiveCellSelectedMessage(CellSelectedMessage message)
        {
            var activeTab = message.ActiveTabViewModel;

            // True only when the tab that owns the selected cell belongs to this container.
            ContainsSelectedCell = TabViewModels.Contains(activeTab);

            if (IsSharedDisplayMode)
            {
                // In shared display mode, the title combines the global manager's current display
                // name and number with the active tab's name.
                SetSharedDisplayTitle(_globalWindowManager.SharedDisplayTitle, _globalWindowManager.SharedDisplayNumber, activeTab.DisplayName);
            }
        }

        private void ReceiveMonitorPropertiesUpdatedMessage(SharedDisplayMonitorPropertiesUpdatedMessage msg)
        {
            SetSharedDisplayTitle(msg.SharedDisplayName, msg.SharedDisplayNumber, msg.TabName);
        }

        /// <summary>
        /// Empty incoming name or number values keep the previously stored ones. For example, with
        /// name "Wall", number "3" and tab "Cameras", the title is "Wall / 3 - Cameras"; with no
        /// stored number, it is "Wall - Cameras".
        /// </summary>
        private void SetSharedDisplayTitle(string sharedDisplayName, string sharedDisplayNumber, string displayName)
        {
            _sharedDisplayName = sharedDisplayName.HasValue() ? sharedDisplayName : _sharedDisplayName;
            _sharedDisplayNumber = sharedDisplayNumber.HasValue() ? sharedDisplayNumber : _sharedDisplayNumber;

            SharedDisplayTitle = _sharedDisplayNumber.HasValue() ? $"{_sharedDisplayName} / {_sharedDisplayNumber} - {displayName}" : $"{_sharedDisplayName} - {displayName}";
        }

        private void ExecuteCloseTabCommand(object tab)
        {
            // Sends the close message for this whole window, then logs the command parameter.
            Messenger.Default.Send(new CloseSerWindowMessage(ActiveWindow));
            Log.Debug(tab.ToString());
        }

        private bool CanExecuteNewTabCommand(TabDefinitionModel menuItem)
        {
            return true;
        }

        /// <summary>
        /// Returns the open collaborative TabViewModel with the same TabID, or null.
        /// Non-collaborative definitions always give null. With matchOnDifferentTabInstance true, a
        /// tab whose TabInstanceId equals the definition's is skipped, so only another instance of
        /// the same tab can match.
        /// </summary>
        public TabViewModel FindCollabTab(ITabDefinitionModel tabDefinition, bool matchOnDifferentTabInstance = false)
        {
            TabViewModel collabTabViewModel = null;

            if (tabDefinition == null)
            {
                return null;
            }

            if (tabDefinition.IsCollaborative)
            {
                //search only collaborative tabs
                foreach (var tabVm in TabViewModels.OfType<TabViewModel>())
                {
                    if (tabVm.TabDefinition.IsCollaborative == true)
                    {
                        //If this is the same tab, activate instead of create, unless the caller wants a new instance
                        if (tabDefinition.TabID == tabVm.TabDefinition.TabID)
                        {
                            if (matchOnDifferentTabInstance == false ||
                                tabDefinition.TabInstanceId != tabVm.TabDefinition.TabInstanceId)
                            {
                                collabTabViewModel = tabVm;
                                break;
                            }
                        }
                    }
                }
            }

            return collabTabViewModel;

        }

        private void ExecuteNewTabCommand(TabDefinitionModel menuItem)
        {
            // The current tab is asked to close first; the new tab is created and selected only
            // when the callback reports success.
            _shutdownManager.RequestClose(SelectedTabViewModel, (bool Success) =>
                  {
                      if (Success)
                      {
                          TabViewModelBase newTabViewModel = CreateNewTab(menuItem);

                          if (newTabViewModel != null)
                          {
                              SelectedTabViewModel = newTabViewModel;
                          }
                      }
                  });
        }

        /// <summary>
        /// Inserts at index when it is non-negative, otherwise after the selected tab. The optional
        /// playback state is passed to investigation and standard tabs. Returns null when an
        /// existing collaborative tab was selected instead.
        /// </summary>
        private TabViewModelBase CreateNewTab(ITabDefinitionModel menuItem, int index = -1, ISerPlaybackState playbackState = null)
        {
            //If the target tab is collab, search for it first - We only have one instance of each Collab tab
            TabViewModel collabTabViewModel = FindCollabTab(menuItem);
            if (collabTabViewModel != null)
            {
                // The existing tab is selected here, and null tells callers that nothing was
                // inserted, so they skip their own selection.
                SelectedTabViewModel = collabTabViewModel;
                return null;
            }

            // close existing tabs if SDW
            if (_globalWindowManager.IsSharedDisplayMode)
            {
                // Shared display mode keeps a single tab, so existing tabs are removed without
                // closing the window. ToList takes a snapshot because RemoveTab changes
                // TabViewModels during the loop.
                foreach (TabViewModel tabViewModel in TabViewModels.WhereNotNull().ToList())
                {
                    RemoveTab(tabViewModel, false);
                }
            }

            int selectedTabViewModelIndex = TabViewModels.IndexOf(SelectedTabViewModel);

            // With the selected tab at index 2 and index -1, the tab goes in at 3. With no
            // selection, IndexOf gives -1 and the tab goes in at 0.
            int insertIndex = index >= 0 ? index : (selectedTabViewModelIndex + 1);

            var context = new ViewModelContext();

            if (menuItem == null)
            {
                // A null menu item falls back to the predefined layout whose LayoutID is "Tab2x2".
                menuItem = _workspaceManager.PredefinedLayoutDefinitions.FirstOrDefault(layoutDef => layoutDef.LayoutID == "Tab2x2");
            }

            // Works on a clone so the shared menu definition is not changed by the new tab.
            TabDefinitionModel newTabDefinition = menuItem.Clone() as TabDefinitionModel;
            context.AddOrSetParam("tabDefinition", newTabDefinition);

            if (playbackState != null)
            {
                context.AddOrSetParam("playbackState", playbackState);
            }

            SelectedNewTabItem = null;

            TabViewModelBase newTabViewModel;

            // Chosen from the menu item's type. Investigation tabs get the cloned definition and
            // any playback state through the context; the standard factory receives the playback
            // state directly.
            switch (menuItem.TabType)
            {
                case TabType.Investigation:
                    newTabViewModel = _container.Resolve<InvestigationTabViewModel>(new ParameterOverride("viewModelContext", context));
                    break;
                case TabType.MonitorWall:
                case TabType.BlankMonitorWall:
                    newTabViewModel = _viewModelFactory.CreateMonitorWallTabViewModel(newTabDefinition);
                    break;
                case TabType.TrafficXpert:
                    newTabViewModel = _viewModelFactory.CreateTrafficXpertTabViewModel(newTabDefinition);
                    break;
                default:
                    newTabViewModel = _viewModelFactory.CreateTabViewModel(newTabDefinition, playbackState);
                    break;
            }

            TabViewModels.Insert(insertIndex, newTabViewModel);

            // Inserting the tab's model at the same index keeps the window's tab list in step with
            // TabViewModels.
            ActiveWindow.Tabs.Insert(insertIndex, newTabViewModel.TabDefinition.Tab);

            Messenger.Default.Send(new NewTabMessage(newTabViewModel));

            return newTabViewModel;
        }

        /// <summary>
        /// Fills the cells of a new tab in order and leaves extra sources unused. With six sources
        /// and a four-cell layout, cells 0 to 3 get sources 0 to 3 and sources 4 and 5 are dropped;
        /// with two sources, cells 2 and 3 keep their defaults. A non-null playbackState is copied
        /// to every filled cell. The tab is returned but not selected.
        /// </summary>
        public TabViewModelBase AddTab(IEnumerable<ISerDataSource> dataSources, ISerCellGridDefinition layout = null, TabCellsPlaybackState playbackState = null)
        {
            if (layout == null)
            {
                layout = _defaultNewTabLayout;
            }

            var tabDefinitionModel = new TabDefinitionModel(_workspaceManager.CreateTab(layout), layout, _workspaceManager.CurrentUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager);

            var dataSourceList = dataSources.Take(tabDefinitionModel.Tab.Cells.Count).ToList();
            for (int i = 0; i < dataSourceList.Count; i++)
            {
                ISerCell cell = tabDefinitionModel.Tab.Cells[i];

                cell.ContentType = CellContentType.Video;
                cell.DataSourceID = dataSourceList[i].ID;

                if (playbackState != null)
                {
                    cell.RejoinSync = playbackState.IsInSync;
                    cell.SyncPlaybackState = playbackState.SyncPlaybackState;
                    cell.SinglePlaybackState = playbackState.PlaybackState;
                }
            }

            return CreateNewTab(tabDefinitionModel);
        }

        /// <summary>
        /// Same cell filling as the data source overload but without playback state; the new tab is
        /// selected only when isSelected is true and creation returned a tab.
        /// </summary>
        public void AddTab(IEnumerable<IDataSourceStartInfo> launchContents, ISerCellGridDefinition layout = null, bool isSelected = false)
        {
            if (layout == null)
            {
                layout = _defaultNewTabLayout;
            }

            var tabDefinitionModel = new TabDefinitionModel(_workspaceManager.CreateTab(layout), layout, _workspaceManager.CurrentUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager);

            var dataSourceList = launchContents.Take(tabDefinitionModel.Tab.Cells.Count).ToList();
            for (int i = 0; i < dataSourceList.Count; i++)
            {
                IDataSourceStartInfo dataSource = dataSourceList[i];
                ISerCell cell = tabDefinitionModel.Tab.Cells[i];

                cell.ContentType = CellContentType.Video;
                cell.DataSourceID = dataSource.ID;
            }

            var tabVm = CreateNewTab(tabDefinitionModel);

            if (tabVm != null && isSelected)
            {
                SelectedTabViewModel = tabVm;
            }
        }

        public void AddTab(IPluginStartInfo plugin, ISerCellGridDefinition layout = null, bool isSelected = false)
        {
            if (layout == null)
            {
                layout = _defaultNewTabLayout;
            }

            var tabDefinitionModel = new TabDefinitionModel(_workspaceManager.CreateTab(layout), layout, _workspaceManager.CurrentUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager);
            // The plugin goes into the first cell only, so the layout must have at least one cell.
            ISerCell cell = tabDefinitionModel.Tab.Cells[0];

            cell.ContentType = CellContentType.Plugin;
            cell.PluginID = plugin.ID;
            cell.PluginKey = plugin.Key;

            var tabVm = CreateNewTab(tabDefinitionModel);

            if (tabVm != null && isSelected)
            {
                SelectedTabViewModel = tabVm;
            }
        }

        /// <summary>
        /// Returns the predefined layouts with one investigation entry, built on the four-up
        /// layout, appended last.
        /// </summary>
        private ObservableCollection<TabDefinitionModel> CreateNewTabMenuLayouts()
        {
            List<TabDefinitionModel> menuItems = new List<TabDefinitionModel>(_workspaceManager.PredefinedLayoutDefinitions);

            //investigation layout is always last
            ISerCellGridDefinition investigationLayoutDef = _layoutManager.FourUpLayout;
            TabDefinitionModel investigationMenuItem = new TabDefinitionModel(_workspaceManager.CreateInvestigationTab(investigationLayoutDef), investigationLayoutDef, _workspaceManager.CurrentUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager);
            menuItems.Add(investigationMenuItem);

            return new ObservableCollection<TabDefinitionModel>(menuItems);
        }

        private ObservableCollection<TabDefinitionModel> CreateNewTabMenuTabs()
        {
            List<TabDefinitionModel> menuItems;

            // Without a system object, permission counts as false, and Investigation definitions
            // are left out of the menu.
            bool hasPlaybackPermission = _securityManager.SerSystem?.HasPlaybackPermission ?? false;

            if (hasPlaybackPermission)
            {
                menuItems = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions);
            }
            else
            {
                menuItems = new List<TabDefinitionModel>(_workspaceManager.TabDefinitions.Where(t => t.TabType != TabType.Investigation));
            }
                        
            var observableCollection = new ObservableCollection<TabDefinitionModel>(menuItems);
            // The default view is the one the bound menu shows and the one FilterCollection
            // refreshes. It is grouped by TabType, sorted by TabType then Name, and filtered
            // through OnFilter.
            var defaultView = CollectionViewSource.GetDefaultView(observableCollection);
            defaultView.GroupDescriptions.Add(new PropertyGroupDescription("TabType"));
            defaultView.SortDescriptions.Add(new SortDescription("TabType", ListSortDirection.Ascending));
            defaultView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));
            defaultView.Filter = OnFilter;

            return observableCollection;
        }

        private void ChangeLayout(ChangeLayoutMessage changeLayoutMessage)
        {
            // The message may target another window, so only the window whose id matches acts, and
            // only when a TabViewModel is selected.
            if (changeLayoutMessage == null ||
                changeLayoutMessage.TargetWindow == null ||
                ActiveWindow == null ||
                changeLayoutMessage.TargetWindow.Id != ActiveWindow.Id)
            {
                return;
            }

            (SelectedTabViewModel as TabViewModel)?.ChangeLayout(changeLayoutMessage.LayoutDefinition);
        }

        private void ExecuteMaximizeCellCommand()
        {
        }

        /// <summary>
        /// Builds an investigation tab from a clone of the selected tab. If sync playback is active
        /// on the chosen cell, it takes all synced video cells, up to nine. Otherwise it takes only
        /// the chosen cell. It then opens a one-hour playback range centred on the current
        /// timestamp and selects the new tab.
        /// </summary>
        public void ExecuteInvestigateCellElement(VideoCellViewModelBase videoCell)
        {
            if (!(SelectedTabViewModel is TabViewModel))
            {
                return;
            }

            var selectedTabVm = SelectedTabViewModel as TabViewModel;
            var clonedTab = ((ICloneable)SelectedTabViewModel.TabDefinition.Tab).Clone() as ISerTab;

            // Clear the clone's cells, as we are only drilling in on one or a selection of cells here
            clonedTab.TabType = TabType.Investigation;
            // The clone drops the source tab's collaboration option, ids, shortcut and serialized
            // mode, so it does not carry over the original tab's identity.
            clonedTab.CollaborationOption = CollaborationOption.None;
            clonedTab.SavedID = Guid.Empty;
            clonedTab.Id = Guid.Empty;
            clonedTab.KeyboardShortcut = null;
            clonedTab.TabModeModelSerialized = null;

            ISerCellGridDefinition cellGridDefinition = null;

            ISerPlaybackState playbackState;

            if (videoCell.CellPlaybackHelper.HasSyncPlaybackTriggered())
            {
                playbackState = videoCell.SyncPlaybackManager.GetPlaybackState();

                clonedTab.Cells.Clear();

                GatherSyncedCells(selectedTabVm.CellViewModels, clonedTab);

                // The layout follows the number of gathered cells: 1 gives one-up, 2 to 4 give
                // four-up, and 5 to 9 give nine-up.
                int count = clonedTab.Cells.Count();

                if (count == 1)
                {
                    cellGridDefinition = _layoutManager.OneUpLayout;
                }
                else if (count <= 4)
                {
                    cellGridDefinition = _layoutManager.FourUpLayout;
                }
                else if (count > 4)
                {
                    cellGridDefinition = _layoutManager.NineUpLayout;
                }
            }
            else
            {
                playbackState = videoCell.PlaybackManager.GetPlaybackState();

                // Add our cell back in if we have no Synced Cells
                var cloneCell = (videoCell.CellInfo as ICloneable).Clone() as ISerCell;

                clonedTab.Cells.Clear();
                clonedTab.Cells.Add(cloneCell);

                cellGridDefinition = _layoutManager.OneUpLayout;
            }

            clonedTab.CurrentLayoutId = cellGridDefinition.ID.ToLayoutType();

            // With a timestamp of 10:00, the range runs from 09:30 to 10:30 and the scope is 60
            // minutes.
            var timespan = new TimeSpan(1, 0, 0);

            var time = playbackState.Timestamp;
            var halfTimespan = new TimeSpan(Math.Abs(timespan.Ticks / 2));

            playbackState.StartRange = time.Subtract(halfTimespan);
            playbackState.EndRange = time.Add(halfTimespan);
            playbackState.PlaybackScopeInMinutes = (playbackState.EndRange - playbackState.StartRange).TotalMinutes;

            var def = new TabDefinitionModel(clonedTab, cellGridDefinition, _workspaceManager.CurrentUser, _securityManager, _workspaceManager, _keyboardShortcutManager, _loginManager) { TabMode = new InvestigationTabModeModel() };

            // Index -1 places the investigation tab right after the current one, and it is then
            // selected.
            TabViewModelBase newTabVm = CreateNewTab(def, -1, playbackState);
            SelectedTabViewModel = newTabVm;
        }

        /// <summary>
        /// Adds clones of synced video cells with CellInfo to tab, one per DataSourceID, in the
        /// order of cells, and stops once the tab holds nine cells.
        /// </summary>
        private void GatherSyncedCells(ReadOnlyObservableCollection<CellViewModelBase> cells, ISerTab tab)
        {
            foreach (CellViewModelBase cellViewModel in cells)
            {
                var videoItem = cellViewModel as VideoCellViewModelBase;
                if (videoItem != null)
                {
                    if (videoItem.CellPlaybackHelper.HasSyncPlaybackTriggered() && videoItem.CellInfo != null)
                    {
                        // Don't add the same cell multiple times.
                        if (tab.Cells.Count(c => c.DataSourceID == videoItem.CellInfo.DataSourceID) == 0)
                        {
                            var serCell = (videoItem.CellInfo as ICloneable).Clone() as ISerCell;

                            // Also check to see if this was our player which was added above.
                            if (tab.Cells.FirstOrDefault(c => c.DataSourceID == serCell.DataSourceID) == null)
                            {
                                tab.Cells.Add(serCell);
                            }

                            // Only allow 9 cells in the new drilled down tab.
                            if (tab.Cells.Count() == 9)
                            {
                                return;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Drop handler: the tab is inserted at DropIndex as read when the close callback runs. The
        /// drop state and cursor override are reset after RequestClose returns, and the method
        /// always returns true.
        /// </summary>
        internal bool OpenTab(ITabDefinitionModel tabDefinitionModel)
        {
            _shutdownManager.RequestClose(SelectedTabViewModel, (bool Success) =>
            {
                if (Success)
                {
                    TabViewModelBase newTabViewModel = CreateNewTab(tabDefinitionModel, DropIndex);

                    if (newTabViewModel != null)
                    {
                        SelectedTabViewModel = newTabViewModel;
                    }
                }
            });

            IsDropTarget = false;
            DropIndex = -1;

            CursorHelper.OverrideCursor(null);

            return true;
        }

        private void ExecuteClearFilterCommand()
        {
            ClearAllFilters();
        }

        private void ExecuteClearFilterTextCommand()
        {
            FilterText = null;
        }

        private void ClearAllFilters()
        {
            // Defers the refresh that setting FilterText would cause, so the view refreshes once
            // below.
            _deferRefresh = true;
            FilterText = null;
            _deferRefresh = false;

            FilterCollection();
        }

        private void FilterCollection()
        {
            // Reading NewTabMenuTabs builds the list if needed, so a view always exists to refresh
            // unless the refresh is deferred.
            if (NewTabMenuTabs != null && !_deferRefresh)
            {
                CollectionViewSource.GetDefaultView(NewTabMenuTabs).Refresh();
            }
        }

        /// <summary>
        /// Hides items that are not TabDefinitionModel or have no name. An item with an Owner is
        /// shown only to the user whose UPN matches, so with no current user, every owned item is
        /// hidden. Empty filter text or the hint shows all remaining items; otherwise a
        /// case-insensitive substring match is used, so "lobby" matches "Main Lobby".
        /// </summary>
        private bool OnFilter(object item)
        {
            TabDefinitionModel filterItem = item as TabDefinitionModel;
            if (filterItem == null)
            {
                return false;
            }

            if (filterItem.Name.IsNullOrEmpty())
            {
                return false;
            }

            if (!string.IsNullOrEmpty(filterItem.Owner))
            {
                if (filterItem.Owner != _securityManager.SerUser?.UPN)
                {
                    return false;
                }
            }

            if (string.IsNullOrEmpty(FilterText)
                || FilterText.Equals(PhoenixStrings.TabNameFilterHint))
            {
                return true;
            }

            else
            {
                return (filterItem.Name.IndexOf(FilterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
            }
        }

    }
}
