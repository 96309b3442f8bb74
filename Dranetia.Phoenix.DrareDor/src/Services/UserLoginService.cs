/*
 * Keeps the logged-in session state for the desktop client. That state is the auth token from the
 * gRPC login, the current user, and whether a workstation account has replaced the default
 * credentials. Startup goes through AttemptLoginAndStartApplication, which tries the default
 * workstation login and then starts the app, shows the login window or shuts down. Logout clears
 * the token, signs out of Serenity and notifies the cache manager. Connection loss either closes
 * the main window or clears the token and returns to login. It also seeds and answers the per-site
 * insecure certificate checks kept by the base class, prompting the user only for the selected
 * site.
 */
using GalaSoft.MvvmLight.Threading;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.DrareDor.Login;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.Shared.Util;
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Service to maintain ui state across a logged in session
    /// </summary>
    public class UserLoginService : UserLoginServiceBase, IUserLoginService
    {
        public UserLoginService(IGlobalWindowManager windowMgr, IGrpcClientService grpcClient, ISerenityClientService serenityClientService,
            IAppEnvironment appEnvironment, ICacheManager cacheManager, ISiteListManager siteManager, IDispatcher dispatcher, ISecurityManager securityManager, ISchedulerFactory schedulerFactory)
        {
            _windowMgr = windowMgr;
            _grpcClient = grpcClient;
            // Fields initialize before the constructor body runs, so the gRPC client starts
            // against the server address of the initial ConfigurationModel created by the field
            // initializer.
            _grpcClient.Start(this.CurrentConfiguration.ServerAddress);
            _serenityClientService = serenityClientService;
            _appEnvironment = appEnvironment;
            _cacheManager = cacheManager;
            _siteManager = siteManager;
            _dispatcher = dispatcher;
            _securityManager = securityManager;
            _schedulerFactory = schedulerFactory;
        }

        /// <summary>
        /// Caches server certificate in <see cref="_securityManager"/>
        /// </summary>
        /// <inheritdoc/>
        public override void CacheServerCertificate(X509Certificate certificate)
        {
            _securityManager.ServerCertificate = certificate;
        }

        /// <summary>
        /// Seeds the <see cref="UserLoginServiceBase._insecureConnectionResultMap"/> from <see cref="SiteListManager.MasterList"/> before login attempt and before vx toolbox login.
        /// </summary>
        /// <inheritdoc/>
        public void InitSystemsCertificateCheck()
        {
            foreach (var site in _siteManager.MasterList)
            {
                // Sites without an address are skipped and get no certificate check entry.
                if (!string.IsNullOrEmpty(site.Address))
                {
                    AddOrUpdateCertificateCheck(site, site.Address, site.WarnOnInsecureCertificate);
                }
            }
        }

        /// <summary>
        /// Refreshes the certification state for a given <paramref name="serverAddress"/>. 
        /// Use this method to refresh persisted state of which server is or is not secure.
        /// </summary>
        /// <inheritdoc/>
        public void RefreshCertification(string serverAddress)
        {
            Refresh(serverAddress);
        }

        #region Properties

        private ConfigurationModel _configurationModel = new ConfigurationModel();
        public ConfigurationModel CurrentConfiguration
        {
            get => _configurationModel;
            set => Set(ref _configurationModel, value);
        }

        public string AuthToken
        {
            get => _authToken;
            private set => Set(ref _authToken, value);
        }

        public bool IsUserLoggedIn
        {
            // Logged in means a token exists and HasValue holds for it; a null token reads as
            // logged out.
            get => AuthToken?.HasValue() ?? false;
        }

        public bool IsWorkstationAccountCreated
        {
            get => _isWorkstationAccountCreated;
            set => Set(ref _isWorkstationAccountCreated, value);
        }

        private UserModel _currentUserInfo = new UserModel();
        public UserModel CurrentUserInfo
        {
            get => _currentUserInfo;
            private set => Set(ref _currentUserInfo, value);
        }

        /// <summary>
        /// With no selected site, the check runs against an empty address.
        /// </summary>
        public bool InsecureServerWarningResult => CheckInsecureWarningResult(_siteManager?.SelectedSite?.Address ?? string.Empty);

        #endregion Properties

        #region Methods

        /// <summary>
        /// Failures clear the token and show an error dialog instead of throwing, so callers learn
        /// the outcome from IsUserLoggedIn. The username is recorded only when the gRPC login
        /// returns without throwing.
        /// </summary>
        public async Task Login(UserModel userInfo, string password)
        {
            try
            {
                AuthToken = await _grpcClient.Login(userInfo.Username, password);
                this.CurrentUserInfo.Username = userInfo.Username;
            }
            catch (GrpcException ex)
            {
                AuthToken = null;
                Log.Error("Login failed", ex);
                HandleLogingRPCException(ex);
            }
            catch (Exception ex)
            {
                AuthToken = null;
                Log.Error("Login failed", ex);

                _windowMgr.ShowErrorDialog(PhoenixStrings.ConnectionFailedTitle, PhoenixStrings.UnknownConnectionFailedMessage);
            }
        }

        /// <summary>
        /// Tries the built-in workstation credentials. An UNAUTHENTICATED reply is taken to mean a
        /// workstation account already exists, so it returns WORK_STATION_ACCOUNT_CREATED without
        /// showing an error. Other failures show a dialog and return FAILED.
        /// </summary>
        public async Task<WorkstationDefaultLoginStatus> DefaultLogin()
        {
            try
            {
                AuthToken = await _grpcClient.Login(_appEnvironment.DefaultWorkstationUsername, _appEnvironment.DefaultWorkstationPassword);
                this.CurrentUserInfo.Username = _appEnvironment.DefaultWorkstationUsername;
            }
            catch (GrpcException ex)
            {
                AuthToken = null;
                Log.Error("Default Login failed", ex);
                if (ex.GrpcResponseStatus == GrpcResponseStatus.UNAUTHENTICATED)
                {
                    // Writing the field directly means no property change notification is raised
                    // for IsWorkstationAccountCreated.
                    _isWorkstationAccountCreated = true;
                    return WorkstationDefaultLoginStatus.WORK_STATION_ACCOUNT_CREATED;
                }
                HandleLogingRPCException(ex);
                return WorkstationDefaultLoginStatus.FAILED;
            }
            catch (Exception ex)
            {
                AuthToken = null;
                Log.Error("Default Login failed", ex);
                _windowMgr.ShowErrorDialog(PhoenixStrings.ConnectionFailedTitle, PhoenixStrings.UnknownConnectionFailedMessage);
                return WorkstationDefaultLoginStatus.FAILED;
            }
            return WorkstationDefaultLoginStatus.DEFAULT_LOGIN;
        }

        /// <summary>
        /// The login window is shown only when PerformLogout returns true, and the given window is
        /// closed through the callback passed to ShowLoginWindow.
        /// </summary>
        public void Logout(ICloseable window)
        {
            if (_windowMgr.PerformLogout(new AsyncDelegateCommand(ExecuteLogout)))
            {
                _windowMgr.ShowLoginWindow(() =>
                {
                    window.Close();
                });
            }
        }

        /// <summary>
        /// Prompt for certificate/security warning if required.
        /// If current <paramref name="serverAddress"/> is not the <see cref="SiteListManager.SelectedSite"/> return true.
        /// Otherwise, prompt warning dialog on UI thread.
        /// </summary>
        /// <inheritdoc/>
        protected override bool CanProceedInsecureConnection(string serverAddress)
        {
            // serverAddress must not be null, since Equals is called on it; any address other than
            // the selected site proceeds without a prompt.
            if (!serverAddress.Equals(_siteManager?.SelectedSite?.Address))
            {
                return true;
            }

            // The dialog auto-dismisses after 30 seconds and offers Continue and Disconnect, with
            // Disconnect as the default cancel button.
            var dialogViewModel = new AutoDismissConfirmationViewModel(PhoenixStrings.CertificateWarningTitle + " " + serverAddress,
                PhoenixStrings.CertificateWarningText, TimeSpan.FromSeconds(30), _schedulerFactory,
                new DialogButtonModel(PhoenixStrings.ContinueConnectingText), new DialogButtonDefaultCancel(PhoenixStrings.DisconnectText))
            {
                DialogStatus = DialogStatus.OPENED
            };
            // The dialog is shown through the dispatcher so it runs on the UI thread. A null
            // result counts as false, so the connection does not proceed.
            var result = _dispatcher.Dispatch(() => _windowMgr.ShowAutoDismissConfirmationDialog(dialogViewModel));
            return result.GetValueOrDefault();
        }
        #endregion //Methods

        #region Implementation

        /// <summary>
        /// Each step runs even if the one before it fails. The token is cleared in finally whatever
        /// the gRPC logout does. Serenity logout errors are only logged at debug level. The cache
        /// manager is told about the logout last.
        /// </summary>
        private async Task ExecuteLogout()
        {
            try
            {
                await _grpcClient.Logout();
            }
            catch (Exception ex)
            {
                Log.Error("Failed to logout", ex);
            }
            finally
            {
                AuthToken = null;
            }

            try
            {
                await _serenityClientService.Logout();
            }
            catch (Exception ex)
            {
                Log.DebugException(ex);
            }

            _cacheManager.OnUserLoggedOut();
        }

        /// <summary>
        /// The flag makes a nested call during handling return at once, and finally resets it. With
        /// no workstation account created (isAppOwner), the main window is simply closed. Otherwise
        /// the token is cleared and the login window replaces the main window.
        /// </summary>
        public void HandleLogoutOrUnavailableException()
        {
            if (_handldingLogoutOrUnavailableException)
            {
                return;
            }

            _handldingLogoutOrUnavailableException = true;

            try
            {
                // Captured before HandleConnectionFailure runs, so the window closed later is the
                // one that was main when handling began.
                Window currentMainWin = Application.Current.MainWindow;
                bool isAppOwner = !this.IsWorkstationAccountCreated;

                _windowMgr.HandleConnectionFailure(isAppOwner);

                if (isAppOwner)
                {
                    currentMainWin.Close();
                }
                else
                {
                    AuthToken = null;

                    _windowMgr.ShowLoginWindow(() =>
                    {
                        currentMainWin.Close();
                    });
                }
            }
            finally
            {
                _handldingLogoutOrUnavailableException = false;
            }
        }

        public void PasswordChanged(string newAuthToken)
        {
            AuthToken = newAuthToken;
        }

        /// <summary>
        /// UNAVAILABLE and any unlisted status show the same connection-failed dialog; only
        /// UNAUTHENTICATED shows the login-failed dialog.
        /// </summary>
        public void HandleLogingRPCException(GrpcException ex)
        {
            switch (ex.GrpcResponseStatus)
            {
                case GrpcResponseStatus.UNAVAILABLE:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.ConnectionFailedTitle, PhoenixStrings.ConnectionFailedMessage);
                    break;
                case GrpcResponseStatus.UNAUTHENTICATED:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.LoginFailedTitle, PhoenixStrings.LoginFailedMessage);
                    break;
                default:
                    _windowMgr.ShowErrorDialog(PhoenixStrings.ConnectionFailedTitle, PhoenixStrings.ConnectionFailedMessage);
                    break;
            }

        }

        /// <summary>
        /// Prompts only while no workstation account exists and the prompt has not been hidden.
        /// ACCEPT opens account creation, and NO_THANKS_AND_HIDE saves the hide choice. Any other
        /// answer changes nothing, so the prompt appears again next time.
        /// </summary>
        public void CheckWorkstationAccountStatus()
        {
            if (!IsWorkstationAccountCreated && !_appEnvironment.HideWorkstationAccountConfirmationDialog)
            {
                WorkstationConfirmationStatus status = _windowMgr.ShowWorkstationAccountConfirmationDialog();
                switch (status)
                {
                    case WorkstationConfirmationStatus.ACCEPT:
                        _windowMgr.ShowWorkstationAccountCreationWindow();
                        break;
                    case WorkstationConfirmationStatus.NO_THANKS_AND_HIDE:
                        _appEnvironment.HideWorkstationAccountConfirmationDialog = true;
                        _appEnvironment.Save();
                        break;
                }
            }
        }

        /// <summary>
        /// The splash screen runs the default login. Success starts the application, an existing
        /// workstation account opens the login window, and failure shuts the application down. Both
        /// non-failure paths pass HideProcessWindow as their callback.
        /// </summary>
        public void AttemptLoginAndStartApplication()
        {
            WorkstationDefaultLoginStatus loginStatus = WorkstationDefaultLoginStatus.DEFAULT_LOGIN;
            _windowMgr.ShowSplashScreen(async () =>
            {
                loginStatus = await DefaultLogin();
                switch (loginStatus)
                {
                    case WorkstationDefaultLoginStatus.DEFAULT_LOGIN:
                        await _windowMgr.StartApplication(_windowMgr.HideProcessWindow);
                        break;
                    case WorkstationDefaultLoginStatus.WORK_STATION_ACCOUNT_CREATED:
                        _windowMgr.ShowLoginWindow(_windowMgr.HideProcessWindow);
                        break;
                    case WorkstationDefaultLoginStatus.FAILED:
                        Application.Current.Shutdown();
                        break;
                }
            });
        }

        /// <summary>
        /// The account counts as created only when the password change reports SUCESS. Setting the
        /// password back to the default workstation password undoes that through
        /// ResetWorkstationAccountStatus. The account then reads as not created and the
        /// confirmation prompt is no longer hidden.
        /// </summary>
        public async Task<PasswordChangeResultType> CreateWorkstationAccount(string password)
        {
            PasswordChangeResultType changePWResult = await _grpcClient.ChangePassword(password);
            _isWorkstationAccountCreated = (changePWResult == PasswordChangeResultType.SUCESS);
            if (string.Equals(password, _appEnvironment.DefaultWorkstationPassword))
            {
                ResetWorkstationAccountStatus();
            }

            return changePWResult;
        }

        /// <summary>
        /// Persists the un-hidden prompt setting through Save and writes the created flag without
        /// change notification.
        /// </summary>
        public void ResetWorkstationAccountStatus()
        {
            _isWorkstationAccountCreated = false;
            _appEnvironment.HideWorkstationAccountConfirmationDialog = false;
            _appEnvironment.Save();
        }
        #endregion //Implementation

        #region Privates

        private readonly IGlobalWindowManager _windowMgr;
        private readonly IGrpcClientService _grpcClient;
        private string _authToken;
        /// <summary>
        /// Re-entrancy guard for HandleLogoutOrUnavailableException.
        /// </summary>
        private bool _handldingLogoutOrUnavailableException;
        private readonly ISerenityClientService _serenityClientService;
        private readonly IAppEnvironment _appEnvironment;
        private readonly ICacheManager _cacheManager;
        /// <summary>
        /// Backing field for IsWorkstationAccountCreated; DefaultLogin, CreateWorkstationAccount
        /// and ResetWorkstationAccountStatus write it directly, bypassing Set.
        /// </summary>
        private bool _isWorkstationAccountCreated;
        private readonly ISiteListManager _siteManager;
        private readonly IDispatcher _dispatcher;
        private readonly ISecurityManager _securityManager;
        private readonly ISchedulerFactory _schedulerFactory;

        #endregion //Privates
    }
}
