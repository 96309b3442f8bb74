/*
 * Maintains the list of remote systems shown when multiple sites are configured. The list is built
 * from the login configuration's sites, filtered and sorted for display, and each system is
 * connected or disconnected through the login service. Messenger messages drive most of the work:
 * a login or configuration save reloads the list, a lost connection marks the matching system as
 * errored, and a check request reconnects the listed systems. After each connect attempt settles,
 * the code checks whether any auto-connect system is still pending, and a throttled subject then
 * runs one time check across systems. A flag suppresses reloads while this class saves the
 * configuration itself.
 */
namespace Dranetia.Phoenix.UI.Prime.Systems
{
    using System;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Reactive.Concurrency;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading.Tasks;
    using System.Windows.Data;

    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;

    using Unity;
    using Unity.Resolution;

    using Dranetia.Phoenix.Common;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Interfaces;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Model;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.Shared.Util;
    using Dranetia.Phoenix.UI.Login;
    using Dranetia.Phoenix.UI.Login.Messages;
    using Dranetia.Phoenix.UI.Login.PostLoginChecks;
    using Dranetia.Phoenix.UI.Messages;
    using Dranetia.Phoenix.UI.Prime.Configuration;
    using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
    using Dranetia.Phoenix.UI.Util;
    using Dranetia.Phoenix.UI.Util.WindowManager;
    using Dranetia.Phoenix.UI.ViewModel;
    using Dranetia.Serenity;

    using SystemConfigurationModel = Dranetia.Phoenix.UI.Login.SystemConfigurationModel;

    public class SystemsListViewModel : SeViewModelBase
    {
        /// <summary>
        /// Receives a value each time no auto-connect system is still pending; the constructor
        /// throttles it so bursts of completions lead to one time check.
        /// </summary>
        private readonly ISubject<bool> _systemConnectedSubject;

        private ObservableCollection<SystemModel> _systems = new ObservableCollection<SystemModel>();
        private readonly ILoginManager _loginManager;
        private readonly IMessenger _messenger;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IUserLoginService _userLoginService;
        private readonly ICustomUiComponent _customUiComponent;
        private readonly ISecurityManager _securityManager;
        private readonly IVersionInformationProvider _versionInfoProvider;
        private readonly MonitorConfigRepository _monitorConfigRepository;
        /// <summary>
        /// True only while this class is saving the configuration itself; OnConfigurationSaved
        /// reads it to avoid rebuilding the list during its own saves.
        /// </summary>
        private bool _ignoreConfigurationUpdates;

        private CollectionView _systemsView;

        private static TimeSpan _FILTER_DELAY = TimeSpan.FromMilliseconds(250);
        private static readonly TimeSpan SYSTEM_CONNECTED_DELAY = TimeSpan.FromSeconds(4);
        /// <summary>
        /// FilterText changes refresh the view through this delayer, built with the 250 ms delay
        /// above, instead of refreshing directly.
        /// </summary>
        private ActionDelayer _filterDelayer = new ActionDelayer(_FILTER_DELAY, false, true);

