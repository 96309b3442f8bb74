/*
 * Handles sign-in on the login screen. After the username passes validation, one of two paths is
 * taken. When the local entry is selected, or UseMultipleSites is set, the credentials are checked
 * with LoginManager.IsAdminCredentials and wrapped in a LocalSystem. Otherwise the selected site
 * becomes a system model passed to IUserLoginService.AttemptLogin with a callback. Success runs
 * LoginToServerSucceeded, which may reorder and save the site list, sets the view state to
 * LoggedIn and clears the password. Failures are mapped to dialogs and FailedLoginEvent. The view
 * model also keeps a working copy of the configuration, refreshed by ConfigurationSavedMessage,
 * and shows Windows performance and NTP warnings. Auto-login from stored settings runs once per
 * process.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.Net;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Serialization;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.UI.Login.WindowsPerformanceSettings;
using Dranetia.Phoenix.UI.Tucson.Core;
using Dranetia.Phoenix.UI.Tucson.Core.Configuration;
using Dranetia.Phoenix.UI.Util;
using Dranetia.Phoenix.UI.ViewModel;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Interfaces;
using Dranetia.Phoenix.Shared.Dialogs;
using Dranetia.Serenity.Interfaces.Custom;
using Dranetia.Phoenix.Common.Commands;

namespace Dranetia.Phoenix.UI.Login
{
    /// <summary>
    /// Handles the Login Credentials View (Username/Password) and related logic
    /// </summary>
    public class LoginCredentialsViewModel : SeViewModelBase
    {
        #region Public Properties

        /// <summary>
        /// Working copy bound by the view, separate from LoginManager.ConfigurationModel; it is
        /// written back only through SaveConfiguration when a successful login reorders the sites.
        /// </summary>
        public ConfigurationModel ConfigurationModel { get; set; }
        #endregion

        #region Private Fields

        /// <summary>
        /// Static, so it is shared by every instance; it is set only after a stored password was
        /// used, so with just a stored username later instances still fill in the username.
        /// </summary>
        private static bool _autoLoginAttempted;
        private string _username = string.Empty;
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private string _errorMessage;
        private string _productVersion;
        /// <summary>
        /// Registry subkey and value name passed to GetVersionInfo to read the product version
        /// shown on the screen.
        /// </summary>
        private readonly string registryVersionSubKey = "SOFTWARE\\Dranetia\\OpsCenter";
        private readonly string registryVersionValueName = "OpsCenterVersion";
        private readonly WindowsPerformanceSettingsManager _windowsPerformanceSettingsManager;
        private readonly IWorkstationDataRepository _workstationDataRepository;
        private readonly ITucsonConfig _tucsonConfig;
        private readonly IUserLoginService _userLoginService;
        private bool _windowsPerformanceSettingsAreNotCorrect;
        private bool _showNtpNotConfiguredWarning;
        /// <summary>
        /// Null when the view model starts with UseMultipleSites set; login code compares
        /// CurrentSite to it by reference to pick the local admin path.
        /// </summary>
        private readonly SystemConfigurationModel _localSiteModel;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IDecoderFactory _decoderFactory;
        #endregion

        /// <summary>
        /// Checked explicitly by ValidateProperty in ExecuteLoginCommand; any resulting error makes
        /// CanExecuteLogin return false through HasErrors.
        /// </summary>
        [StringLength(64)]
        [Required(AllowEmptyStrings = false, ErrorMessage = "Username is required")]
        public string Username
        {
            get
            {
                return _username;
            }
            set
            {
                Set(ref _username, value, true);
                // MvvmLight 5's RelayCommand is told; the CommandManager does not ask it again.
                LoginCommand?.RaiseCanExecuteChanged();
            }
        }
        public string ErrorMessage
        {
            get
            {
                return _errorMessage;
            }
            set
            {
                // The equality guard avoids re-running UpdateErrorRelatedBindings and raising a
                // change notification for the same text.
                if (_errorMessage == value)
                {
                    return;
                }

                _errorMessage = value;
                // Warning flags are updated before the notification, so bindings reading both see
                // a consistent state.
                UpdateErrorRelatedBindings();
                NotifyPropertyChanged("ErrorMessage");
            }
        }

        public bool ShowWindowsPerformanceSettingsWarning
        {
            get
            {
                return _windowsPerformanceSettingsAreNotCorrect;
            }
            set
            {
                Set(ref _windowsPerformanceSettingsAreNotCorrect, value);
            }
        }
        public bool ShowNtpNotConfiguredWarning
        {
            get
            {
                return _showNtpNotConfiguredWarning;
            }
            set
            {
                Set(ref _showNtpNotConfiguredWarning, value);
            }
        }
        /// <summary>
        /// Persisted setting: a change is written to the workstation data and saved at once, while
        /// an unchanged value neither notifies nor saves. The suppress command below does not touch
        /// it and hides the warning only for this view model.
        /// </summary>
        public bool SuppressPerformanceWarning
        {
            get { return _workstationDataRepository.WorkstationData.SuppressPerformanceWarning; }
            set
            {
                if (_workstationDataRepository.WorkstationData.SuppressPerformanceWarning != value)
                {
                    _workstationDataRepository.WorkstationData.SuppressPerformanceWarning = value;
                    NotifyPropertyChanged("SuppressPerformanceWarning");
                    _workstationDataRepository.Save();
                }
            }
        }
        /// <summary>
        /// CanExecuteLogin reads LoginAttemptInProgress through this view of the login service.
        /// </summary>
        public IHaveLoginState LoginState { get { return _userLoginService; } }

        #region Commands

        /// <summary>
        /// The password arrives as the command parameter at execution time, so this view model does
        /// not store it.
        /// </summary>
        public RelayCommand<IHaveMaskedText> LoginCommand { get; private set; }

        public RelayCommand ExitCommand { get; private set; }

        public RelayCommand ApplyOptimalWindowsPerformanceSettingsCommand { get; private set; }

        public RelayCommand SuppressWindowsPerformanceWarningCommand { get; private set; }

        #endregion

        public LoginCredentialsViewModel(
            ILoginManager loginManager,
            IGlobalWindowManager globalWindowManager,
            IVersionInformationProvider versionProvider,
            IWorkstationDataRepository workstationDataRepository,
            WindowsPerformanceSettingsManager windowsPerformanceSettingsManager,
            ITucsonConfig tucsonConfig,
            IWindowsVersion windowsVersion,
            IUserLoginService userLoginService,
            ISchedulerFactory schedulerFactory,
            IVersionIdentifier versionIdentifier,
            IDecoderFactory decoderFactory)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _productVersion = versionIdentifier.GetVersionInfo(registryVersionSubKey, registryVersionValueName);
            _workstationDataRepository = workstationDataRepository;
            _windowsPerformanceSettingsManager = windowsPerformanceSettingsManager;
            _tucsonConfig = tucsonConfig;
            _userLoginService = userLoginService;
            _schedulerFactory = schedulerFactory;
            _decoderFactory = decoderFactory;
            //The windows 8 decoder included with Tucson does not work with Windows 10, skip warning in that case
            if (!SuppressPerformanceWarning &&
                (!windowsVersion.IsOSWindows8Plus || tucsonConfig.Decoders.Count != 0))
            {
                // The warning flag is set before the warning text, so when ErrorMessage then runs
                // UpdateErrorRelatedBindings the text equals the warning and the flag stays true.
                ShowWindowsPerformanceSettingsWarning = !_windowsPerformanceSettingsManager.AreSettingsOptimal;
                if (ShowWindowsPerformanceSettingsWarning)
                {
                    ErrorMessage = PhoenixStrings.WindowsPerformanceSettingsWarning;
                }
            }
            LoginCommand = new RelayCommand<IHaveMaskedText>(ExecuteLoginCommand, CanExecuteLogin);
            ExitCommand = new RelayCommand(ExecuteExitCommand);
            ApplyOptimalWindowsPerformanceSettingsCommand = new RelayCommand(ExecuteApplyOptimalWindowsPerformanceSettingsCommand);
            SuppressWindowsPerformanceWarningCommand = new RelayCommand(ExecuteSuppressWindowsPerformanceWarningCommand);
            Messenger.Default.Register<ExpiredPasswordChangedMessage>(this, ReceiveExpiredPasswordChangedMessage);
            Messenger.Default.Register<LoginViewStateChangedMessage>(this, LoginViewStateChangedMessageReceived);
            Messenger.Default.Register<ConfigurationSavedMessage>(this, ConfigurationSavedMessageReceived);
            // Warns only when all three hold: enhanced decoders exist, NTP is not left to the
            // computer default, and no NTP server is set.
            ShowNtpNotConfiguredWarning = _decoderFactory.HasEnhancedDecoders 
                && !_loginManager.ConfigurationModel.NtpUseComputerDefault 
                && string.IsNullOrEmpty(_loginManager.ConfigurationModel.NtpServer);

            ConfigurationModel = new ConfigurationModel();
            // Copying keeps site edits, such as adding the local entry, off the login manager's
            // model; a null model yields an empty working copy.
            ConfigurationModel.CopyFrom(LoginManager.ConfigurationModel ?? new ConfigurationModel());

            if (!ConfigurationModel.UseMultipleSites)
            {
                // Any entry already carrying the local option text, for example one left in a
                // saved list, is removed so only one local entry exists. ToList materializes the
                // matches before the loop removes from the same collection.
                foreach (var site in ConfigurationModel.Sites
                    .Where(s => s.ServerAlias == PhoenixStrings.ConfigureWorkstationLoginOptionText).ToList())
                {
                    ConfigurationModel.Sites.Remove(site);
                }
                _localSiteModel = new SystemConfigurationModel(PhoenixStrings.ConfigureWorkstationLoginOptionText);
                _localSiteModel.ServerAddress = PhoenixStrings.LocalWorkstationText;
                // The fresh local entry is appended after the saved sites, so it ends up last in
                // the list.
                ConfigurationModel.AddSite(_localSiteModel);                
            }
            // Runs last, so the commands and the site list exist before a stored login executes.
            TryAutoLogin();
        }

        public event EventHandler<EventArgs> ClearPasswordEvent;
        public event EventHandler<EventArgs> FailedLoginEvent;     

        public ILoginManager LoginManager
        {
            get { return _loginManager; }
        }

        /// <summary>
        /// Skipped when it was already attempted or a user is already logged in. The stored
        /// password is used only together with a stored username, and the login goes to whatever
        /// site is current in the working copy.
        /// </summary>
        public void TryAutoLogin()
        {
            if (_autoLoginAttempted)
            {
                return;
            }
            if (LoginManager.CurrentUser != null)
            {
                return;
            }

            if (Properties.Settings.Default.Username.HasValue())
            {
                Username = Properties.Settings.Default.Username;
                if (Properties.Settings.Default.Password.HasValue())
                {
                    IHaveMaskedText haveMaskedText = new SimpleMaskedText(Properties.Settings.Default.Password);
                    ExecuteLoginCommand(haveMaskedText);
                    _autoLoginAttempted = true;
                }
            }
        }

        private void ReceiveExpiredPasswordChangedMessage(ExpiredPasswordChangedMessage message)
        {
            // The username from the message fills only an empty field, and the login then retries
            // with the new password.
            if (string.IsNullOrEmpty(Username) && 
                !string.IsNullOrEmpty(message.UserName))
            {
                Username = message.UserName;
            }
            ExecuteLoginCommand(message.NewPassword);
        }

        private void LoginViewStateChangedMessageReceived(LoginViewStateChangedMessage msg)
        {
            // Only the login manager's current view state is checked, not the message contents; on
            // returning to Ready the working copy is re-announced so its bindings refresh.
            if (_loginManager.ViewState == LoginViewState.Ready)
            {
                NotifyPropertyChanged("ConfigurationModel");
            }
        }

        #region Commands

        /// <summary>
        /// Ignores the password provider; login is blocked only by validation errors or an attempt
        /// already in progress.
        /// </summary>
        private bool CanExecuteLogin(IHaveMaskedText passwordProvider)
        {
            if (HasErrors)
            {
                return false;
            }

            if (LoginState.LoginAttemptInProgress)
            {
                return false;
            }
            
            return true;
        }

        private async void ExecuteLoginCommand(IHaveMaskedText passwordProvider)
        {
            // Clearing the text also clears the performance warning flag, because an empty string
            // differs from the warning text.
            ErrorMessage = string.Empty;

            // Validation is explicit because Username may never have been set, so the initial
            // empty string would not yet have been checked against Required.
            ValidateProperty(() => Username, Username);

            if (HasErrors)
            {
                return;
            }

            if (ConfigurationModel.CurrentSite == _localSiteModel || ConfigurationModel.UseMultipleSites)
            {
                if (LoginManager.IsAdminCredentials(Username, passwordProvider.MaskedText))
                {
                    // An admin login becomes a local system and user, then goes through the same
                    // success path as a server login.
                    ISerSystem system = new LocalSystem(Username);
                    ISerUser serUser = await system.GetUserAsync();
                    LoginCallbackParams callbackParams = new LoginCallbackParams(system, serUser, null, SystemConnectionState.Connected);
                    LoginToServerSucceeded(callbackParams);
                }
                else
                {
                    var errorMessage = PhoenixStrings.LocalAdminLoginFailedDialogMessage;

                    ShowLoginFailedMessage(errorMessage);
                    // A failed local admin login clears the entered password; FailedLoginEvent is
                    // not raised on this path.
                    passwordProvider.Clear();
                }
            }
            else
            {
                // The chosen site is written into the login manager's model before conversion, so
                // it reflects the site being logged into.
                LoginManager.ConfigurationModel.CurrentSite = ConfigurationModel.CurrentSite;
                var currentSystem = LoginManager.ConfigurationModel.CurrentSite.ToSystemModel();
                currentSystem.Password = passwordProvider.MaskedText;
                currentSystem.Username = Username;
                // The callback has three outcomes: success, failure on a system reported as
                // unlicensed, or any other failure handed to HandleLoginError. It returns a
                // completed task because it awaits nothing, and RunAsync is not awaited here.
                _userLoginService.AttemptLogin(currentSystem, (success, callbackParameters) =>
                {
                    if (success)
                    {
                        LoginToServerSucceeded(callbackParameters);
                    }
                    else if (callbackParameters.SerenitySystem != null && !callbackParameters.SerenitySystem.IsLicensed)
                    {
                        ShowLoginFailedMessage(PhoenixStrings.LoginFailedLicenseRequiredMessage);
                        OnFailedLogin();
                    }
                    else
                    {
                        HandleLoginError(callbackParameters.Exception, currentSystem.Username, currentSystem.SystemListDisplayName);
                    }

                    return Task.CompletedTask;
                }).RunAsync();
            }
        }
        private void ExecuteSuppressWindowsPerformanceWarningCommand()
        {
            // Hides the warning for this view model only; SuppressPerformanceWarning stays
            // unchanged, so it is not persisted.
            ShowWindowsPerformanceSettingsWarning = false;
            ErrorMessage = string.Empty;
        }

        private void ExecuteApplyOptimalWindowsPerformanceSettingsCommand()
        {
            // The settings are applied before the warning is hidden, so the flag is cleared only
            // after SetOptimalSettings returns.
            _windowsPerformanceSettingsManager.SetOptimalSettings();
            ShowWindowsPerformanceSettingsWarning = false;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Maps failures to messages. Forbidden with WrongCredentials opens the change-password
        /// window when allowed and then shows no failure dialog; otherwise the no-permission text
        /// is used. NoLicense gives the licence text, any other SerenityException the generic text,
        /// and a null or non-Serenity exception the communication-error text. FailedLoginEvent is
        /// raised in every case.
        /// </summary>
        private void HandleLoginError(Exception exception, string userName, string systemName)
        {
            string newMessage;
            bool showLoginFailed = true;
            var serenityException = exception as SerenityException;
            if (serenityException != null)
            {
                Log.DebugException(serenityException);

                //Check for invalid password
                if (serenityException.HttpCode == HttpStatusCode.Forbidden &&
                    (int)serenityException.Code == (int)SerenityCode.WrongCredentials)
                {
                    if (serenityException.SerenityError.CanChangePassword)
                    {
                        showLoginFailed = false;
                        newMessage = PhoenixStrings.LoginFailedExpiredPasswordMessage;
                        var vm = new ChangePasswordWindowViewModel(_schedulerFactory, serenityException.SerenityError,
                            userName, systemName, true);
                        _globalWindowManager.ShowChangePasswordWindow(vm);
                    }
                    else
                    {
                        newMessage = PhoenixStrings.NoPermissonToChangePasswordDescription;
                    }
                }
                //Check for no licence
                else if ((int)serenityException.Code == (int)(SerenityCode.NoLicense))
                {
                    newMessage = PhoenixStrings.LoginFailedLicenseRequiredMessage;
                }
                else
                {
                    newMessage = PhoenixStrings.LoginFailedDialogMessage;
                }

                Log.Debug(string.Format("Login failed, SerenityCode: {0}", serenityException.Code));
            }
            else
            {
                newMessage = PhoenixStrings.LoginFailedCommunicationErrorMessage;
            }

            if (showLoginFailed)
            {
                ShowLoginFailedMessage(newMessage);
            }
            OnFailedLogin();
        }

        private void OnFailedLogin()
        {
            if (FailedLoginEvent != null)
            {
                // Handlers receive null event arguments.
                FailedLoginEvent(this, null);
            }
        }

        private void ShowLoginFailedMessage(string errorMessage)
        {
            //Display "Authentication failed due to incorrect username or password", or other application exception.
            _globalWindowManager.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(
                    PhoenixStrings.LoginFailedDialogTitle,
                    errorMessage,
                    new[]
                    {
                        new DialogButtonCancel(PhoenixStrings.OkButton, null)
                    }
                )
            );
        }
		
        protected virtual void PromptLoginLocallyOrToServer(LoginCallbackParams callbackParams, Action loginLocal, Action<LoginCallbackParams> loginToSystem)
        {
            var loginToServerButton = new DialogButtonModel(PhoenixStrings.LogIntoSystemButton,
                StrongActionRelayCommand.Create(loginToSystem))
            {
                CommandArg = callbackParams
            };
            var loginLocalButton = new DialogButtonDefault(PhoenixStrings.LogInLocallyButton, StrongActionRelayCommand.Create(loginLocal));
            var cancelButton = new DialogButtonCancel(null);
            var options = new ConfirmationDialogViewModel(PhoenixStrings.LogInAsLocalAdminOrSystemTitle,
                PhoenixStrings.LogInAsLocalAdminOrSystemMessage, new[] { loginLocalButton, loginToServerButton, cancelButton });
            _globalWindowManager.ShowConfirmationDialog(options);
        }
		
        protected virtual void PromptLoginLocally(Action loginLocalCommand)
        {
            var loginLocalButton = new DialogButtonDefault(PhoenixStrings.LogInLocallyButton, StrongActionRelayCommand.Create(loginLocalCommand));
            var options = new ConfirmationDialogViewModel(PhoenixStrings.CouldNotConnectToServerTitle,
                PhoenixStrings.LogInLocallyConfirmationMessage, new DialogButtonModel[] { new DialogButtonCancel(null), loginLocalButton });
            _globalWindowManager.ShowConfirmationDialog(options);
        }

        public void LoginToServerSucceeded(LoginCallbackParams callbackParameters)
        {
            try
            {
                // Reordering applies only to server sites. For example, with [A, B, Local] and B
                // current at index 1, B moves to give [B, A, Local], Local is removed to give [B,
                // A], and that list is saved. A site already at index 0 causes no save.
                if (ConfigurationModel.CurrentSite != _localSiteModel)
                {
                    // Promote the current site to the top of the site list if not currently.
                    int currentSiteIndex = ConfigurationModel.Sites.IndexOf(ConfigurationModel.CurrentSite);
                    if (currentSiteIndex != 0)
                    {
                        ConfigurationModel.Sites.Move(currentSiteIndex, 0);
                        ConfigurationModel.Sites.Remove(_localSiteModel);

                        // Promote the last site we logged into to the top of the list.
                        LoginManager.SaveConfiguration(ConfigurationModel);
                    }
                }
            }
            catch (UnauthorizedAccessException uex)
            {
                Log.DebugException(uex);
                _globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.SaveFailedDialogTitle, PhoenixStrings.ConfigurationFileSaveFailedMessage,
                        new[]
                        {
                            new DialogButtonCancel(PhoenixStrings.OkButton, null)
                        }
                    )
                );
            }

            // After any save attempt, the view state, error text and password are cleared before
            // the login service is told of the success.
            LoginManager.ViewState = LoginViewState.LoggedIn;
            ErrorMessage = string.Empty;
            FireClearPasswordEvent();

            _userLoginService.LoginToServerSucceeded(callbackParameters.SerenitySystem, callbackParameters.SerenityUser);
        }

        /// <summary>
        /// A configuration saved meanwhile (e.g. configured from the configuration-required view) replaces the working
        /// copy, as the constructor takes it, so a later save of the copy keeps it; the local entry stays last while the
        /// saved configuration uses a single system.
        /// </summary>
        private void ConfigurationSavedMessageReceived(ConfigurationSavedMessage message)
        {
            ConfigurationModel.CopyFrom(message.Configuration);
            // When the view model started in multiple-site mode, _localSiteModel is null, so
            // nothing is appended even if the saved configuration is single-site.
            if (_localSiteModel != null && !ConfigurationModel.UseMultipleSites)
            {
                ConfigurationModel.AddSite(_localSiteModel);
            }
        }

        private void FireClearPasswordEvent()
        {
            if (ClearPasswordEvent != null)
            {
                ClearPasswordEvent(this, null);
            }
        }

        private void ExecuteExitCommand()
        {
            _globalWindowManager.ShutdownApplication();
        }

        #endregion

        /// <summary>
        /// Setting ErrorMessage to anything other than the warning text, such as an empty string,
        /// hides the performance warning; setting the warning text leaves the flag as it was.
        /// </summary>
        private void UpdateErrorRelatedBindings()
        {
            //ErrorMessage was reset, clear out the related special warning bindings
            if (!ErrorMessage.Equals(PhoenixStrings.WindowsPerformanceSettingsWarning))
            {
                ShowWindowsPerformanceSettingsWarning = false;
            }
        }

        #region Properties

        /// <summary>
        /// The setter always notifies, even for an unchanged value.
        /// </summary>
        public string ProductVersion
        {
            get
            {
                return _productVersion;
            }
            set
            {
                _productVersion = value;
                NotifyPropertyChanged("ProductVersion");
            }
        }
        #endregion

        public override void Cleanup()
        {
            base.Cleanup();
        }
    }
}
