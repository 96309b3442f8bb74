/*
 * Drives the main window: it builds a fixed set of tab view models through a factory and keeps the
 * site list in the site manager. That list holds the local workstation, separators, VX sites and
 * an add-site command entry. Choosing a site first switches the selection without authorization,
 * then on a delayer logs in or out, starts monitoring and selects again with authorization. Every
 * selection change re-filters the visible tabs to the site's view context and restarts a change
 * stream, whose callback applies device, site and file changes to the shared managers. SaveState
 * stores the selected site and tab in the app environment, and RestoreState applies them once
 * LoadAvailableSites has refreshed the sites.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.DrareDor.Login;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Phoenix.DrareDor.Tabs.Reports;
using Dranetia.Phoenix.DrareDor.Tabs.Rules;
using Dranetia.Phoenix.DrareDor.Tabs.User;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.Utils;

namespace Dranetia.Phoenix.DrareDor.MainWindow
{
    /// <summary>
    /// Represents the Phoenix ViewModel
    /// </summary>
    public class DrareDorWindowViewModel : CommonViewModelBase, ITabOwnerViewModel
    {
        #region Constants
        /// <summary>
        /// Compared against site addresses during fresh-install setup to tell whether the local
        /// server is already in the site list, and to find its entry after it is configured.
        /// </summary>
        private const string LOCAL_SERVER_IPADDRESS = "127.0.0.1";
        #endregion Constants
        #region Member Variables

        private readonly IGlobalWindowManager _windowMgr;
        private readonly IDeviceListManager _deviceListManager;
        private readonly IClientService _clientService;
        private readonly ISiteListManager _siteManager;
        private readonly ISerenityClientService _serClient;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IAppEnvironment _appEnvironment;
        /// <summary>
        /// Calls OnSelectedSiteChanged whenever SelectedSite changes on the concrete
        /// SiteListManager; it is only created when the injected manager is that concrete type and
        /// stays null otherwise.
        /// </summary>
        private readonly PropertyObserver<SiteListManager> _siteManagerPropertyObserver;
        private readonly IUserLoginService _userLoginService;
        private readonly IModalDialogService _modalDialogService;

        /// <summary>
        /// Created on first access to TabCollectionView; its Filter is replaced each time the
        /// selected site's view context is handled.
        /// </summary>
        private ICollectionView _tabViews;
        private TabViewModelBase _selectedTab;
        private ObservableCollection<TabViewModelBase> _tabViewModels = new ObservableCollection<TabViewModelBase>();
        /// <summary>
        /// Cancels the running change stream; LoadAllChanges cancels and replaces it on every site
        /// selection change, and Cleanup cancels it and sets it to null.
        /// </summary>
        private CancellationTokenSource _changeStreamCancellation;
        /// <summary>
        /// Display name of the tab to reselect after the tab filter changes; it comes from the
        /// current tab when that tab has SaveAsPreviousState, from saved state in RestoreState, or
        /// from the system tab header during initial setup.
        /// </summary>
        private string _previousSelectedTabName = string.Empty;
        private readonly IUserListManager _userManager;
        private readonly IActionDelayer _selectVxSystemDelayer;
        private readonly IActionDelayer _restoreStateDelayer;
        private readonly IServiceManager _serviceManager;
        private readonly IRoleListManager _roleManager;
        private readonly IRulesListManager _rulesManager;
        private readonly ILoginInitializer _loginInitializer;
        private readonly IReportsManager _reportsManager;
        private readonly IHelpHelper _helpHelper;
        private readonly ILocalConfiguration _localConfiguration;

        /// <summary>
        /// When true, changes arrive through a cancellable callback stream; when false, they are
        /// fetched once and passed to the same callback.
        /// </summary>
        public bool UseCallbacks { get; set; } = true;
        #endregion Member Variables

        /// <summary>
        /// Set when the user opens the add-site window, so that the next site the change stream
        /// reports as newly added becomes the selection; it is cleared once that happens.
        /// </summary>
        private bool _invokedAddNewSystemCommand;
        /// <summary>
        /// Task of the latest LoadAllChanges run; it is replaced, not awaited, on every site
        /// selection change, so callers can await the stream that is currently loading.
        /// </summary>
        public Task ChangeStreamLoaded { get; private set; } = Task.CompletedTask;
        /// <summary>
        /// Constructor
        /// </summary>
        public DrareDorWindowViewModel(
            IOCCManager occManager,
            IGlobalWindowManager windowMgr,
            IDeviceListManager deviceListManager,
            IClientService clientService,
            ISerenityClientService serClient,
            ISiteListManager siteManager,
            IUserLoginService userLoginService,
            ISchedulerFactory schedulerFactory,
            ITabViewModelFactory tabViewModelFactory,
            IServiceManager serviceManager,
            IUserListManager userListManager,
            IRoleListManager roleListManager,
            IAppEnvironment appEnvironment,
            ILoginInitializer loginInitializer,
            IReportsManager reportsManager,
            IHelpHelper helpHelper,
            ILocalConfiguration localConfiguration,
            IRulesListManager rulesListManager,
            IModalDialogService modalDialogService)
        {
            _windowMgr = windowMgr;
            _deviceListManager = deviceListManager;
            _clientService = clientService;
            _serClient = serClient;
            _schedulerFactory = schedulerFactory;
            _siteManager = siteManager;
            _userManager = userListManager;
            _serviceManager = serviceManager;
            _roleManager = roleListManager;
            _rulesManager = rulesListManager;
            _appEnvironment = appEnvironment;
            _loginInitializer = loginInitializer;
            _reportsManager = reportsManager;
            _helpHelper = helpHelper;
            _localConfiguration = localConfiguration;
            _modalDialogService = modalDialogService;
            if (_siteManager != null)
            {
                _siteManagerPropertyObserver?.UnregisterHandler(x => x.SelectedSite);
                // Handler registration needs the concrete SiteListManager type, so with any other
                // implementation of the interface no SelectedSite notification reaches
                // OnSelectedSiteChanged.
                if (_siteManager is SiteListManager siteListManager)
                {
                    _siteManagerPropertyObserver = new PropertyObserver<SiteListManager>(siteListManager)
                        .RegisterHandler(x => x.SelectedSite, x => OnSelectedSiteChanged());
                }
            }
            _userLoginService = userLoginService;

            ExitCommand = new AsyncDelegateCommand<ICloseable>(ExecuteExitCommandAsync);
            LogOffCommand = new RelayCommand<ICloseable>(ExecuteLogOffCommand, CanShowLogOff);
            AccountSettingsCommand = new RelayCommand(ExecuteAccountSettingsCommand);

            // The order of adding is the order the tab view shows them, and the first visible tab
            // in this order is the fallback selection when no remembered tab name matches.
            TabViewModels.Add(tabViewModelFactory.NewManageDevicesViewModel(this, PhoenixStrings.DevicesTabTitle));
            TabViewModels.Add(tabViewModelFactory.NewManageVXSiteRecordersViewModel(this, PhoenixStrings.RecordingTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewRulesViewModel(this, PhoenixStrings.RulesTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewEventsViewModel(this, PhoenixStrings.EventsTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewReportsTabViewModel(this, PhoenixStrings.ReportsTabMainHeader, ViewContexts.LOCAL_NETWORK_AND_VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewUserManagementViewModel(this, PhoenixStrings.UserTabMainHeader, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewManageMapsTabViewModel());
            TabViewModels.Add(tabViewModelFactory.NewMonitorWallsViewModel(this, PhoenixStrings.MonitorWallsTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewManageSystemViewModel(this, PhoenixStrings.SystemTabMainHeader, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewManageLicensingViewModel(this, PhoenixStrings.LicensingTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewVxElevateTabViewModel(this, PhoenixStrings.VxElevateTabLabel, ViewContexts.VX_SITE));
            TabViewModels.Add(tabViewModelFactory.NewSystemConnectingTabViewModel(this, PhoenixStrings.VxSiteConnectionDialogTitle));

            LoadAvailableSitesCommand = new AsyncDelegateCommand(ExecuteLoadAvailableSitesCommand);
            ManageSystemsCommand = new RelayCommand(ExecuteManageSystemsCommand);
            ShowAboutWindowCommand = new RelayCommand(ExecuteShowAboutWindowCommand);
            ShowHelpCommand = new RelayCommand(ExecuteShowHelpCommand);
            SelectedTabChangingCommand = new RelayCommand<RoutedEventArgs>(ExecuteSelectedTabChangingCommand);
            // The site-selection delayer waits 1 ms and the restore delayer 100 ms; both are used
            // to push work onto a later scheduled call instead of running it inside the current
            // setter or command.
            _selectVxSystemDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(1), true, true);
            _restoreStateDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(100), true, true);
            // Seeds the site manager with the local workstation, separator and add-site entries;
            // its last step turns on selected-site change messages.
            LoadDefaultSites();
        }


        #region Commands
        /// <summary>
        /// Associated command for exiting phoenix
        /// </summary>
        public IAsyncCommand<ICloseable> ExitCommand { get; private set; }
        /// <summary>
        /// Associated command for loading available sites
        /// </summary>
        public IAsyncCommand LoadAvailableSitesCommand { get; private set; }
        /// <summary>
        /// Command that logs the user off. Returns false to abort the close event
        /// </summary>
        public RelayCommand<ICloseable> LogOffCommand { get; private set; }

        /// <summary>
        /// Associated command for managing systems
        /// </summary>
        public RelayCommand ManageSystemsCommand { get; private set; }

        /// <summary>
        /// Associated command for showing the about window
        /// </summary>
        public RelayCommand ShowAboutWindowCommand { get; private set; }

        /// <summary>
        /// Account settings command
        /// </summary>
        public RelayCommand AccountSettingsCommand { get; private set; }

        /// <summary>
        /// Associated command for showing the help window
        /// </summary>
        public RelayCommand ShowHelpCommand { get; private set; }

        /// <summary>
        /// Command associated with the selection change event for active tab
        /// </summary>
        public System.Windows.Input.ICommand SelectedTabChangingCommand { get; private set; }
        #endregion Commands

        public UserModel UserInfo => _userLoginService.CurrentUserInfo;

        /// <summary>
        /// Null when no LOCAL_NETWORK entry exists; ValidateAndMonitorSiteSelection falls back to
        /// it when the chosen site is not authenticated.
        /// </summary>
        private DrareDorSiteModel LocalSite => _siteManager.MasterList.FirstOrDefault(site => site.ViewContextType == ViewContexts.LOCAL_NETWORK);

        public ICollectionView TabCollectionView
        {
            get
            {
                if (_tabViews == null)
                {
                    // Wraps TabViewModels as it is at first access, so replacing the collection
                    // later through the setter does not change what this view shows.
                    _tabViews = new ListCollectionView(TabViewModels);
                }

                return _tabViews;
            }
        }

        public ObservableCollection<TabViewModelBase> TabViewModels
        {
            get
            {
                return _tabViewModels;
            }

            set
            {
                Set(ref _tabViewModels, value);
            }
        }

        public TabViewModelBase SelectedTab
        {
            get
            {
                return _selectedTab;
            }

            set
            {
                // Captured before Set so that the outgoing tab can be deactivated; both calls run
                // only when the value actually changes, with the new tab activated before the old
                // one is deactivated.
                TabViewModelBase oldTab = _selectedTab;
                if (Set(ref _selectedTab, value))
                {
                    _selectedTab?.OnActivated();
                    oldTab?.OnDeactivated();
                }
            }
        }

        /// <summary>
        /// Rebuilt on every read, so callers must raise a change notification after the master list
        /// changes for bindings to pick up the new list.
        /// </summary>
        public IList<DrareDorSiteModel> AvailableSites
        {
            get
            {
                // Only VX sites are sorted and named here; the local, separator and command
                // entries are added afterwards at fixed positions.
                List<DrareDorSiteModel> sites = _siteManager.MasterList.Where(a => a.ViewContextType == ViewContexts.VX_SITE).ToList();
                sites = sites.OrderBy(c => c.Name).ToList();
                // Deferred query of names used by more than one site; it is re-evaluated for each
                // site checked in the loop below.
                var result = sites
                                .GroupBy(m => m.Name)
                                .Where(g => g.Count() > 1)
                                .Select(g => g.Key);
                foreach (var site in sites)
                {
                    var displayName = site.Name + " (" + site.Address + ")";
                    if (result.Any(name => name == site.Name))
                    {
                        // A duplicate-named site is assigned its name-and-address display name
                        // only when it differs from the current value.
                        if (site.SystemListDisplayName != displayName)
                        {
                            site.SystemListDisplayName = displayName;
                        }
                    }
                    else
                    {
                        site.SystemListDisplayName = site.Name;
                    }
                }
                // When a fixed entry is missing from the master list, FirstOrDefault yields null
                // and a null item is inserted at that position.
                sites.Insert(0, _siteManager.MasterList.Where(a => a.ViewContextType == ViewContexts.LOCAL_NETWORK).FirstOrDefault());
                sites.Insert(1, _siteManager.MasterList.Where(a => a.IsSeparator).FirstOrDefault());
                sites.Insert(sites.Count, _siteManager.MasterList.Where(a => a.IsCommand).FirstOrDefault());

                // The second separator goes just before the trailing command entry; with no VX
                // sites the list is just local, separator and add-site.
                if (_siteManager.MasterList.Any(a => a.ViewContextType == ViewContexts.VX_SITE))
                {
                    sites.Insert(sites.Count - 1, _siteManager.MasterList.Where(a => a.IsSeparator).FirstOrDefault());
                }

                return sites;
            }
        }

        public DrareDorSiteModel SelectedSite
        {
            get
            {
                return _siteManager.SelectedSite;
            }
            set
            {
                // Returning here leaves the selection unchanged when the current tab does not let
                // go because of unsaved changes.
                if (SelectedTab?.HandleUnsavedChanges() == false)
                {
                    return;
                }
                // The certificate refresh runs before the command check, so it also runs for the
                // add-site entry and for a null value.
                _userLoginService.RefreshCertification(value?.Address);
                //if its a command just do it - no need to change the site
                if (value?.IsCommand == true)
                {
                    //whatever command is associated with this site command
                    value.SystemRequest?.Execute();
                    return;
                }
                // The outgoing site loses its authorization before the switch, so it does not
                // remain marked authorized while no longer selected.
                if (_siteManager.SelectedSite != null)
                {
                    _siteManager.SelectedSite.IsAuthorized = false;
                }
                // Captured before SetSelection so that the delayed step can tell a switch to
                // another system from a reselection of the same one.
                var oldSelectionId = _siteManager?.SelectedSite?.SystemId;
                // First pass: the site is selected without authorization and tabs are filtered at
                // once, so the UI follows the choice before any login completes.
                _siteManager.SetSelection(value, false);
                NotifyPropertyChanged(nameof(SelectedSite));
                HandleSiteSelectionChange(false);
                // Second pass runs later on the delayer. Switching from site X to site Y gives
                // different ids, so the validated site, which may be LocalSite if login failed, is
                // selected with authorization. Choosing X again only reauthorizes. The comparison
                // uses the selection current when the delayed step runs.
                _selectVxSystemDelayer.Execute(async () =>
                {
                    var selectedSite = await ValidateAndMonitorSiteSelection(_siteManager?.SelectedSite);
                    if (oldSelectionId == null
                                    || !oldSelectionId.Equals(_siteManager?.SelectedSite?.SystemId))
                    {
                        _siteManager.SetSelection(selectedSite, true);
                        NotifyPropertyChanged(nameof(SelectedSite));
                        HandleSiteSelectionChange(true);
                    }
                    else
                    {
                        _siteManager.ReauthorizeSelectedSite();
                    }
                });
            }
        }

        public bool IsWorkstationAccountCreated => _userLoginService.IsWorkstationAccountCreated;

        public override void Cleanup()
        {
            base.Cleanup();

            // Set after the base cleanup and before the stream is stopped and the tabs and
            // managers are cleared.
            IsCleanedUp = true;

            // Cancel and dispose only when not already cancelled; the field is set to null in
            // either case.
            if (_changeStreamCancellation != null && !_changeStreamCancellation.IsCancellationRequested)
            {
                _changeStreamCancellation.Cancel(true);
                _changeStreamCancellation.Dispose();
            }

            _changeStreamCancellation = null;

            if (TabViewModels != null)
            {
                // Each tab cleans up before the collection is cleared and the property set to
                // null.
                foreach (TabViewModelBase viewModel in TabViewModels)
                {
                    viewModel.Cleanup();
                }

                TabViewModels.Clear();
                TabViewModels = null;
            }

            _deviceListManager?.Clear();

            _siteManager?.Clear();

            _selectVxSystemDelayer?.Dispose();
        }

        #region Site Selection

        /// <summary>
        /// In the case of a fresh install, needs to add local server in available sites
        /// </summary>
        /// <returns></returns>
        public async Task ConfigureLocalVxProServer()
        {
            //only for fresh install, add the local server in available sites
            //as well as add the credential data, which is later used by serenity client
            if (!_appEnvironment.IsConfigured)
            {
                // Refreshing first lets an already known local server be detected before
                // configuring a new one.
                await _siteManager.Refresh(_clientService);
                if (_siteManager.MasterList.Any(site => string.Equals(site.Address, LOCAL_SERVER_IPADDRESS)))
                {
                    Log.Debug("Vxpro Server exists in Available Sites");
                    return;
                }

                // The local server helper is created only on this fresh-install path, after the
                // address check found no local server entry.
                var vxProServer = new LocalVxProServer(_windowMgr, _serviceManager, _clientService, _serClient, _appEnvironment);

                // On failure nothing is refreshed or saved; on success the site list is reloaded
                // so the newly configured server appears in the master list.
                var result = await vxProServer.Configure();
                if (result)
                {
                    await _siteManager.Refresh(_clientService);
                    // Storing the local server's SystemId, or null if it is not found, makes the
                    // next RestoreState select it; the tab name is cleared so the first visible
                    // tab is used.
                    _appEnvironment.SelectedSiteId = _siteManager.MasterList?
                                            .Where(site => string.Equals(site.Address, LOCAL_SERVER_IPADDRESS))
                                            .FirstOrDefault()?.SystemId;
                    _appEnvironment.SelectedTabName = string.Empty;
                    _appEnvironment.Save();
                    await _reportsManager.Refresh();
                }
            }
        }

        #endregion Site Selection

        /// <summary>
        /// Fires the exit event message
        /// </summary>
        public async Task SendMessageOnApplicationExitAsync()
        {
            try
            {
                // Sends the exit message with the current tab name, then cancels the change
                // stream, then logs out; any failure in these steps is logged and swallowed so
                // exit continues.
                Messenger.Default.Send(new VxToolboxExitMessage(SelectedTab?.DisplayName));
                _changeStreamCancellation?.Cancel(true);
                await _clientService.Logout();
            }
            catch (Exception logoutException)
            {
                Log.Error($"Failed to logout", logoutException);
            }
        }


        /// <summary>
        /// Exits the application gracefully
        /// </summary>
        private async Task ExecuteExitCommandAsync(ICloseable window)
        {
            // The window closes only when the user confirms exit, and only after the exit message
            // and logout attempt have finished.
            if (_windowMgr.PromptToExitApplication())
            {
                await SendMessageOnApplicationExitAsync();
                window.Close();
            }
        }

        private async Task ExecuteLoadAvailableSitesCommand()
        {
            await LoadAvailableSites();
            // AvailableSites is computed on each read, so this notification makes bindings rebuild
            // it from the refreshed master list.
            NotifyPropertyChanged(nameof(AvailableSites));
        }

        private async Task<DrareDorSiteModel> ValidateAndMonitorSiteSelection(DrareDorSiteModel siteModel)
        {
            var selectedSite = siteModel;
            // The local network is the toolbox server's, already logged in to: it has no VX login, and a VX session
            // ends so the site client serves it from the toolbox.
            if (siteModel?.ViewContextType == ViewContexts.LOCAL_NETWORK)
            {
                await _serClient.Logout();
            }
            else
            {
                await _loginInitializer.LoginAndInitialize(siteModel);
            }
            // A command entry runs its request here instead of being validated as a site.
            if (siteModel?.IsCommand == true)
            {
                siteModel.SystemRequest?.Execute();
            }
            else if (_serClient.IsAuthenticated)
            {
                // When authenticated, devices and data sources whose SiteId equals this site's id
                // have their site info cleared before monitoring restarts.
                _deviceListManager.MasterList.Where(device => !string.IsNullOrEmpty(device.SiteId) && device.SiteId.Equals(siteModel.SystemId))
                                .ForEach(device => device.ClearSiteInfo());
                _deviceListManager.DataSourcesMasterList.Where(dataSource => !string.IsNullOrEmpty(dataSource.Device.SiteId)
                                        && dataSource.Device.SiteId.Equals(siteModel.SystemId))
                                .ForEach(dataSource => dataSource.Device.ClearSiteInfo());

                // Permission is read from the site manager's current selection, while monitoring
                // starts for the site passed in; the monitoring task is started without being
                // awaited.
                if (_siteManager.SelectedSite.HasManageDevicePermission)
                {
                    //restart monitoring for new authenticated site
                    _serClient.MonitorSite(siteModel).RunAsync();
                    Log.Debug($"Start monitor site SITE = {siteModel.Name}  ID = {siteModel.SystemId}");
                }
            }
            else
            {
                // Without authentication the result falls back to the local workstation entry,
                // which the SelectedSite setter then selects.
                selectedSite = LocalSite;
            }

            return selectedSite;
        }

        private void HandleSiteSelectionChange(bool isPerformAuthorization = true)
        {
            var selectedSite = _siteManager.SelectedSite;
            // Devices are cleared on every selection change before the tabs are re-filtered for
            // the new site.
            _deviceListManager?.Clear();

            if (selectedSite != null)
            {
                // IsAuthorized is true only on an authorizing pass, and only when the site is the
                // local network or the site client reports active authentication for it; the
                // first, non-authorizing pass always clears it.
                selectedSite.IsAuthorized = isPerformAuthorization && (selectedSite.ViewContextType == ViewContexts.LOCAL_NETWORK ||
                    _serClient.IsAuthenticationActive(selectedSite));

                // When the current tab is a VX tab and the new site is also a VX site, the tab is
                // re-filtered and then reloaded so it shows the new site's data; otherwise only
                // the filter and selection change.
                if (SelectedTab != null && SelectedTab.ViewContextType == selectedSite.ViewContextType && selectedSite.ViewContextType == ViewContexts.VX_SITE)
                {
                    this.HandleViewContextTypeSelectionChanged(selectedSite);
                    SelectedTab?.Reload();
                }
                else
                {
                    this.HandleViewContextTypeSelectionChanged(selectedSite);
                }
            }
            // The change stream restarts even when no site is selected; the task is stored rather
            // than awaited.
            ChangeStreamLoaded = LoadAllChanges();
        }

        private void HandleViewContextTypeSelectionChanged(DrareDorSiteModel selectedSite)
        {
            // The outgoing tab's name is remembered only when that tab opts in, so a tab that does
            // not opt in is not chosen again after the switch.
            if (SelectedTab?.SaveAsPreviousState == true)
            {
                _previousSelectedTabName = SelectedTab?.DisplayName ?? string.Empty;
            }

            // Clearing first deactivates the current tab and makes the later assignment count as a
            // change, so OnActivated runs even when the same tab is chosen again.
            SelectedTab = null;

            // A tab is visible only while a site is selected, when the tab has ShowTab set, and
            // when its view context matches the site's or it supports several contexts.
            TabCollectionView.Filter = (object tabViewModel) =>
            {
                TabViewModelBase viewModel = (TabViewModelBase)tabViewModel;
                return _siteManager?.SelectedSite != null && viewModel.ShowTab &&
                       (viewModel.ViewContextType == _siteManager.SelectedSite.ViewContextType || viewModel.SupportsMultipleViewContexts);
            };

            // The cast is lazy and reads the view after the new filter is applied; it is
            // enumerated again for each lookup below.
            IEnumerable<TabViewModelBase> tabViewSource = TabCollectionView.Cast<TabViewModelBase>();

            // should only be called when the site becomes selected
            if (SelectedSite?.IsInitialSetupInProgress == true)
            {
                // overwrite the previous selected tab name to Credential Profiles so that the user is directed to it when the next site is added
                _previousSelectedTabName = PhoenixStrings.SystemTabMainHeader;
                SelectedSite.IsInitialSetupInProgress = false;
            }

            // Tabs are matched by display name; with no match the first visible tab is selected,
            // or null when none is visible.
            TabViewModelBase tab = tabViewSource.Where(t => t.DisplayName.Equals(_previousSelectedTabName)).FirstOrDefault();

            if (tab == null)
            {
                SelectedTab = tabViewSource.FirstOrDefault();
            }
            else
            {
                SelectedTab = tab;
            }
        }

        /// <summary>
        /// Executes the manage systems command
        /// </summary>
        private void ExecuteManageSystemsCommand()
        {
            _windowMgr.ShowManageSystemsWindow();
        }

        /// <summary>
        /// Executes the show about window command
        /// </summary>
        private void ExecuteShowAboutWindowCommand()
        {
            _windowMgr.ShowAboutWindow();
        }

        /// <summary>
        /// Executes the show help command
        /// </summary>
        private void ExecuteShowHelpCommand()
        {
            _helpHelper.ShowHelp();
        }

        /// <summary>
        /// Handles validating that the current page is ok to changes pages
        /// </summary>
        /// <param name="arg">event args</param>
        private void ExecuteSelectedTabChangingCommand(RoutedEventArgs arg)
        {
            // Setting Handled cancels the tab change when the current tab refuses to give up
            // unsaved changes; with no tab the change proceeds.
            arg.Handled = !(SelectedTab?.HandleUnsavedChanges() ?? true);
        }

        private void OnSelectedSiteChanged()
        {
            NotifyPropertyChanged(nameof(SelectedSite));
            // Uses the same delayer as the SelectedSite setter's validation step, and runs the
            // authorizing pass by default.
            _selectVxSystemDelayer.Execute(() =>
            {
                HandleSiteSelectionChange();
            });
        }

        private void LoadDefaultSites()
        {

            // The local entry's SystemId is the enum name, which the site delete handling uses
            // with FindSite to fall back to the local workstation.
            _siteManager.Add(new DrareDorSiteModel(ViewContexts.LOCAL_NETWORK)
            {
                Name = PhoenixStrings.LocalWorkstationText,
                SystemId = ViewContexts.LOCAL_NETWORK.ToString(),
            });          
            _siteManager.Add(new DrareDorSiteModel(ViewContexts.SEPERATOR)
            {
                SystemId = ViewContexts.SEPERATOR.ToString(),
            });
            // Selecting this entry runs ExecuteAddSiteCommand through its request instead of
            // changing the selection.
            var addSiteRequest = new DrareDorSystemRequest(ViewContexts.COMMAND.ToString(), new RelayCommand(ExecuteAddSiteCommand));
            _siteManager.Add(new DrareDorSiteModel(PhoenixStrings.AddVxSiteLabel, addSiteRequest));
            // Enabled only after the three fixed entries are added.
            _siteManager.SendSelectedSiteChangedMessages = true;
        }

        private void ExecuteAddSiteCommand()
        {
            // The flag is set before the window opens so that the site added there is selected
            // when the change stream reports it.
            _invokedAddNewSystemCommand = true;
            _windowMgr.ShowAddNewVxSiteWindow();
        }

        private async Task LoadAvailableSites()
        {
            await _siteManager.Refresh(_clientService);

            // Defer restoring state until after the select vx system task completes so that the UI is responsive
            _restoreStateDelayer.Execute(() =>
            {
                RestoreState();
            });

            // Certificate checks start after the site list has been refreshed.
            _userLoginService.InitSystemsCertificateCheck();
        }

        private bool CanShowLogOff(ICloseable window)
        {
            return _userLoginService.IsUserLoggedIn;
        }

        private void ExecuteLogOffCommand(ICloseable window)
        {
            _userLoginService.Logout(window);
        }

        private void ExecuteAccountSettingsCommand()
        {
            // Opens account settings when a workstation account exists; otherwise it opens the
            // window that creates one.
            if (IsWorkstationAccountCreated)
            {
                _modalDialogService.ShowModalDialog<AccountSettingsWindow>();
            }
            else
            {
                _windowMgr.ShowWorkstationAccountCreationWindow();
            }
        }

        private async Task LoadAllChanges()
        {
            try
            {

                // Any previous stream is cancelled before a new token source is created, so only
                // one stream feeds ChangeFoundCallback at a time.
                if (_changeStreamCancellation != null && !_changeStreamCancellation.IsCancellationRequested)
                {
                    _changeStreamCancellation.Cancel(true);
                    _changeStreamCancellation.Dispose();
                }

                _changeStreamCancellation = new CancellationTokenSource();

                if (UseCallbacks)
                {
                    await _clientService.GetAllChanges(ChangeFoundCallback, _changeStreamCancellation);
                }
                else
                {
                    // Without callbacks the full change list is fetched once and applied in one
                    // call.
                    var changes = await _clientService.GetAllChanges();
                    ChangeFoundCallback(changes);
                }
            }
            catch (Exception getAllChangesException)
            {
                // Errors are logged and swallowed, so ChangeStreamLoaded completes normally even
                // when loading fails.
                Log.Error($"Loading all changes failed", getAllChangesException);
            }
        }

        /// <summary>
        /// Each change is handled in its own try block, so one failing change is logged and the
        /// rest still apply; awaits inside pause the loop until the reports update finishes.
        /// </summary>
        private async void ChangeFoundCallback(IList<DrareDorChangeModel> changes)
        {
            foreach (var change in changes)
            {
                try
                {
                    if (change.Type == ChangeTypes.Add || change.Type == ChangeTypes.Update)
                    {
                        switch (change.ChangeCaseType)
                        {
                            // NONE and CONFIG changes are ignored for both add/update and delete.
                            case ChangeCaseTypes.NONE:
                            case ChangeCaseTypes.CONFIG:
                                break;
                            case ChangeCaseTypes.DEVICE:
                                _deviceListManager.Add(change.DeviceInfo, false);
                                break;
                            case ChangeCaseTypes.SITE:
                                // The list notification and certificate check run both for new and
                                // updated sites; only a genuine addition refreshes reports and may
                                // select the site.
                                var siteListOperation = _siteManager.Add(change.SiteInfo);
                                NotifyPropertyChanged(nameof(AvailableSites));
                                _userLoginService.AddOrUpdateCertificateCheck(change.SiteInfo, change.SiteInfo.Address, change.SiteInfo.WarnOnInsecureCertificate);
                                if (siteListOperation == ListOperations.ADD)
                                {
                                    await _reportsManager.Refresh();

                                    if (_invokedAddNewSystemCommand)
                                    {
                                        // Assigning through the property runs the full selection
                                        // path, including the unsaved-changes check and delayed
                                        // validation.
                                        SelectedSite = _siteManager.FindSite(change.SiteInfo.SystemId);
                                        _invokedAddNewSystemCommand = false;
                                    }
                                }
                                break;
                            case ChangeCaseTypes.FILE_INFO:
                                _reportsManager.Add(change.FileInfo);
                                break;
                            default:
                                break;
                        }
                    }
                    else if (change.Type == ChangeTypes.Delete)
                    {
                        switch (change.ChangeCaseType)
                        {
                            case ChangeCaseTypes.NONE:
                            case ChangeCaseTypes.CONFIG:
                                break;
                            case ChangeCaseTypes.DEVICE:
                                _deviceListManager.Remove(change.DeviceInfo);
                                break;
                            case ChangeCaseTypes.SITE:
                                // When the deleted site is selected, the selection moves to the
                                // local workstation before the site is removed from the list.
                                if (SelectedSite?.SystemId.Equals(change.SiteInfo.SystemId) == true)
                                {
                                    SelectedSite = _siteManager.FindSite(ViewContexts.LOCAL_NETWORK.ToString());
                                }
                                _siteManager.Remove(change.SiteInfo);
                                // Report templates tied to the deleted site are removed before the
                                // site list notification and certificate removal.
                                await _reportsManager.RemoveTemplateBySite(change.SiteInfo.SystemId);
                                NotifyPropertyChanged(nameof(AvailableSites));
                                _userLoginService.RemoveCertificateCheck(change.SiteInfo.Address);
                                break;
                            case ChangeCaseTypes.FILE_INFO:
                                _reportsManager.Remove(change.FileInfo);
                                break;
                            default:
                                break;
                        }
                    }
                }
                catch (Exception setSavedIdsException)
                {
                    Log.Error("Error processing change", setSavedIdsException);
                }
            }
        }

        public bool SelectTab(TabViewModelBase tabViewModel)
        {
            // Only tabs visible through the current filter can be selected; otherwise the
            // selection is left unchanged and false is returned.
            if (tabViewModel != null && TabCollectionView.Contains(tabViewModel))
            {
                SelectedTab = tabViewModel;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves any data that should be persisted on a per user basis and re-applied on application startup
        /// Should be called before the application exits
        /// </summary>
        public void SaveState()
        {
            // Stores the current site's SystemId and tab display name, either of which can be
            // null, and saves them.
            _appEnvironment.SelectedSiteId = SelectedSite?.SystemId;
            _appEnvironment.SelectedTabName = SelectedTab?.DisplayName;
            _appEnvironment.Save();
        }

        /// <summary>
        /// Restores any data that has been saved from a prior user session.
        /// Should be called during application startup
        /// </summary>
        public void RestoreState()
        {
            try
            {
                DrareDorSiteModel siteToRestore = null;
                // An empty stored id skips the lookup, so the first entry, the local workstation
                // when it exists, is selected.
                if (!string.IsNullOrEmpty(_appEnvironment.SelectedSiteId))
                {
                    siteToRestore = AvailableSites.FirstOrDefault(s => s.SystemId == _appEnvironment.SelectedSiteId);
                }

                // Runs the SelectedSite setter, whose first pass re-filters tabs before the
                // delayed login step.
                SelectedSite = siteToRestore ?? AvailableSites.FirstOrDefault();
                if (!string.IsNullOrEmpty(_appEnvironment.SelectedTabName))
                {
                    // The saved name also becomes the remembered tab, so later filter changes from
                    // the delayed selection return to it; the lookup searches only visible tabs
                    // and yields null when that tab is hidden.
                    _previousSelectedTabName = _appEnvironment.SelectedTabName;
                    SelectedTab = TabCollectionView.OfType<TabViewModelBase>().FirstOrDefault(t => t.DisplayName == _appEnvironment.SelectedTabName);
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged at debug level and the rest of the restore is abandoned.
                Log.DebugException("Exception occurred while restoring the application state", ex);
            }
        }

        internal void CloseAllNonModalWindows()
        {
            this._windowMgr.CloseAllNonModalWindows();
        }

        public void RefreshTab()
        {
            // Reruns the full selection handling with authorization, which also re-filters tabs
            // and restarts the change stream.
            this.HandleSiteSelectionChange();
        }
    }
}