        #region Constructor
        public SystemsListViewModel(
            ILoginManager loginManager,
            IMessenger messenger,
            IGlobalWindowManager globalWindowManager,
            IUserLoginService userLoginService,
            ICustomUiComponent customUiComponent,
            ISecurityManager securityManager,
            IVersionInformationProvider versionInfoProvider,
            MonitorConfigRepository monitorConfigRepository)
        {
            _loginManager = loginManager;
            _messenger = messenger;
            _globalWindowManager = globalWindowManager;
            _userLoginService = userLoginService;
            _customUiComponent = customUiComponent;
            _securityManager = securityManager;
            _versionInfoProvider = versionInfoProvider;
            _monitorConfigRepository = monitorConfigRepository;

            ClearFilterTextCommand = new RelayCommand(SystemsList_ClearFilterText);
            EditSystemConnectionCommand = new RelayCommand(
                                              EditSystemConfiguration,
                                              CanEditSystemConfiguration);
            RefreshSystemListCommand = new RelayCommand(ExecuteRefreshSystemListCommand);

            // The default view of Systems is what the UI binds to, so the filter and the ascending
            // Name sort set here apply to every display of the collection.
            SystemsView = (CollectionView)CollectionViewSource.GetDefaultView(Systems);
            SystemsView.Filter = OnFilter;
            SystemsView.SortDescriptions.Add(new SortDescription("Name", ListSortDirection.Ascending));

            // All four registrations are removed together by Cleanup through Unregister(this).
            _messenger.Register<UserLoginMessage>(this, OnUserLoggedIn);
            _messenger.Register<ConfigurationSavedMessage>(this, OnConfigurationSaved);
            _messenger.Register<ConnectionLostMessage>(this, OnConnectionLost);
            _messenger.Register<CheckConnectionMessage>(this, OnConnectionCheck);

            _systemConnectedSubject = new Subject<bool>();
            // Throttle emits only after 4 seconds pass with no new value, so several systems
            // finishing close together trigger one CheckTimeOnSystemsAsync call on the thread
            // pool; the boolean itself is ignored.
            _systemConnectedSubject
                .Throttle(SYSTEM_CONNECTED_DELAY)
                .ObserveOn(ThreadPoolScheduler.Instance)
                .Subscribe(connectionsAllAccountedFor => _userLoginService.CheckTimeOnSystemsAsync());
        }
        #endregion

        #region Commands

        public RelayCommand ClearFilterTextCommand { get; private set; }
        public RelayCommand EditSystemConnectionCommand { get; private set; }

        public RelayCommand RefreshSystemListCommand { get; private set; }

        #endregion

        #region Properties

        public System.Collections.ObjectModel.ObservableCollection<SystemModel> Systems
        {
            get
            {
                return _systems;
            }
        }

        public CollectionView SystemsView
        {
            get
            {
                return _systemsView;
            }
            private set
            {
                if (_systemsView != value)
                {
                    _systemsView = value;
                    NotifyPropertyChanged(nameof(SystemsView));
                }
            }
        }

        private string _filterText;

        public string FilterText
        {
            get
            {
                return _filterText;
            }

            set
            {
                // Skipping unchanged values avoids a redundant notification and a redundant filter
                // refresh.
                if (_filterText == value)
                {
                    return;
                }

                    _filterText = value;
                    // The hint text counts as empty, so the clear button stays hidden while the
                    // box only shows its placeholder.
                    ShowClearFilterButton = !string.IsNullOrEmpty(_filterText) && !string.Equals(_filterText, PhoenixStrings.SystemsListFilterHint);
                NotifyPropertyChanged(nameof(FilterText));

                _filterDelayer.Execute(() => { FilterCollection(); });
            }
        }

