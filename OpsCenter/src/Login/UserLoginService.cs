/*
 * Manages login, logout and post-login steps for systems held in a repository's connection store.
 * AttemptLogin adds a connection and then takes one of four paths: it drops the connection when
 * the system is unlicensed, stops at a decoder dialog when a V_xPro license meets enhanced
 * decoders, reports the user when one is returned, or reports the failure. The caller learns the
 * outcome through a callback that gets a success flag and a connection state.
 * LoginToServerSucceeded then stores the system and user in the security manager, broadcasts
 * messages and asks the maintenance service to restart VNC. Certificate checks per site are
 * rebuilt at construction and on every ConfigurationSavedMessage, and CheckTimeOnSystemsAsync
 * shows a dialog for connected systems whose clocks differ too much from the workstation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.UI.Login.Messages;
using Dranetia.Phoenix.UI.Properties;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using CommonServiceLocator;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Communication.Client;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Util;
using Communication.Services;
using System.Threading.Tasks;
using System.Net.Http;
using Dranetia.Phoenix.UI.Dialogs;
using Dranetia.Phoenix.UI.Login.TimeSyncWarning;
using System.Collections.Concurrent;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;

namespace Dranetia.Phoenix.UI.Login
{
    public class UserLoginService : UserLoginServiceBase, IUserLoginService
    {
        /// <summary>
        /// Compared with the HResult of the innermost exception of a failed login; a match makes
        /// AttemptLogin report Unknown instead of Disconnected.
        /// </summary>
        private const int CERTIFICATE_ERROR = -2146233087;
        private readonly ISerRepository _repository;
        private readonly ILoginManager _loginManager;
        private readonly ISecurityManager _securityManager;
        private readonly IServiceClientFactory<IMaintenanceService> _maintenanceServiceFactory;
        private readonly IMessenger _messenger;
        private readonly IDecoderFactory _decoderFactory;
        private readonly IDispatcher _dispatcher;
        private readonly INtpHelper _ntpHelper;
        /// <summary>
        /// Backing field for LoginAttemptInProgress; it is set at the start of each AttemptLogin
        /// overload and cleared in their finally blocks.
        /// </summary>
        private bool _loginAttemptInProgress;

        public UserLoginService(
            ISerRepository repository,
            ILoginManager loginManager,
            ISecurityManager securityManager,
            IServiceClientFactory<IMaintenanceService> maintenanceServiceFactory,
            IMessenger messenger,
            IDecoderFactory decoderFactory,
            IDispatcher dispatcher,
            ICommonGlobalWindowManager commonGlobalWindowManager,
            INtpHelper ntpHelper)
            : base(dispatcher, commonGlobalWindowManager)
        {
            _repository = repository;
            _loginManager = loginManager;
            _securityManager = securityManager;
            _maintenanceServiceFactory = maintenanceServiceFactory;
            _messenger = messenger;
            _decoderFactory = decoderFactory;
            _dispatcher = dispatcher;
            _ntpHelper = ntpHelper;

            // Registers on Messenger.Default, not on the injected _messenger, so saving the
            // configuration rebuilds the certificate checks for the new site list.
            Messenger.Default.Register<ConfigurationSavedMessage>(this, ConfigurationSavedMessageReceived);
            // Runs during construction, so building this service can trigger LoadConfiguration
            // when no sites are loaded yet.
            InitSystemsCertificateCheck();
        }

        /// <summary>
        /// Hands the server certificate to the security manager, where the rest of the application
        /// reads it.
        /// </summary>
        public override void CacheServerCertificate(System.Security.Cryptography.X509Certificates.X509Certificate certificate)
        {
            _securityManager.ServerCertificate = certificate;
        }

        /// <summary>
        /// Loads the configuration only when the model, its site list or every site is missing,
        /// then passes each configured site's address and insecure-certificate flag to
        /// AddOrUpdateCertificateCheck.
        /// </summary>
        private void InitSystemsCertificateCheck()
        {
            if (_loginManager.ConfigurationModel?.Sites?.Any() != true) {
                _loginManager.LoadConfiguration();
            }

            foreach (var site in _loginManager.ConfigurationModel.Sites) {
                AddOrUpdateCertificateCheck(site.ToSystemModel(), site.ServerAddress, site.WarnOnInsecureCertificate);
            }
        }

        private void ConfigurationSavedMessageReceived(ConfigurationSavedMessage obj)
        {
            InitSystemsCertificateCheck();
        }

        /// <summary>
        /// Changes go through the base class's Set, so bindings can follow whether a login is
        /// running.
        /// </summary>
        public bool LoginAttemptInProgress {
            get { return _loginAttemptInProgress; }
            private set { Set(ref _loginAttemptInProgress, value); }
        }

        /// <summary>
        /// Logs out of just this system and announces the disconnect; any failure is logged and
        /// swallowed, and the status ends as Unknown either way.
        /// </summary>
        public async Task DisconnectAsync(SystemModel system)
        {
            try {
                await AttemptLogout(system);
                await DisconnectToSystemSucceeded(system);
            }
            catch (Exception ex) {
                Log.DebugException(ex);
            }
            system.ConnectionStatus = SystemConnectionState.Unknown;
        }

        /// <summary>
        /// Every path except the V_xPro decoder dialog calls the callback before returning. On the
        /// dialog path the callback runs later, from whichever dialog button the user presses.
        /// </summary>
        public async Task AttemptLogin(SystemModel site, Func<bool, LoginCallbackParams, Task> callback)
        {
            LoginAttemptInProgress = true;

            Exception exception = null;
            bool success = false;

            try {
                ISerSystem serenitySystem = null;
                // Clears HasWarned for this address so a certificate warning can be shown again
                // during this attempt.
                ResetCertificateWarning(site);
                try {
                    // A failure here leaves serenitySystem null, so the licensing and user steps
                    // are skipped and the exception is reported at the end.
                    serenitySystem = await _repository.ConnectionStore.AddConnection(site, _loginManager.GetWorkstationId());
                }
                catch (Exception ex)
                {
                    Log.DebugException(ex);
                    exception = ex;
                }

                if (serenitySystem != null)
                {
                    try
                    {
                        site.SystemId = serenitySystem.ID;

                        // An unlicensed system still gets its SystemId set above and is reported
                        // back as Disconnected with the system attached, but without a user; its
                        // session is dropped, as DisconnectSystem does.
                        if (serenitySystem.IsLicensed == false)
                        {
                            _repository.ConnectionStore.RemoveConnection(serenitySystem.ID);
                            await callback(success, new LoginCallbackParams(serenitySystem, null, null, SystemConnectionState.Disconnected));
                            return;
                        }

                        // The V_xPro decoder check runs only while the Vxpddebug setting is false;
                        // when it returns true the dialog now owns the rest of the login.
                        if (Settings.Default.Vxpddebug == false &&
                            await CheckForEnhancedDecodersAndVxPro(serenitySystem, callback) == true)
                        {
                            return;
                        }

                        var serUser = await serenitySystem.GetUserAsync();
                        if (serUser != null)
                        {
                            success = true;
                            // Cleared before the callback runs, so the callback already sees that
                            // no login is in progress.
                            LoginAttemptInProgress = false;
                            await callback(success, new LoginCallbackParams(serenitySystem, serUser, null, SystemConnectionState.Connected));
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException(ex);
                        exception = ex;
                    }
                }
            }
            finally {
                LoginAttemptInProgress = false;
            }

            var connectionStatus = SystemConnectionState.Disconnected;
            // For example, a failure whose innermost exception carries CERTIFICATE_ERROR gives
            // Unknown, while any other exception, or a system that returned no user, gives
            // Disconnected.
            if (exception != null && exception.GetBaseException().HResult == CERTIFICATE_ERROR) {
                connectionStatus = SystemConnectionState.Unknown;
            }

            // System and user are both null here, even when a connection was added but
            // GetUserAsync returned null.
            await callback(success, new LoginCallbackParams(null, null,  exception, connectionStatus));
        }

        /// <summary>
        /// Looks the check up by site.Address; when no check is registered for that address nothing
        /// changes.
        /// </summary>
        private void ResetCertificateWarning(SystemModel site)
        {
            Shared.Util.CertificateCheck certificateCheck;
            if (SystemsCertificateCheck.TryGetValue(site.Address, out certificateCheck)) {
                certificateCheck.HasWarned = false;
            }
        }

        /// <summary>
        /// The result starts as true and is overwritten with the user's answer by the action run
        /// through the dispatcher, where the dialog is shown.
        /// </summary>
        protected override bool CanProceedInsecureConnection(string serverAddress)
        {
            // Ask user if it can proceed with insecure connection
            bool result = true;
            IGlobalWindowManager globalWindowManager = ServiceLocator.Current.GetInstance<IGlobalWindowManager>();
            CertificateWarningDialogViewModel viewModel = new CertificateWarningDialogViewModel();
            viewModel.System = serverAddress;
            _dispatcher.Dispatch(() =>
            {
                result = globalWindowManager.ShowCertificateWarningDialog(viewModel);
            });

            return result;
        }

        /// <summary>
        /// Action of the dialog's cancel button: drops the connection and reports failure with the
        /// system attached and state Unknown.
        /// </summary>
        private async Task DisconnectSystem(ISerSystem serenitySystem, Func<bool, LoginCallbackParams, Task> callback)
        {
            _repository.ConnectionStore.RemoveConnection(serenitySystem.ID);
            await callback(false, new LoginCallbackParams(serenitySystem, null, null, SystemConnectionState.Unknown));
        }

        /// <summary>
        /// Action of the dialog's confirm button: removes every enhanced decoder, then completes
        /// the login as a success with the system's user and state Connected.
        /// </summary>
        private async Task DisconnectAllDecoders(ISerSystem serenitySystem, Func<bool, LoginCallbackParams, Task> callback,
            IGlobalWindowManager globalWindowManager)
        {
            await _decoderFactory.RemoveAllEnhancedDecoders();
            var serUser = await serenitySystem.GetUserAsync();
            await callback(true, new LoginCallbackParams(serenitySystem, serUser, null, SystemConnectionState.Connected));
        }

        /// <summary>
        /// Builds a SystemModel from the current configured site, fills in the user name and masked
        /// password, and delegates to the SystemModel overload. The callback is called here only
        /// when building the model or the delegated call throws, and then with state Disconnected.
        /// </summary>
        public async Task AttemptLogin(string userName, IHaveMaskedText passwordProvider, Func<bool,LoginCallbackParams, Task> callback)
        {
            LoginAttemptInProgress = true;

            Exception exception = null;
            try
            {
                var site = _loginManager.ConfigurationModel.CurrentSite.ToSystemModel();
                site.Password = passwordProvider.MaskedText;
                site.Username = userName;
                await AttemptLogin(site, callback);
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
                exception = ex;
            }
            finally
            {
                // The delegated call has already cleared the flag in its own finally block; this
                // also covers a failure that happens before that call starts.
                LoginAttemptInProgress = false;
            }
            
            if (exception != null)
            {
                await callback(false, new LoginCallbackParams(null, null, exception, SystemConnectionState.Disconnected));
            }
        }

        /// <summary>
        /// Failures while storing system and user in the security manager are only logged, so the
        /// login message below is still sent.
        /// </summary>
        public async Task LoginToServerSucceeded(ISerSystem serSystem, ISerUser serUser)
        {
            try
            {
                _securityManager.SerSystem = serSystem;
                _securityManager.SerUser = serUser;
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            // UserLoginMessage goes through the injected messenger.
            _messenger.Send(new UserLoginMessage(serSystem, serUser));

            // Matches the connected site by address (the host of the system's base URI), ignoring case, and by
            // port. If there is no match, no connection-changed message is sent, but TightVNC is still restarted.
            var site = _repository
                .ConnectionStore
                .GetConnectedSites()
                .FirstOrDefault(sys => 
                string.Equals(sys.Address, new Uri(serSystem.SerBaseURI).Host, 
                StringComparison.CurrentCultureIgnoreCase) 
                && sys.Port == serSystem.SerBasePort);

            if (site != null)
            {
                site.ConnectionStatus = SystemConnectionState.Connected;
                // Started without awaiting; ConnectToSystemSucceeded sends its message
                // synchronously and returns a completed task.
                ConnectToSystemSucceeded(site).RunAsync();
            }

            // Waits only for the VNC restart; with one task this is the same as awaiting it
            // directly.
            await Task.WhenAll(new[] { RestartTightVncServer() });
        }

        /// <summary>
        /// Sends the change message with only ConnectedSystem filled in, and completes
        /// synchronously.
        /// </summary>
        public Task ConnectToSystemSucceeded(SystemModel site)
        {
            _messenger.Send(new SystemConnectionChangedMessage { ConnectedSystem = site });
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sends the change message with only DisconnectedSystem filled in, and completes
        /// synchronously.
        /// </summary>
        public Task DisconnectToSystemSucceeded(SystemModel site)
        {
            _messenger.Send(new SystemConnectionChangedMessage { DisconnectedSystem = site });
            return Task.CompletedTask;
        }

        private async Task RestartTightVncServer()
        {
            try
            {
                // The maintenance call runs through Task.Run on the thread pool, and its boolean
                // result decides between a debug and a warning log entry.
                if (await Task.Run(() => _maintenanceServiceFactory.Run(s => s.RestartVncService())))
                {
                    Log.Debug("Restarted TightVNC Server.");
                }
                else
                {
                    Log.Warn("Failed to restart TightVNC Server.");
                }
            }
            catch (Exception)
            {
                // Any exception is logged as a warning and not rethrown, so a failed restart never
                // fails the login.
                Log.Warn("Could not restart TightVNC. This should only happen when running without the Communication service installed!");
            }
        }

        /// <summary>
        /// With a site, only that connection is removed, and its status and messages are left to
        /// the caller, as DisconnectAsync does. Without one, every connected site is removed, set
        /// to Unknown and announced as disconnected. Repository data is cleared in both cases.
        /// </summary>
        public Task AttemptLogout(SystemModel site = null)
        {
            if (site != null)
            {
                _repository.ConnectionStore.RemoveConnection(site);
            }
            else
            {
                foreach (var conSite in _repository.ConnectionStore.GetConnectedSites())
                {
                    _repository.ConnectionStore.RemoveConnection(conSite);
                    conSite.ConnectionStatus = SystemConnectionState.Unknown;
                    DisconnectToSystemSucceeded(conSite);
                }
            }

            _repository.ClearData();
            return Task.CompletedTask;
        }

        /// <summary>
        /// No dialog is shown when every system is within range or none could be checked.
        /// </summary>
        public async Task CheckTimeOnSystemsAsync()
        {
            var systemsOutOfSync = await GetSystemsOutOfSync();

            if (systemsOutOfSync.Any())
            {
                // Joins connected sites to the out-of-sync results by SystemId. For example, sites
                // with ids 1 and 2 and a single result for id 2 with a five-minute offset give one
                // model for site 2 carrying five minutes.
                var timeSyncWarningModels = _repository.ConnectionStore.GetConnectedSites()
                    .Where(site => systemsOutOfSync.Any(sys => sys.Item1.ID == site.SystemId))
                    .ToList()
                    .Select(sm => new TimeSyncWarningModel(
                        sm.Name,
                        sm.Address,
                        systemsOutOfSync.FirstOrDefault(t => t.Item1.ID == sm.SystemId).Item2))
                    .ToList();

                var dialogVm = new TimeSyncWarningDialogViewModel(timeSyncWarningModels);
                var globalWindowManager = ServiceLocator.Current.GetInstance<IGlobalWindowManager>();
                
                // The dialog is created through the dispatcher, centered on the screen.
                _dispatcher.Dispatch(() =>
                {
                    globalWindowManager.ShowDialog<TimeSyncWarningDialog>(
                        dialogVm,
                        startupLocation: WindowStartupLocation.CenterScreen);
                });
            }
        }

        private async Task<IList<Tuple<ISerSystem, TimeSpan>>> GetSystemsOutOfSync()
        {
            var connectedSystems = _repository.ConnectionStore.GetConnectedSystems();
            // A SynchronizedCollection because checks run through ParallelForEachAsync and can add
            // results at the same time; the copy returned is a plain list.
            IList<Tuple<ISerSystem, TimeSpan>> systemsOutOfSync = new SynchronizedCollection<Tuple<ISerSystem, TimeSpan>>();

            await connectedSystems.ParallelForEachAsync(sys => CheckTimeOnSystemAsync(sys, systemsOutOfSync), 16);

            return systemsOutOfSync.ToList();
        }

        /// <summary>
        /// A null system is skipped, and any exception is logged here, so one unreachable system
        /// does not stop ParallelForEachAsync or the checks of the others.
        /// </summary>
        private async Task CheckTimeOnSystemAsync(ISerSystem serSystem, IList<Tuple<ISerSystem, TimeSpan>> systemsOutOfSync)
        {
            try
            {
                if (serSystem != null)
                {
                    var timeOffset = await serSystem.GetServerTimeDifferenceFromWorkstationTime();

                    // A null offset means the time could not be read, and it is skipped. The
                    // comparison uses the size of the offset, so a clock running behind is caught
                    // as well as one running ahead.
                    if (timeOffset != null && timeOffset.Value.Duration() >= SerSystemExtensions.MAX_TIME_DIFFERENCE)
                    {
                        // The offset keeps its sign, so the dialog can show whether the server is
                        // ahead of or behind the workstation.
                        systemsOutOfSync.Add(new Tuple<ISerSystem, TimeSpan>(serSystem, timeOffset.Value));
                    }
                }
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }
        }

        /// <summary>
        /// Returns true only when the license is V_xPro and the decoder factory reports enhanced
        /// decoders. In that case a confirmation dialog takes over the login, and its buttons later
        /// call DisconnectAllDecoders or DisconnectSystem. A failed license read returns false, so
        /// the login goes on.
        /// </summary>
        private async Task<bool> CheckForEnhancedDecodersAndVxPro(ISerSystem serenitySystem,
                                                                    Func<bool, LoginCallbackParams, Task> callback)
        {
            ISerLicense serLicense = null;
            try {
                serLicense = await serenitySystem.GetLicenseAsync();
            } catch (Exception ex) {
                Log.DebugException(ex);
                return false;
            }

            if (serLicense != null && serLicense.System_Type == Dranetia.Serenity.Enums.SystemType.V_xPro &&
                _decoderFactory.HasEnhancedDecoders)
            {
                IGlobalWindowManager globalWindowManager = ServiceLocator.Current.GetInstance<IGlobalWindowManager>();
                // The confirm button finishes the login as Connected after removing the decoders;
                // the cancel button drops the connection and reports Unknown.
                globalWindowManager?.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.NoEnhancedDecodersWithProTitle,
                        PhoenixStrings.NoEnhancedDecodersWithProText,
                        525,
                        new DialogButtonModel(PhoenixStrings.YesDisconnectDecoders,
                                              new StrongActionRelayCommand(async () => await DisconnectAllDecoders(serenitySystem, callback, globalWindowManager))),
                        new DialogButtonCancel(PhoenixStrings.NoDoNotUseVxProButtonLabel,
                                               new StrongActionRelayCommand(async () => await DisconnectSystem(serenitySystem, callback)))));

                return true;
            }

            return false;
        }
    }
}
