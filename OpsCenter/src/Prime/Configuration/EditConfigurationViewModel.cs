/*
 * Backs the workstation configuration editor by keeping an editable ConfigurationModel beside a
 * LastSavedConfigurationModel reloaded from the login manager, and comparing the two to decide
 * what changed. Saving runs through SaveConfigurationAsync. It folds in the masked password input
 * and validates the model. In Normal mode it then tests NTP; in SharedDisplay mode it logs in and
 * creates the device and monitor. Finally it writes the file, starts or stops the shared display
 * service and announces NTP changes. Messenger messages reload the model from outside, and relay
 * commands open the monitor and system-connection windows. Workstation mode and name are captured
 * at construction so MustLogout can tell whether the session must end.
 */
namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    using System;
    using System.Threading.Tasks;
    using Communication.Client;
    using global::Communication.Services;
    using Common.Components;
    using Common.Dialogs;
    using GalaSoft.MvvmLight.Command;
    using GalaSoft.MvvmLight.Messaging;
    using Login;
    using Login.Components;
    using Common.Extensions;
    using Common.Logging;
    using Common.Resources;
    using Tucson.Core.Messages;
    using System.Linq;
    using Serenity.Exceptions;
    using Serenity.Interfaces.Transport;
    using Shared.Util;
    using Threading = Common.Threading;
    using Enum = DataTypes.Enum;
    using Tucson.Core.Configuration;
    using UI.Util;
    using ViewModel;
    using System.Diagnostics;
    using Unity;
    using Unity.Resolution;
    using Common.Interfaces;
    using Common.Util;
    using Dranetia.Phoenix.Common.Interfaces;
    using Dranetia.Phoenix.UI.Util;

    /// <summary>
    /// The debugger shows the workstation id, which is read from the login manager once in the
    /// constructor.
    /// </summary>
    [DebuggerDisplay("ws id : {WorkstationId}")]
    public class EditConfigurationViewModel : SeViewModelBase, IEditConfigurationViewModel
    {
        private readonly ILoginManager _loginManager;
        private readonly IGlobalWindowManager _globalWindowManager;
        private readonly IServiceClientFactory<ISharedDisplayService> _serviceClientFactory;
        private readonly ISerClientFactory _serClientFactory;
        /// <summary>
        /// Same collection instance as the repository's MonitorConfigCollection, so the counts and
        /// decoder checks below see the repository's current monitors.
        /// </summary>
        private readonly MonitorConfigCollection _monitorConfigs;
        private readonly MonitorConfigRepository _monitorConfigRepository;
        private readonly LoginInitializer _loginInitializer;
        private readonly DeviceCreator _deviceCreator;
        private readonly ISecurityManager _securityManager;
        private readonly IVersionInformationProvider _versionInfoProvider;
        private readonly INtpHelper _ntpHelper;

        private bool _isInitialConfiguration;
        private bool _saveInProgress;
        private bool _isMonitorNumberUnique = true;
        /// <summary>
        /// Set only from the monitor configuration window's MustLogout each time that window is
        /// shown; MustLogout below falls back to it when mode and name are unchanged.
        /// </summary>
        private bool MonitorConfigurationHasChanged;
        /// <summary>
        /// These hold a fixed mask or an empty string, never the password itself;
        /// RefreshConfigurationModel picks which.
        /// </summary>
        private string _adminPasswordObscured;
        private string _sharedModePasswordObscured;
        /// <summary>
        /// Captured once, after the first refresh in the constructor, and never reassigned in this
        /// class, so they describe the state when the editor opened rather than the last save.
        /// </summary>
        private Enum.WorkstationModeOption OriginalWorkstationMode;
        private string OriginalWorkstationName;
        private bool _isSharedDisplayUserNameFocused;
        private string _windowsNtpServer;

        public RelayCommand ConfigureMonitorCommand { get; private set; }
        public RelayCommand AddSystemCommand { get; private set; }
        /// <summary>
        /// The editable copy bound to the UI; LastSavedConfigurationModel is the reference it is
        /// compared against by IsDirty and the change checks.
        /// </summary>
        public ConfigurationModel ConfigurationModel { get; private set; }
        public ConfigurationModel LastSavedConfigurationModel { get; private set; }

        public EditConfigurationViewModel(ILoginManager loginManager, IGlobalWindowManager globalWindowManager, ISerClientFactory serClientFactory,
            MonitorConfigRepository repo, ISecurityManager securityManager, IServiceClientFactory<ISharedDisplayService> serviceClientFactory, Threading.ISchedulerFactory schedulerFactory,
            IVersionInformationProvider versionInfoProvider, INtpHelper ntpHelper)
        {
            //  Setup the fields
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _serClientFactory = serClientFactory;
            _monitorConfigRepository = repo;
            // Keeps a reference to the repository's collection rather than a snapshot.
            _monitorConfigs = repo.MonitorConfigCollection;
            _serviceClientFactory = serviceClientFactory;
            _securityManager = securityManager;
            _versionInfoProvider = versionInfoProvider;
            _ntpHelper = ntpHelper;

            // LoginInitializer must exist before DeviceCreator, which receives it together with
            // the workstation id read at this point.
            _loginInitializer = new LoginInitializer(securityManager, globalWindowManager, serClientFactory, _loginManager, schedulerFactory);
            _deviceCreator = new DeviceCreator(_loginManager.GetWorkstationId(), globalWindowManager, securityManager, _loginInitializer, _versionInfoProvider);

            //  Setup the commands
            this.ConfigureMonitorCommand = new RelayCommand(this.ExecuteConfigureMonitorsCommand);
            this.AddSystemCommand = new RelayCommand(this.ExecuteAddSystemCommand);

            // Both models must exist before RefreshConfigurationModel runs, because it copies into
            // them rather than replacing them, so bindings to these instances stay valid.
            this.ConfigurationModel = new ConfigurationModel();
            this.LastSavedConfigurationModel = new ConfigurationModel();

            //  Edit ConfigurationModel Updates
            this.RefreshConfigurationModel();
            // Read after the refresh, so a missing configuration yields the defaults of a new
            // ConfigurationModel.
            OriginalWorkstationMode = this.LastSavedConfigurationModel.WorkstationMode;
            OriginalWorkstationName = this.LastSavedConfigurationModel.WorkstationName;
            WorkstationId = _loginManager.GetWorkstationId();

            //  Messages
            Messenger.Default.Register<LoadConfigurationModelMessage>(this, this.LoadConfigurationModelMessageReceived);
            // Both registrations use this instance as recipient. A LoadConfigurationModelMessage
            // overwrites the edited model, while a ConfigurationSavedMessage refreshes only the
            // masks and sites.
            Messenger.Default.Register<ConfigurationSavedMessage>(this, this.ConfigurationSavedMessageReceived);

            //  Initialize the windows NTP server.
            SetupWindowsNtpServerDisplayValue();
        }

        /// <summary>
        /// Runs the partial refresh, which updates the password masks while the edited model keeps
        /// the user's pending values apart from site data.
        /// </summary>
        private void ConfigurationSavedMessageReceived(ConfigurationSavedMessage obj)
        {
            this.RefreshConfigurationModel(true, false);
        }

        /// <summary>
        /// Reloads configuration through the login manager and always overwrites
        /// LastSavedConfigurationModel; the flags choose whether the password masks and the whole
        /// edited model follow. With the defaults, used by the constructor and Cancel, every
        /// pending edit is discarded. With (true, false) only UseMultipleSites and the sites are
        /// pulled into the edited model, which is then revalidated.
        /// </summary>
        private void RefreshConfigurationModel(bool updateObscuredPassword = true, bool updateEntireModel = true)
        {
            LoginManager.LoadConfiguration();
            // A null loaded model is replaced by a fresh one, so the copies below always receive
            // an object.
            ConfigurationModel loadedConfigModel = LoginManager.ConfigurationModel ?? new ConfigurationModel();
            this.LastSavedConfigurationModel.CopyFrom(loadedConfigModel);

            //  Updates the last saved copy of the configuration model with the new one, displaying the password as masked
            if (updateObscuredPassword)
            {
                // The mask is a fixed string, so its length reveals nothing about the stored
                // password.
                if (loadedConfigModel.AdminPassword.HasValue())
                    this.AdminPasswordObscured = "••••••••";
                else
                    this.AdminPasswordObscured = string.Empty;

                if (loadedConfigModel.SharedModePassword.HasValue())
                {
                    this.SharedModePasswordObscured = "••••••••";
                }
                else
                    this.SharedModePasswordObscured = string.Empty;
            }

            if (updateEntireModel)
            {
                /*
                 *  Copy the ConfigurationModel values to the dirty one, so that the UI is updated
                 */
                this.ConfigurationModel.CopyFrom(loadedConfigModel);
            }
            else
            {
                // Only site data is merged here, and ValidateObject is rerun because the new sites
                // can change the model's validation state.
                this.ConfigurationModel.UseMultipleSites = LoginManager.ConfigurationModel.UseMultipleSites;
                this.ConfigurationModel.CopySitesFrom(loadedConfigModel);
                this.ConfigurationModel.ValidateObject();
            }
            
            //  The UI relies on properties in this view model without using binding to ConfigurationModel so we need to
            //  notify manually.
            this.NotifyPropertyChanged(nameof(ConfigurationModel));
            // ShowWorkstationMode depends on UseMultipleSites, which may have changed above.
            this.NotifyPropertyChanged(nameof(ShowWorkstationMode));
            this.NotifyPropertyChanged(nameof(LastSavedConfigurationModel));
        }

        private void SetupWindowsNtpServerDisplayValue()
        {
            // Read once here. Later saves that use the computer default announce this cached
            // value, while TestNtpConnection asks the helper again.
            WindowsNtpServer = _ntpHelper.GetWindowsNtpServer();
        }

        #region bound Properties

        public string WindowsNtpServer
        {
            get { return _windowsNtpServer; }
            private set { this.Set(ref _windowsNtpServer, value); }
        }

        /// <summary>
        /// Used in order to interact with the device
        /// </summary>
        public ILoginManager LoginManager
        {
            get { return this._loginManager; }
        }

        /// <summary>
        /// Determines if the monitor number entered is unique. Set by the save configuration command
        /// </summary>
        public bool IsMonitorNumberUnique
        {
            get { return this._isMonitorNumberUnique; }
            // Reset to true around each monitor save, and set to false by
            // HandleNonUniqueSerResource when the monitor number clashes.
            set { this.Set(ref this._isMonitorNumberUnique, value); }
        }

        public bool IsSharedDisplayUserNameFocused
        {
            get { return this._isSharedDisplayUserNameFocused; }
            // SaveConfigurationAsync pulses this true then false after a failed shared display
            // login. The two change notifications let the view move focus while leaving the value
            // false for the next pulse.
            set { this.Set(ref this._isSharedDisplayUserNameFocused, value); }
        }

        public bool SaveInProgress
        {
            get { return _saveInProgress; }
            // True for the whole of SaveConfigurationAsync; both CanExecute methods return false
            // while it is set, which blocks a second save.
            set { Set(ref _saveInProgress, value); }
        }

        private bool SharedModeDeviceValuesChanged
        {
            // Compares only WorkstationName; SaveConfigurationAsync ORs it with
            // WorkstationModeChanged and passes the result to CreateOrUpdateDevice.
            get { return LastSavedConfigurationModel.WorkstationName != ConfigurationModel.WorkstationName; }
        }

        private bool WorkstationModeChanged
        {
            // Compares against the last saved mode, not the mode captured at construction, so it
            // resets whenever LastSavedConfigurationModel is refreshed.
            get { return !(LastSavedConfigurationModel.WorkstationMode == ConfigurationModel.WorkstationMode); }
        }

        #endregion

        /// <summary>
        /// Save the configuration locally to the configuration file.
        /// </summary>
        /// <returns>Returns true if successful, otherwise false.</returns>
        private bool SaveCurrentConfiguration()
        {
            // Starts false so that a caught UnauthorizedAccessException leads to the failure
            // dialog.
            var success = false;

            try
            {
                success = LoginManager.SaveConfiguration(ConfigurationModel);
            }
            catch (UnauthorizedAccessException ex)
            {
                Log.DebugException(ex);
            }

            if (!success)
            {
                // Shown both for a false return and for a caught access error; other exceptions
                // propagate to the caller.
                this._globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(PhoenixStrings.SaveFailedDialogTitle,
                        PhoenixStrings.ConfigurationFileSaveFailedMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton)));
            }

            return success;
        }

        /// <summary>
        /// Discard the changes and reload the saved configuration
        /// </summary>
        public void Cancel()
        {
            // Uses the full refresh, so the masks, the edited model and the last saved copy all
            // return to the stored configuration.
            this.RefreshConfigurationModel();
        }

        /// <summary>
        /// Determines if the param initiated execute the save configuration command
        /// </summary>
        /// <param name="parameter">
        /// Contains the masked texts for the checks inside this command
        /// </param>
        public bool CanExecuteApplyConfigurationCommand(object parameter)
        {
            if (this.SaveInProgress)
            {
                return false;
            }

            // The parameter must be an object array whose first two elements implement
            // IHaveMaskedText: the admin password first, then the shared mode password.
            var args = (object[])parameter;

            var saveMaskedPassword = (IHaveMaskedText) args[0];
            var sharedModeMaskedPassword = (IHaveMaskedText) args[1];

            // Because && binds tighter than ||, this reads as (admin password changed and differs)
            // or (SharedDisplay mode and shared password changed and differs) or IsDirty, all
            // gated by no validation errors. For example, an admin password retyped equal to the
            // saved one, with no other edits, leaves the command disabled.
            return (saveMaskedPassword.IsPasswordChanged &&
                       saveMaskedPassword.MaskedText.IsDifferent(LastSavedConfigurationModel.AdminPassword) ||
                   this.ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.SharedDisplay &&
                   sharedModeMaskedPassword.IsPasswordChanged &&
                   sharedModeMaskedPassword.MaskedText.IsDifferent(LastSavedConfigurationModel.SharedModePassword) ||
                   IsDirty) && !HasErrors;
        }

        /// <summary>
        /// Determines if the save configuration command can be executed
        /// </summary>
        public bool CanExecuteSaveConfigurationCommand(object parameter)
        {
            // Only the presence of the parameter is checked here; its contents are not inspected.
            if (parameter == null)
                return false;

            return !this.SaveInProgress;
        }

        /// <summary>
        /// Save the configuration model to the local file
        /// </summary>
        /// <param name="parameter">Param should be an object[] it will contain admin password, shared mode password, and if shared mode will set workstation mode as well </param>
        /// <returns>Return true if command was successfully executed otherwise false</returns>
        public async Task<bool> SaveConfigurationAsync(object parameter)
        {
            // Set before anything else and cleared in the finally block, even on the early
            // validation return.
            this.SaveInProgress = true;
            var isSharedMode = false;

            if (parameter != null)
            {
                var args = (object[])parameter;
                var saveMaskedPassword = (IHaveMaskedText)args[0];
                var sharedModeMaskedPassword = (IHaveMaskedText)args[1];

                // Any third element marks the call as coming from shared mode, and that element's
                // value is ignored: three elements give true, two give false.
                isSharedMode = args.Length > 2 ? true : false;

                // Unchanged masked input leaves the stored password in the model as it is.
                if (saveMaskedPassword.IsPasswordChanged)
                    this.ConfigurationModel.AdminPassword = saveMaskedPassword.MaskedText;
                // Warning mode is on when the resulting admin password is null or empty.
                saveMaskedPassword.UpdateIsWarningMode(this.ConfigurationModel.AdminPassword.IsNullOrEmpty());

                if (this.ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.SharedDisplay)
                {
                    if (sharedModeMaskedPassword.IsPasswordChanged)
                        this.ConfigurationModel.SharedModePassword = sharedModeMaskedPassword.MaskedText;
                    sharedModeMaskedPassword.UpdateIsWarningMode(this.ConfigurationModel.SharedModePassword.IsNullOrEmpty());
                }
                else
                {
                    // Outside SharedDisplay mode, the shared password warning is always cleared.
                    sharedModeMaskedPassword.UpdateIsWarningMode(false);
                }
            }

            try
            {
                // Validation runs after the passwords are copied, so the new passwords are
                // validated too.
                if (!this.IsValid)
                {
                    this._globalWindowManager?.ShowConfirmationDialog(new ConfirmationDialogViewModel(
                        PhoenixStrings.InvalidDataTitle,
                        PhoenixStrings.InvalidWorkstationConfigurationModel,
                        new DialogButtonModel(PhoenixStrings.OkButton)));
                    return false;
                }

                bool configSaved = false;

                // set this will set the top level window to be displayed and restart windows when executing shared mode
                _globalWindowManager.IsSharedDisplayMode = ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.SharedDisplay;

                if (this.ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.Normal)
                {
                    // If the device exists locally, then delete
                    if (this.WorkstationModeChanged)
                    {
                        // The local device is deleted only when the mode differs from the last
                        // save, here meaning a move into Normal.
                        await this._deviceCreator.DeleteDevice(this.ConfigurationModel);
                    }

                    // Because of short-circuit evaluation, the NTP test runs only when at least
                    // one monitor connects through a Decoder; otherwise the save proceeds.
                    if (!_monitorConfigs.Any(mc => mc.ConnectionOption == ConnectionOption.Decoder) || this.TestNtpConnection())
                    {
                        configSaved = true;
                    }
                    else
                    {
                        // The user may override the failed test, and the save continues only if
                        // the save-as-is button was chosen.
                        configSaved = ShowSaveAsIsDialog(PhoenixStrings.ConnectionTestFailedTitle,
                            PhoenixStrings.ConnectionTestNtpFailedMessage);
                    }

                    // A shared-mode save with no sites asks again, and going back cancels the
                    // whole save.
                    if (configSaved && isSharedMode && ConfigurationModel.Sites.Count == 0)
                    {
                        configSaved = ShowSaveAsIsDialog(PhoenixStrings.IncompleteConfiguration,
                            PhoenixStrings.IncompleteVxSystems);
                    }
                }
                else
                {
                    // Make sure the current site is the first site.
                    if (ConfigurationModel.CurrentSite != ConfigurationModel.Sites[0])
                    {
                        var index = ConfigurationModel.Sites.IndexOf(ConfigurationModel.CurrentSite);
                        if(index != 0)
                            ConfigurationModel.Sites.Move(index, 0);
                    }

                    // A successful login counts as permission to continue; on failure the user can
                    // still save without a tested connection.
                    configSaved = await _loginInitializer.LoginAndInitializeSecurityManager(
                        this.ConfigurationModel.SharedModeUsername, this.ConfigurationModel.SharedModePassword,
                        this.ConfigurationModel);
                    if (!configSaved)
                    {
                        // Pulses the focus flag; see IsSharedDisplayUserNameFocused.
                        this.IsSharedDisplayUserNameFocused = true;
                        this.IsSharedDisplayUserNameFocused = false;
                        configSaved = ShowSaveAsIsDialog(PhoenixStrings.ConnectionTestFailedTitle,
                            PhoenixStrings.SharedDisplayConnectionFailedSaveAnyway);
                    }

                    if (configSaved)
                    {
                        // The device is forced to update when the workstation name or mode differs
                        // from the last save.
                        configSaved = await _deviceCreator.CreateOrUpdateDevice(this.ConfigurationModel,
                            this.SharedModeDeviceValuesChanged
                            || this.WorkstationModeChanged, Serenity.Interfaces.DeviceType.MonitorAndUiDeviceSharedDisplay);

                        if (configSaved)
                        {
                            // Create or update a monitor only if the device was successfully saved
                            try
                            {
                                // Monitor messages are routed to the parent device.  If a new device need to be created, 
                                // the monitor must be created after the device.
                                this.IsMonitorNumberUnique = true;
                                // The device must exist before its monitor. A failure other than a
                                // duplicate number is only logged and leaves configSaved true.
                                await this._deviceCreator.CreateOrUpdateMonitor(this.ConfigurationModel);
                                this.IsMonitorNumberUnique = true;
                            }
                            catch (NonUniqueSerPropertyException ex)
                            {
                                this.HandleNonUniqueSerResource(ex);
                                configSaved = false;
                            }
                            catch (Exception ex)
                            {
                                Log.Error("Error creating or updating monitor.", ex);
                            }

                            try
                            {
                                // Removes the connection stored for the current system from the
                                // repository store; any failure here is only logged and does not
                                // affect the result.
                                this._securityManager?.Repository?.ConnectionStore.RemoveConnection(this._securityManager.SerSystem.ID);
                            }
                            catch (Exception)
                            {
                                Log.Warn($"Failed to remove connection from store.");
                            }
                        }

                        // Runs whenever the login step was accepted, even if device creation
                        // returned false.
                        _globalWindowManager.SharedDisplayTitle = ConfigurationModel.WorkstationName;
                    }
                }

                if (configSaved)
                {
                    try
                    {
                        // Computed before writing the file, while LastSavedConfigurationModel
                        // still holds the previous NTP server.
                        bool updateNTP = LastSavedConfigurationModel.NtpServer != ConfigurationModel.NtpServer;

                        // SaveCurrentConfiguration shows its own dialog on failure, so here the
                        // method just returns false and skips the remaining steps.
                        var isFailed = !this.SaveCurrentConfiguration();
                        if (isFailed)
                        {
                            return false;
                        }

                        // Start shared display service
                        try
                        {
                            if (ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.SharedDisplay)
                            {
                                // The service is started or stopped only when its running state
                                // does not already match the mode; errors are logged and do not
                                // fail the save.
                                if (!_serviceClientFactory.Run(service => service.IsSharedDisplayModeRunning()))
                                {
                                    Log.Debug($"Start Shared Display Service.");
                                    _serviceClientFactory.Run(service => service.StartSharedDisplayMode());
                                }
                            }
                            else if (ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.Normal)
                            {
                                if (_serviceClientFactory.Run(service => service.IsSharedDisplayModeRunning()))
                                {
                                    Log.Info($"Stop Shared Display Service.");
                                    _serviceClientFactory.Run(service => service.StopSharedDisplayMode());
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            Log.WarnException($"Failed to remove connection from store.", ex);
                        }

                        // If ntp server changed update the configuration else ignore 
                        if (updateNTP)
                        {
                            // When the computer default is chosen, the Windows server cached at
                            // construction is announced instead of the typed one.
                            string newNtpServer = this.ConfigurationModel.NtpUseComputerDefault ? this.WindowsNtpServer : this.ConfigurationModel.NtpServer;
                            this.UpdateNtpServer(newNtpServer);
                        }

                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        // Shows the same failure dialog as SaveCurrentConfiguration; execution
                        // then continues to the copy below, and configSaved is still returned.
                        Log.DebugException(ex);

                        this._globalWindowManager.ShowConfirmationDialog(
                           new ConfirmationDialogViewModel(PhoenixStrings.SaveFailedDialogTitle,
                                       PhoenixStrings.ConfigurationFileSaveFailedMessage,
                                       new DialogButtonCancel(PhoenixStrings.OkButton)));
                    }

                    // Update the login configuration model with the one that was just saved
                    this.LoginManager.ConfigurationModel.CopyFrom(this.ConfigurationModel);
                }

                return configSaved;
            }
            finally
            {
                this.SaveInProgress = false;
            }
        }

        /// <summary>
        /// Asks the user to go back or save anyway. The flag is read right after
        /// ShowConfirmationDialog returns, so the result is true only if the save-as-is command has
        /// run by then. The go-back button and any other close leave it false.
        /// </summary>
        private bool ShowSaveAsIsDialog(string dialogTitle, string dialogMessage)
        {
            bool saveData = false;
            this._globalWindowManager.ShowConfirmationDialog(
                new ConfirmationDialogViewModel(dialogTitle,
                    dialogMessage,
                    new DialogButtonDefault(PhoenixStrings.GoBackText),
                    new DialogButtonModel(PhoenixStrings.SaveAsIsButton, new RelayCommand(() => saveData = true))));

            return saveData;
        }

        /// <summary>
        /// Update the NTP server in the phoenix configuration
        /// </summary>
        /// <param name="ntpServer">The ntp server to set</param>
        private void UpdateNtpServer(string ntpServer)
        {
            try
            {
                // Other components react to NtpChangedMessage; exceptions raised while sending are
                // logged, not rethrown.
                Messenger.Default.Send(new NtpChangedMessage(ntpServer));
            }
            catch (Exception)
            {
                Log.Error(string.Format("An error occured while attempting to set the worksation's NTP server to {0}",
                    this.ConfigurationModel.NtpServer));
            }
        }

        /// <summary>
        /// Update the data from the message that was received
        /// </summary>
        /// <param name="msg">The message containing the new workstation configuration model</param>
        private void LoadConfigurationModelMessageReceived(LoadConfigurationModelMessage msg)
        {
            // Overwrites every edited value with the message's model. LastSavedConfigurationModel
            // and the password masks are left as they were, so IsDirty reports the difference.
            this.ConfigurationModel.CopyFrom(msg.Model);
        }

        #region Relay Commands

        /// <summary>
        /// Show the global monitor configuration window with the view model specific for this configuration menu
        /// </summary>
        private void ExecuteConfigureMonitorsCommand()
        {
            // Verifies the monitor manager's current monitors before opening the editor.
            IMonitorManager mgr = _monitorConfigRepository.MonitorManager;
            var monitorList = mgr.Monitors.ToList();

            if (!mgr.VerifyMonitors(monitorList))
            {
                // On failed verification, the OK button also closes any open monitor configuration
                // window.
                this._globalWindowManager.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.MonitorConfigValidationFailTitle, 
                        PhoenixStrings.MonitorConfigValidationFailMessage,
                        new DialogButtonCancel(PhoenixStrings.OkButton,
                            new RelayCommand(() => _globalWindowManager.CloseOpenedWindows<MonitorConfigurationWindow>(true)))
                    ));
            }
            else
            {
                // Shows the monitor configuration window and issue a log out if and when it's closed 
                var monitorConfigVM = ViewModelLocator.LocateViewModel<MonitorConfigurationWindowViewModel>();
                // The flag below is read after this call returns, so it reflects the window's
                // outcome; each opening overwrites the previous value, including with false.
                _globalWindowManager.ShowMonitorConfigurationWindow(monitorConfigVM);

                // set MonitorConfigurationHasChanged based on the result of user process monitor setting
                this.MonitorConfigurationHasChanged = monitorConfigVM.MustLogout;
            }

            // Raised on both paths so the summary text recounts the monitor collection.
            NotifyPropertyChanged(nameof(MonitorCurrentConfiguration));
        }

        /// <summary>
        /// Show the Add Phoenix Connection window.
        /// </summary>
        private void ExecuteAddSystemCommand()
        {
            // Unity passes the site mode to the view model constructor parameter named
            // useMultipleSystems.
            var parameter = new ParameterOverride("useMultipleSystems", this.ConfigurationModel.UseMultipleSites);
            ConfigureSystemConnectionWindowViewModel vm =
                ViewModelLocator.LocateViewModel<AddSystemConnectionViewModel>(parameter);

            // A null or false result leaves the workstation mode unchanged; only an explicit true
            // switches to SharedDisplay.
            bool? result = _globalWindowManager.ShowConfigureSystemConnectionWindow(vm, null);

            if (result == true)
                ConfigurationModel.WorkstationMode = Enum.WorkstationModeOption.SharedDisplay;
        }

        private bool TestNtpConnection()
        {
            // Unlike the NTP update after saving, this asks the helper for the Windows server
            // afresh.
            var ntpServerAddress = ConfigurationModel.NtpUseComputerDefault ? 
                _ntpHelper.GetWindowsNtpServer() : ConfigurationModel.NtpServer;

            // A null time from the helper counts as a failed connection.
            return _ntpHelper.GetNtpTime(ntpServerAddress).HasValue;
        }

        /// <summary>
        /// Determines what exception occurred during the save and displays error messages as needed
        /// </summary>
        /// <param name="e">The Serenity exception thrown</param>
        private void HandleNonUniqueSerResource(NonUniqueSerPropertyException e)
        {
            // Only a clash on the Number property marks the monitor number as not unique, though
            // the caller fails the save for any property.
            if (e.PropertyName == "Number")
                IsMonitorNumberUnique = false;
        }
        #endregion

        #region Properties

        public bool ShowWorkstationMode
        {
            get
            {
                // Shown only with a single monitor configuration and without multiple sites; two
                // monitors hide it.
                return !this.ConfigurationModel.UseMultipleSites && this._monitorConfigs.Count == 1;
            }
        }
        #endregion

        public void RaiseShowWorkstationModeChanged()
        {
            // ShowWorkstationMode depends on the monitor collection, whose changes this class does
            // not observe, so outside code calls this to refresh it.
            this.NotifyPropertyChanged(nameof(ShowWorkstationMode));
        }

        public override void Cleanup()
        {
            // Only defers to the base class cleanup.
            base.Cleanup();
        }

        public bool IsDirty
        {
            get
            {
                // Null and empty strings count as equal, so clearing an unset field is not a
                // change. Passwords are not compared here; CanExecuteApplyConfigurationCommand
                // checks them through the masked text controls.
                return !this.CompareStringForEqualityHandleNullAsEmpty(this.ConfigurationModel.WorkstationName, this.LastSavedConfigurationModel.WorkstationName) ||
                    !this.CompareStringForEqualityHandleNullAsEmpty(this.ConfigurationModel.AdminUsername, this.LastSavedConfigurationModel.AdminUsername) ||
                    this.ConfigurationModel.WorkstationMode != this.LastSavedConfigurationModel.WorkstationMode ||
                    this.ConfigurationModel.NtpUseComputerDefault != this.LastSavedConfigurationModel.NtpUseComputerDefault ||
                    !this.CompareStringForEqualityHandleNullAsEmpty(this.ConfigurationModel.NtpServer, this.LastSavedConfigurationModel.NtpServer) ||
                    this.ConfigurationModel.SharedDisplayModeNumber != this.LastSavedConfigurationModel.SharedDisplayModeNumber ||
                    !this.CompareStringForEqualityHandleNullAsEmpty(this.ConfigurationModel.SharedModeUsername, this.LastSavedConfigurationModel.SharedModeUsername) ||
                    this.ConfigurationModel.SharedModeShowCameraName != this.LastSavedConfigurationModel.SharedModeShowCameraName ||
                    this.ConfigurationModel.EnableGpuDecoding != this.LastSavedConfigurationModel.EnableGpuDecoding;
            }
        }

        public bool IsValid
        {
            // Runs the model's validation each time it is read.
            get { return this.ConfigurationModel.ValidateObject(); }
        }

        /// <summary>
        /// The first argument is the total number of monitor configurations and the second the
        /// number with a non-empty DecoderId; four configs with one decoder give 4 and 1.
        /// </summary>
        public string MonitorCurrentConfiguration => string.Format(PhoenixStrings.CurrentMonitorConfigurationText,
            _monitorConfigs.Count,
            _monitorConfigs.Where(m => !string.IsNullOrEmpty(m.DecoderId)).Count());

        public string WorkstationId { get; }

        private bool CompareStringForEqualityHandleNullAsEmpty(string string1, string string2)
        {
            // For example, null and empty compare equal, but null and a single space do not.
            return (string1 ?? string.Empty) == (string2 ?? string.Empty);
        }

        /// <summary>
        /// Compares against the values captured at construction, not the last save. Returns true
        /// when switching from SharedDisplay to Normal or when the name differs from the original;
        /// otherwise returns the monitor change flag.
        /// </summary>
        public bool MustLogout
        {
            get
            {
                // log out happens if and only if any one of the following conditions happened
                // user change mode from shared to non-shared
                // configuration setting in monitor assignment has changed.
                if (!SharedDisplayToNormalMode)
                {
                    // A null original name makes the comparison null, which is not false, so the
                    // name counts as unchanged. For an original "A" and a current "B", Equals
                    // gives false and the property returns true.
                    if (OriginalWorkstationName?.Equals(ConfigurationModel.WorkstationName) != false)
                    {
                        return MonitorConfigurationHasChanged;
                    }
                }

                return true;
            }
        }

        public bool SharedDisplayToNormalMode
        {
            get
            {
                // Uses the mode captured at construction, so it stays true after a save for as
                // long as this instance lives.
                return
                    OriginalWorkstationMode == Enum.WorkstationModeOption.SharedDisplay &&
                    ConfigurationModel.WorkstationMode == Enum.WorkstationModeOption.Normal;
            }
        }

        public bool IsInitialConfiguration
        {
            get { return _isInitialConfiguration; }
            // A plain setter with no change notification, unlike the other settable properties.
            set { _isInitialConfiguration = value; }
        }

        public string AdminPasswordObscured
        {
            get { return _adminPasswordObscured; }
            private set { this.Set(ref this._adminPasswordObscured, value); }
        }

        public string SharedModePasswordObscured
        {
            get { return _sharedModePasswordObscured; }
            private set { this.Set(ref this._sharedModePasswordObscured, value); }
        }

        /// <summary>
        /// Closes the opened monitor configuration windows
        /// </summary>
        private void CreateDialogButtonModelRequireLogOutAction()
        {
            // Passes true to CloseOpenedWindows, as the verification dialog in
            // ExecuteConfigureMonitorsCommand does.
            _globalWindowManager.CloseOpenedWindows<global::Dranetia.Phoenix.UI.Login.MonitorConfigurationWindow>(true);
        }
    }
}