        private bool _showClearFilterButton;
        public bool ShowClearFilterButton
        {
            get
            {
                return _showClearFilterButton;
            }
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

        private SystemModel _selectedItem;
        public SystemModel SelectedItem
        {
            get
            {
                return _selectedItem;
            }

            set
            {
                _selectedItem = value;

                NotifyPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Because this handler is async void and nothing awaits it, failures are caught and logged
        /// here. Passing false builds the list only if it is still empty.
        /// </summary>
        private async void OnUserLoggedIn(UserLoginMessage userLoginMessage)
        {
            try
            {
                await LoadSystemsAsync(false);
            } catch (Exception ex) {
                Log.DebugException(ex);
            }
        }

        #endregion

        #region Methods
        public override void Cleanup()
        {
            // Unregistering first stops messages from reaching the view model while it is being
            // torn down.
            _messenger.Unregister(this);

            SystemsView = null;

            base.Cleanup();
        }

        /// <summary>
        /// Does nothing unless multiple sites are enabled. With reload false and a non-empty list,
        /// it only refreshes the view. Otherwise it disconnects every connected system one at a
        /// time, clears the list, and rebuilds it from the configured sites.
        /// </summary>
        public async Task LoadSystemsAsync(bool reload = true)
        {
            if (!_loginManager.ConfigurationModel.UseMultipleSites)
            {
                return;
            }

            Log.Debug($"{reload} {Systems.Count}");

            if (reload || Systems.Count == 0)
            {
                // A snapshot is taken before Clear so the old entries are still available for the
                // OriginalName matching below.
                var oldSystems = Systems.ToList();
                foreach (var oldSystem in oldSystems)
                {
                    if (oldSystem.ConnectionStatus == SystemConnectionState.Connected)
                    {
                        await DisconnectAsync(oldSystem);
                    }
                }

                Systems.Clear();

                foreach (Dranetia.Phoenix.UI.Login.SystemConfigurationModel site in _loginManager.ConfigurationModel.Sites)
                {
                    // Sites with an empty address, or with the local-workstation text as their
                    // address, are not listed.
                    if (!string.IsNullOrEmpty(site.ServerAddress) && !string.Equals(site.ServerAddress, PhoenixStrings.LocalWorkstationText))
                    {
                        var newSystem = site.ToSystemModel();
                        var node = oldSystems.FirstOrDefault(sys => sys.MatchesSite(newSystem));
                        if (node != null)
                        {
                            // OriginalName is carried over from the matching old entry, so it
                            // survives a rebuild of the list.
                            newSystem.OriginalName = node.OriginalName;
                        }

                        Systems.Add(newSystem);
                        if (newSystem.ConnectAutomatically)
                        {
                            // The connect task is passed to RunAsync rather than awaited, so the
                            // loop does not wait for one system's login, or its credential prompt,
                            // before adding the next.
                            ConnectAsync(newSystem).RunAsync();
                        }
                    }
                }
            }

            // Runs on every path, including when nothing was rebuilt, so the current filter and
            // sort are reapplied.
            SystemsView.Refresh();
        }

        /// <summary>
        /// A null isSelected is ignored. The auto-connect flag is updated before connecting or
        /// disconnecting, then copied to the matching configured site, and the configuration is
        /// saved only when the stored value differs.
        /// </summary>
        public async Task ToggleSystemConnectionAsync(SystemModel system, bool? isSelected)
        {
            Log.Debug($"{system?.Name} {isSelected}");

            if (system == null || !isSelected.HasValue)
            {
                return;
            }

            if (isSelected.Value)
            {
                system.ConnectAutomatically = true;
                await ConnectAsync(system);
            }
            else
            {
                system.ConnectAutomatically = false;
                await DisconnectAsync(system);
            }

            var configSite = _loginManager.ConfigurationModel.Sites.FirstOrDefault(site => site.MatchesSystemModel(system));
            if (configSite != null && configSite.ConnectAutomatically != isSelected.Value)
            {
                // The flag keeps this save from making OnConfigurationSaved disconnect and rebuild
                // the whole list.
                this._ignoreConfigurationUpdates = true;
                configSite.ConnectAutomatically = isSelected.Value;
                _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
                this._ignoreConfigurationUpdates = false;
            }
        }

        #region Commands
        private bool CanEditSystemConfiguration()
        {
            return true;
        }

        private void EditSystemConfiguration()
        {
            var viewModel = ViewModelLocator.LocateViewModel<ConfigureWorkstationWindowViewModel>();
            // Tab index 1 opens the configuration window on a specific tab rather than its default
            // one.
            viewModel.SelectedTabIndex = 1;
            _globalWindowManager.ShowConfigureWorkstationWindow(viewModel);
        }

        #region Handle External Events

        private void OnConfigurationSaved(ConfigurationSavedMessage msg)
        {
            // Example: while ToggleSystemConnectionAsync saves, the flag makes shouldReload false,
            // so LoadSystemsAsync(false) keeps the existing list and only refreshes the view.
            var shouldReload = (_loginManager.CurrentUser != null || _loginManager.ConfigurationModel.UseMultipleSites) && !this._ignoreConfigurationUpdates;
            LoadSystemsAsync(shouldReload).RunAsync();
        }

        private async void OnConnectionLost(ConnectionLostMessage msg)
        {
            // Systems are matched by exact equality between Address and the message's IpAddress.
            if (_loginManager.ConfigurationModel.UseMultipleSites && msg != null && !string.IsNullOrEmpty(msg.IpAddress))
            {
                var failedSystem = Systems.FirstOrDefault(s => s.Address == msg.IpAddress);
                if (failedSystem != null)
                {
                    await DisconnectAsync(failedSystem);
                    // This must follow DisconnectAsync, which always ends by setting Disconnected
                    // and would otherwise overwrite Error.
                    failedSystem.ConnectionStatus = SystemConnectionState.Error;
                }
                else
                {
                    Log.Warn($"Error locating system with Address {msg.IpAddress}.");
                }
            }
        }

        private async void OnConnectionCheck(CheckConnectionMessage msg)
        {
            if (msg == null || msg.Systems == null)
            {
                return;
            }

            // Systems are reconnected one after another, matched by exact address; entries with no
            // matching system are skipped.
            foreach (var system in msg.Systems)
            {
                var sys = Systems.FirstOrDefault(s => s.Address == system.Address);
                if (sys != null)
                {
                    await ConnectAsync(sys);
                }
            }
        }
        #endregion

        private void ExecuteRefreshSystemListCommand()
        {
            LoadSystemsAsync().RunAsync();
        }

        #endregion

        #region Authentication Methods

        /// <summary>
        /// If the credential prompt is cancelled, the system is left CredentialsFailed and the time
        /// check is still given a chance to fire. Otherwise the status becomes Connecting and the
        /// login callback picks success or failure handling. Credentials that the user chose not to
        /// save are wiped in finally, whatever the outcome.
        /// </summary>
        private async Task ConnectAsync(SystemModel system)
        {
            var tempCredentials = false;
            try
            {
                tempCredentials = PromptForPasswordIfNeeded(system);
            } catch (OperationCanceledException)
            {
                // A CredentialsFailed system no longer counts as pending, so it cannot block the
                // time-check signal.
                CheckAllSystemsTime();
                return;
            }

            system.ConnectionStatus = SystemConnectionState.Connecting;
            try
            {
                await _userLoginService.AttemptLogin(system,
                    (success, callbackParams) => success ? ConnectSucceeded(system, callbackParams) : ConnectFailed(system, callbackParams));
            }
            catch (Exception e)
            {
                Log.DebugException(e);
                system.ConnectionStatus = SystemConnectionState.Error;
                CheckAllSystemsTime();
            }
            finally
            {
                if (tempCredentials)
                {
                    system.Username = null;
                    system.Password = null;
                }
            }
        }

        /// <summary>
        /// The status becomes Connected before the post-login checks run, and a failing check is
        /// only logged. Name and SystemId are then taken from the system reported by the server.
        /// </summary>
        private async Task ConnectSucceeded(SystemModel system, LoginCallbackParams callbackParams)
        {
            system.ConnectionException = null;
            system.ConnectionStatus = SystemConnectionState.Connected;

            try
            {
                var checker = ViewModelLocator.Container.Resolve<PostLoginChecksRunner>();
                await checker.Run(callbackParams.SerenitySystem, system.Address);
            } catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            system.Name = callbackParams.SerenitySystem.Name;
            system.SystemId = callbackParams.SerenitySystem.ID;

            await _userLoginService.ConnectToSystemSucceeded(system);

            CheckAllSystemsTime();
        }

        /// <summary>
        /// The status comes from the callback. A Disconnected result also turns auto-connect off;
        /// otherwise CheckAllSystemsTime would treat the system as pending indefinitely and never
        /// send its signal.
        /// </summary>
        private Task ConnectFailed(SystemModel system, LoginCallbackParams callbackParams)
        {
            system.ConnectionException = callbackParams.Exception;
            system.ConnectionStatus = callbackParams.SystemConnectionState;

            if (system.ConnectionStatus == SystemConnectionState.Disconnected)
            {
                system.ConnectAutomatically = false;
            }

            CheckAllSystemsTime();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Example: three auto-connect systems, two Connected and one Connecting, send nothing;
        /// once the third ends as Connected, Error or CredentialsFailed, true is pushed. Systems
        /// without auto-connect are ignored.
        /// </summary>
        private void CheckAllSystemsTime()
        {
            if (!Systems.Any(s => s.ConnectAutomatically &&
            (s.ConnectionStatus == SystemConnectionState.Disconnected || s.ConnectionStatus == SystemConnectionState.Connecting)))
            {
                _systemConnectedSubject.OnNext(true);
            }
        }

        /// <summary>
        /// Logout failures are logged but not rethrown, and the status is set to Disconnected in
        /// every case.
        /// </summary>
        public async Task DisconnectAsync(SystemModel system)
        {
            try
            {
                await _userLoginService.AttemptLogout(system);
                await _userLoginService.DisconnectToSystemSucceeded(system);
            } catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            system.ConnectionStatus = SystemConnectionState.Disconnected;
        }

        /// <summary>
        /// Prompts only when the username or password is blank. A cancelled or closed dialog marks
        /// the system CredentialsFailed and throws OperationCanceledException. Saved credentials
        /// are written to the matching site under the ignore flag; otherwise it returns true so
        /// ConnectAsync clears them after use.
        /// </summary>
        public bool PromptForPasswordIfNeeded(SystemModel system)
        {
            var isTempCredentials = false;
            if (string.IsNullOrWhiteSpace(system.Username) || string.IsNullOrWhiteSpace(system.Password))
            {
                var param = new ParameterOverride("systemName", system.Address);
                var credentialsDialog = ViewModelLocator.LocateViewModel<UserCredentialsWindowViewModel>(param);
                var isLoginSuccessful = _globalWindowManager.ShowUserCredentialsDialog(credentialsDialog);
                if (isLoginSuccessful == null || !isLoginSuccessful.Value)
                {
                    system.ConnectionStatus = SystemConnectionState.CredentialsFailed;
                    throw new OperationCanceledException();
                }

                system.Username = credentialsDialog.Username;
                system.Password = credentialsDialog.Password;

                if (credentialsDialog.SaveCredentials)
                {
                    var node = _loginManager.ConfigurationModel.Sites.FirstOrDefault(site => site.MatchesSystemModel(system));
                    if (node != null)
                    {
                        this._ignoreConfigurationUpdates = true;
                        node.UserName = system.Username;
                        node.UserPassword = system.Password;
                        _loginManager.SaveConfiguration(_loginManager.ConfigurationModel);
                        this._ignoreConfigurationUpdates = false;
                    }
                }
                else
                {
                    isTempCredentials = true;
                }
            }

            return isTempCredentials;
        }
        #endregion

        private void SystemsList_ClearFilterText()
        {
            FilterText = null;
        }

        private void FilterCollection()
        {
            SystemsView?.Refresh();
        }

        /// <summary>
        /// Items that are not SystemModel instances, and any text that is empty or equals the hint,
        /// let every item through. Otherwise an item is kept when its Name or Address contains the
        /// text, ignoring case, so "lab" matches a system named "Lab-2".
        /// </summary>
        private bool OnFilter(object item)
        {
            var itemSystem = item as SystemModel;

            if (itemSystem == null)
            {
                return true;
            }

            if (FilterText.IsNullOrEmpty() || FilterText.Equals(PhoenixStrings.SystemsListFilterHint))
            {
                return true;
            }

            var comparison = StringComparison.CurrentCultureIgnoreCase;
            // A null Name or Address gives a null index, and null >= 0 is false, so that field
            // simply does not match.
            if (itemSystem.Name?.IndexOf(_filterText, comparison) >= 0 || itemSystem.Address?.IndexOf(_filterText, comparison) >= 0)
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
