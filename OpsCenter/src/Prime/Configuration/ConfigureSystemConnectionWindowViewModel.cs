namespace Dranetia.Phoenix.UI.Prime.Configuration
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Net;
    using System.Runtime.Serialization;
    using System.Threading.Tasks;
    using GalaSoft.MvvmLight.Command;
    using Unity;
    using Unity.Resolution;
    using Dranetia.Phoenix.Common.Components;
    using Dranetia.Phoenix.Common.Dialogs;
    using Dranetia.Phoenix.Common.Extensions;
    using Dranetia.Phoenix.Common.Interfaces;
    using Dranetia.Phoenix.Common.Logging;
    using Dranetia.Phoenix.Common.Resources;
    using Dranetia.Phoenix.Common.Threading;
    using Dranetia.Phoenix.DataTypes.Enum;
    using Dranetia.Phoenix.Interfaces.Streaming;
    using Dranetia.Phoenix.Shared.Dialogs;
    using Dranetia.Phoenix.UI.Login;
    using Dranetia.Phoenix.UI.ViewModel;
    using Dranetia.Phoenix.UI.Util;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;

    /// <summary>
    /// The base abstract view model for connecting to a Phoenix system
    /// </summary>
    public abstract class ConfigureSystemConnectionWindowViewModel : SeViewModelBase
    {
        #region Private Class Variables
        private readonly ILoginManager _loginManager;
        protected readonly IGlobalWindowManager _globalWindowManager;
        /// <summary>
        /// The client factory that will be used to create our SER client
        /// </summary>
        protected readonly ISerClientFactory _serClientFactory;

        protected readonly ISchedulerFactory _schedulerFactory;

        private Dictionary<ServerConnectionBandwidth, string> _bandwidthValues;

        private string _userName = string.Empty;
        private string _userPassword = string.Empty;


        private string _errorMessage;

        private string _serverAddress = "";
        private int _serverPort = 443;
        private bool _serverUseSSL = true;
        private ServerConnectionBandwidth _serverConnectionBandwidth = ServerConnectionBandwidth.Gbps10;
        private string _notes;

        private bool _showHiddenOptions;

        private string _duplicateSystemNameInfoText;
        #endregion Private Class Variables

        #region Public Properties
        /// <summary>
        /// Contains the mapping of all the Bandwidth options
        /// </summary>
        public Dictionary<ServerConnectionBandwidth, string> BandwidthValues
        {
            get
            {
                // Built once on first read and cached; the labels are formatted from localized
                // unit strings at that moment, so a later culture change does not relabel them.
                return _bandwidthValues ?? (_bandwidthValues = new Dictionary<ServerConnectionBandwidth, string>
                {
                    { ServerConnectionBandwidth.Kbps512, string.Format("512 {0}", PhoenixStrings.Kbps)},
                    { ServerConnectionBandwidth.Mbps1, string.Format("1 {0}", PhoenixStrings.Mbps) },
                    { ServerConnectionBandwidth.Mbps5, string.Format("5 {0}", PhoenixStrings.Mbps) },
                    { ServerConnectionBandwidth.Mbps10, string.Format("10 {0}", PhoenixStrings.Mbps) },
                    { ServerConnectionBandwidth.Mbps50, string.Format("50 {0}", PhoenixStrings.Mbps) },
                    { ServerConnectionBandwidth.Mbps100, string.Format("100 {0}", PhoenixStrings.Mbps) },
                    { ServerConnectionBandwidth.Gbps1, string.Format("1 {0}", PhoenixStrings.Gbps) },
                    { ServerConnectionBandwidth.Gbps10, string.Format("10 {0}", PhoenixStrings.Gbps) }
                });
            }
        }

        /// <summary>
        /// The result of the dialog, passed to the window when it closes
        /// </summary>
        public bool? DialogResult { get; set; } = false;

        /// <summary>
        /// The length limit is declared here but the setter does not call ValidateProperty, so it
        /// is only enforced where the whole object is validated.
        /// </summary>
        [StringLength(64)]
        public string UserName
        {
            get { return _userName; }
            set { Set(ref _userName, value); }
        }

        public string UserPassword
        {
            get { return _userPassword; }
            set
            {
                // Only a real change is stored, validated and announced, which avoids redundant
                // notifications when the same password is assigned again.
                if (_userPassword.IsDifferent(value))
                {
                    _userPassword = value;
                    ValidateProperty("UserPassword", value);
                    NotifyPropertyChanged("UserPassword");
                }
            }
        }

        [DataMember]
        [StringLength(50)]
        public string ServerAddress
        {
            get
            {
                return _serverAddress;
            }
            set
            {
                // A null value stays null after the trim, and CleanupIpv6Address then runs on
                // null, so its own null handling decides the outcome.
                _serverAddress = value?.Trim();
                _serverAddress = _serverAddress.CleanupIpv6Address();
                // Validation receives the raw value, not the trimmed and cleaned one, so a
                // 50-character limit is checked against the text before trimming.
                ValidateProperty("ServerAddress", value);
                NotifyPropertyChanged("ServerAddress");
            }
        }

        [DataMember]
        [Range(1, 65535)]
        public int ServerPort
        {
            get
            {
                return _serverPort;
            }
            set
            {
                // The value is stored before validation, so an out-of-range port such as 0 or
                // 70000 is kept and only reported as a validation error.
                _serverPort = value;
                ValidateProperty("ServerPort", value);
                NotifyPropertyChanged("ServerPort");
            }
        }

        public bool ServerUseSSL
        {
            get { return _serverUseSSL; }
            set
            {
                _serverUseSSL = value;
                NotifyPropertyChanged("ServerUseSSL");
            }
        }

        /// <summary>
        /// Contains the desired server connection bandwidth type.
        /// </summary>
        public ServerConnectionBandwidth ServerConnectionBandwidth
        {
            get
            {
                return _serverConnectionBandwidth;
            }
            set
            {
                _serverConnectionBandwidth = value;
                NotifyPropertyChanged("ServerConnectionBandwidth");
            }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { Set(ref _errorMessage, value); }
        }

        public ILoginManager LoginManager
        {
            get { return _loginManager; }
        }

        public string Notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                NotifyPropertyChanged("Notes");
            }
        }

        /// <summary>
        /// True if the hidden diagnostic options should be shown (such as changing ports, client suffix, etc)
        /// </summary>
        public bool ShowHiddenOptions
        {
            get { return _showHiddenOptions; }
            set
            {
                _showHiddenOptions = value;
                NotifyPropertyChanged("ShowHiddenOptions");
            }
        }

        /// <summary>
        /// Fixed at construction; it decides whether credentials are shown in the dialog, offered
        /// for saving, and written back on save.
        /// </summary>
        public bool UseMultipleSystems { get; }

        public bool IsConnectionSuccessful
        {
            get
            {
                return _isConnectionSuccessful;
            }
            set
            {
                _isConnectionSuccessful = value;
                NotifyPropertyChanged("IsConnectionSuccessful");
            }
        }

        public bool IsConnectionFailed
        {
            get
            {
                return _isConnectionFailed;
            }
            set
            {
                _isConnectionFailed = value;
                NotifyPropertyChanged("IsConnectionFailed");
            }
        }

        public bool IsDuplicateNamesExist
        {
            get
            {
                return _isDuplicateNamesExist;
            }
            set
            {
                _isDuplicateNamesExist = value;
                NotifyPropertyChanged("IsDuplicateNamesExist");
            }
        }

        public string DuplicateSystemNameInfoText
        {
            get { return _duplicateSystemNameInfoText; }
            set
            {
                _duplicateSystemNameInfoText = value;
                NotifyPropertyChanged("DuplicateSystemNameInfoText");
            }
        }

        public bool TestConnectionInProgress
        {
            get { return _testConnectionInProgress; }
            set
            {
                _testConnectionInProgress = value;
                NotifyPropertyChanged("TestConnectionInProgress");
            }
        }

        public string SystemName
        {
            get
            {
                return _systemName;
            }
            set
            {
                _systemName = value;
                NotifyPropertyChanged("SystemName");
            }
        }

        public ProtocolType DesiredProtocol
        {
            get { return _desiredProtocol; }
            set { Set(ref _desiredProtocol, value); }
        }
        
        public bool MulticastAllowed
        {
            // Bound to IsEnabled of the multicast checkbox; it changes only through
            // LocalhostDisallowsMulticast.
            get => _multicastAllowed;
            set
            {
                // Notifies only on a real change, because LocalhostDisallowsMulticast assigns it
                // on every address edit.
                if (_multicastAllowed != value)
                {
                    _multicastAllowed = value;
                    NotifyPropertyChanged(nameof(MulticastAllowed));
                }
            }
        }

        /// <summary>
        /// True if the user has chosen to warn on certificate validation issues
        /// </summary>
        public bool WarnOnInsecureCertificate
        {
            get { return _warnOnInsecureCertificate; }
            set
            {
                _warnOnInsecureCertificate = value;
                NotifyPropertyChanged("WarnOnInsecureCertificate");
            }
        }
        #endregion Public Properties

        #region Commands
        public RelayCommand<ICloseable> CancelCommand { get; private set; }

        /// <summary>
        /// The command to be executed when the accept button is clicked.
        /// </summary>
        public RelayCommand<object> SaveSystemConnectionCommand { get; private set; }

        /// <summary>
        /// The command to be executed when the test connection button is clicked.
        /// </summary>
        public RelayCommand<IHaveMaskedText> TestSystemConnectionCommand { get; private set; }

        /// <summary>
        /// The command to be executed when the "..." button is clicked on the edit connection window
        /// </summary>
        public RelayCommand ShowHiddenOptionsCommand { get; private set; }

        /// <summary>
        /// The command to be executed when the user checks or unchecks "Use SSL"
        /// </summary>
        public RelayCommand UseSSLChangedCommand { get; private set; }

        /// <summary>
        /// The command of the Allow RTSP, UDP and multicast boxes: it turns the box's flag (TCP, UDP, Multicast) of
        /// DesiredProtocol on or off, which the boxes show.
        /// </summary>
        public RelayCommand<ProtocolType> ToggleProtocolCommand { get; private set; }
        #endregion Commands

        #region Events
        public event EventHandler<EventArgs> ClearPasswordEvent;
        #endregion Events

        /// <summary>
        /// Creates a new instance of the ConfigureSystemConnectionWindowViewModel class.
        /// This sets up the commands.
        /// </summary>
        protected ConfigureSystemConnectionWindowViewModel(IGlobalWindowManager globalWindowManager, ILoginManager loginManager,
            ISerClientFactory serClientFactory, bool useMultipleSystems, ISchedulerFactory schedulerFactory)
        {
            _loginManager = loginManager;
            _globalWindowManager = globalWindowManager;
            _serClientFactory = serClientFactory;
            UseMultipleSystems = useMultipleSystems;
            _schedulerFactory = schedulerFactory;

            CancelCommand = new RelayCommand<ICloseable>(ExecuteCancelCommand);

            SaveSystemConnectionCommand = new RelayCommand<object>(ExecuteSaveSystemCommand, CanExecuteSaveSystemCommand);
            TestSystemConnectionCommand = new RelayCommand<IHaveMaskedText>(ExecuteTestSystemConnectionCommand, CanExecuteTestSystemConnectionCommand);
            ShowHiddenOptionsCommand = new RelayCommand(ExecuteShowHiddenOptionsCommand);
            UseSSLChangedCommand = new RelayCommand(ExecuteUseSSLChangedCommand);
            ToggleProtocolCommand = new RelayCommand<ProtocolType>(protocol => DesiredProtocol ^= protocol);

            // Every address change re-evaluates multicast; Cleanup removes this handler, so a view
            // model that skips Cleanup keeps it attached.
            PropertyChanged += ConfigureSystemConnectionWindowViewModel_PropertyChanged;
        }

        private void ConfigureSystemConnectionWindowViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ServerAddress))
            {
                LocalhostDisallowsMulticast();
                // Save and test need an address; MvvmLight 5's RelayCommand is told, the CommandManager does not ask it.
                SaveSystemConnectionCommand.RaiseCanExecuteChanged();
                TestSystemConnectionCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Multicast is not allowed when connecting to the local machine, so it is removed from the desired protocols
        /// </summary>
        protected void LocalhostDisallowsMulticast()
        {
            // An empty or null address counts as not local, so multicast is allowed again.
            if (!string.IsNullOrEmpty(ServerAddress))
            {
                if (string.Equals("localhost", ServerAddress, StringComparison.OrdinalIgnoreCase)
                    || string.Equals("127.0.0.1", ServerAddress, StringComparison.OrdinalIgnoreCase))
                {
                    MulticastAllowed = false;
                    // Clears only the multicast flag and keeps the other protocol flags, e.g.
                    // AllowAll becomes AllowAll without Multicast.
                    DesiredProtocol &= ~ProtocolType.Multicast;
                    return;
                }
            }
            // Leaving localhost enables the option again but does not restore the multicast flag
            // in DesiredProtocol; the user has to re-select it.
            MulticastAllowed = true;
        }

        /// <summary>
        /// Command handler for closing the window when the cancel button is clicked
        /// </summary>
        private void ExecuteCancelCommand(ICloseable windowCloseable)
        {
            if (null != windowCloseable)
                windowCloseable.Close();
        }
            
        protected abstract void SaveSystem(IHaveMaskedText passwordProvider, ICloseable windowCloseable);

        /// <summary>
        /// Determines whether the system connection can be saved
        /// </summary>
        private bool CanExecuteSaveSystemCommand(object parameter)
        {
            return !string.IsNullOrEmpty(ServerAddress);
        }

        /// <summary>
        /// Command handler for saving the system connection when the accept button is clicked
        /// </summary>
        private void ExecuteSaveSystemCommand(object parameter)
        {
            // The parameter must be a two-element array of password provider then window. A
            // non-array makes parameters null and the indexing throws. A first element that is not
            // IHaveMaskedText makes the cast throw.
            var parameters = parameter as object[];
            var passwordProvider = (IHaveMaskedText)parameters[0];
            // The window may be null here; SaveSystem receives it as given.
            var window = parameters[1] as ICloseable;

            SaveSystem(passwordProvider, window);
        }

        /// <summary>
        /// Command handler for testing the system connection when the test button is clicked. This command prompts
        /// for credentials and tries to login to the server.
        /// </summary>
        private async void ExecuteTestSystemConnectionCommand(IHaveMaskedText passwordProvider)
        {
            try
            {
                //Initially reset
                IsConnectionSuccessful = false;
                IsConnectionFailed = false;
                IsDuplicateNamesExist = false;

                string username;
                string password;
                // The credential prompt is skipped only when both a username and a masked password
                // are already present; if either is empty the prompt asks for both.
                if (string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(passwordProvider.MaskedText))
                {
                    var override1 = new ParameterOverride("systemName", ServerAddress);

                    var userVm = ViewModelLocator.LocateViewModel<UserCredentialsWindowViewModel>(override1);
                    userVm.ShowSaveCredentials = UseMultipleSystems;

                    bool? response = _globalWindowManager.ShowUserCredentialsDialog(userVm);
                    // A dialog closed without a result counts the same as Cancel and leaves the
                    // status flags all false.
                    if (!response.HasValue || (!response.Value))
                    {
                        return;
                    }

                    // Saved credentials go into the view model, so a later save writes them;
                    // without the option they are used for this test only.
                    if (userVm.SaveCredentials)
                    {
                        //we have been asked to save the username and password in the ViewModel and the view will save this for us when we press "connect"
                        UserName = userVm.Username;
                        UserPassword = userVm.Password;
                    }

                    username = userVm.Username;
                    password = userVm.Password;
                }
                else
                {//We've already provided the username and password, there's no need to try to retrieve from the UI since we're using masked text.
                    username = UserName;
                    password = passwordProvider.MaskedText;
                }

                await TestConnection(username, password);
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }
        }

        private async Task TestConnection(string username, string password)
        {
            // IsConnectionFailed is always the inverse of IsConnectionSuccessful once a test
            // finishes, and both are false while one runs.
            IsConnectionSuccessful = await TestNormalConnection(username, password);
            IsConnectionFailed = !IsConnectionSuccessful;
        }

        private bool _testConnectionInProgress;
        private string _systemName;
        private bool _warnOnInsecureCertificate;
        private bool _isConnectionSuccessful;
        private bool _isConnectionFailed;
        private bool _isDuplicateNamesExist;
        private ProtocolType _desiredProtocol = ProtocolType.AllowAll;
        private bool _multicastAllowed = true;
        /// <summary>
        /// Address the edited system had when the dialog opened, so the duplicate-name check does
        /// not flag the system being edited itself.
        /// </summary>
        protected string _originalServerAddress;

        private async Task<bool> TestNormalConnection(string username, string password)
        {
            // Blocks CanExecuteTestSystemConnectionCommand, so a second test cannot start until
            // the finally block resets this flag.
            TestConnectionInProgress = true;
            ISerenityClient systemClient = null;
            try
            {
                // Uses the port, SSL choice and address currently in the form, not the saved
                // configuration, so unsaved edits are what get tested.
                systemClient = await _serClientFactory.CreateClientAsync(ServerAddress, username, password, ServerPort, ServerUseSSL,
                    _loginManager.GetWorkstationId(), null, false, this.GetMethodName());

                // A null client is reported as a failed test, not as an exception.
                if (null == systemClient)
                {
                    return false;
                }

                var system = await systemClient.GetSystemAsync();
                // Only reached after a successful login; it updates SystemName, which the edit
                // view model writes back as ServerAlias on save.
                CheckForDuplicateSystemName(system.Name, ServerAddress);
                return true;
            }
            catch (Exception e)
            {
                var serEx = e as SerenityException;
                if (serEx != null)
                {//We have a serenity exception, let's see if it's one that we can handle
                    Log.DebugException(serEx);
                    // Only Forbidden combined with UserPasswordExpired opens the change-password
                    // dialog; every other Serenity error falls through to a failed test.
                    if (serEx.HttpCode == HttpStatusCode.Forbidden && serEx.Code == SerenityCode.UserPasswordExpired)
                    {//The password is expired, let the user update the password
                        var changePasswordViewModel = new ChangePasswordWindowViewModel(_schedulerFactory, 
                                                                                        serEx.SerenityError, username, ServerAddress, true);
                        //show the change password dialog
                        _globalWindowManager.ShowChangePasswordWindow(changePasswordViewModel);
                        // An expired password counts as a successful test, because the server
                        // accepted the address and the user name.
                        return true;
                    }
                }

                Log.DebugException(e);
                return false;
            }
            finally
            {
                // The client is disposed whatever the outcome, and the in-progress flag is cleared
                // even when an exception propagates.
                systemClient?.Dispose();
                TestConnectionInProgress = false;
            }
        }

        private void CheckForDuplicateSystemName(string name, string address)
        {
            // A server that reports no name changes neither the duplicate flag nor SystemName.
            if (string.IsNullOrEmpty(name))
            {
                return;
            }

            // A duplicate is another site with the same alias whose address differs from both the
            // tested and the original address; the comparisons are case-sensitive.
            var match = LoginManager.ConfigurationModel.Sites
                .FirstOrDefault(sm => sm.ServerAlias.Equals(name) &&
                                      !sm.ServerAddress.Equals(address) &&
                                      !sm.ServerAddress.Equals(_originalServerAddress));

            // The flag is only set here; it is cleared at the start of each test, not here when no
            // match is found.
            if (match != null)
            {
                IsDuplicateNamesExist = true;
                DuplicateSystemNameInfoText = string.Format(PhoenixStrings.DuplicateSystemNameInfoText, name);
            }
            SystemName = name;
        }

        /// <summary>
        /// Determines whether the system connection can be tested
        /// </summary>
        private bool CanExecuteTestSystemConnectionCommand(IHaveMaskedText passwordProvider)
        {
            return !string.IsNullOrEmpty(ServerAddress)
                   && !TestConnectionInProgress;
        }
    
        /// <summary>
        /// Command handler for when the "..." button is clicked on the edit connection window. This causes the hidden options
        /// to display or be hidden.
        /// </summary>
        private void ExecuteShowHiddenOptionsCommand()
        {
            ShowHiddenOptions = !ShowHiddenOptions;
        }


        /// <summary>
        /// Command handler for when the "Use SSL" checkbox is checked or unchecked. This automatically changes
        /// the server port value.
        /// </summary>
        private void ExecuteUseSSLChangedCommand()
        {
            // Overwrites any custom port with the default for the chosen scheme: 443 with SSL, 80
            // without.
            ServerPort = (ServerUseSSL ? 443 : 80);
        }

        private void FireClearPasswordEvent()
        {
            ClearPasswordEvent?.Invoke(this, null);
        }

        /// <summary>
        /// Saves the current configuration, telling the user when the save failed
        /// </summary>
        /// <returns>True if the configuration was saved</returns>
        protected bool SaveCurrentConfiguration()
        {
            bool saved = false;
            try
            {
                // Only UnauthorizedAccessException is caught; any other exception from saving
                // propagates to the caller and skips the error dialog.
                saved = LoginManager.SaveConfiguration(LoginManager.ConfigurationModel);
            }
            catch (UnauthorizedAccessException e)
            {
                Log.DebugException(e);
            }

            // A false return and a caught access error both show the same save-failed dialog.
            if (!saved)
            {
                _globalWindowManager.ShowConfirmationDialog(new ConfirmationDialogViewModel(PhoenixStrings.SaveFailedDialogTitle,
                    PhoenixStrings.ConfigurationFileSaveFailedMessage,
                    new DialogButtonModel[] { new DialogButtonCancel(PhoenixStrings.OkButton, null, null) }));
            }

            return saved;
        }

        public override void Cleanup()
        {
            PropertyChanged -= ConfigureSystemConnectionWindowViewModel_PropertyChanged;
            base.Cleanup();
        }
    }
}
