/*
 * Holds the bindable state and helper logic of the system settings tab: general and cluster
 * settings, LDAP, SMTP, SMS through Twilio, database backups, certificates and member systems,
 * together with the commands the view binds to. Property setters push changes onward: toggling
 * node counts or editing virtual IPs re-runs the cluster modified checks, and the multicast flags
 * rewrite the cluster config's transcast string. Validation helpers decide whether the test and
 * save actions may run, reading secrets from IHaveMaskedText providers handed in from the view.
 * OnActivated initializes, updates permissions and loads every section under an in-progress flag.
 * Each refresh method fetches one section from the server client; a null result clears that
 * section's permission and switches back to the general settings tab, and pending SMS edits raise
 * a save-or-discard dialog when the user leaves that tab.
 */
using Common.Command;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Constants;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Messages;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Components;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.Shared;
using Dranetia.Serenity.Resources;
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO.Compression;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.AccessControl;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Dranetia.Phoenix.DrareDor.Tabs.Config
{
    public partial class ManageSystemViewModel : TabViewModelBase
    {
        #region private

        /// <summary>
        /// Decides whether the LDAP settings are complete enough to test or save. Two-stage binding
        /// is required when either LdapUsersAndRoles is true or TwoStageBinding is set, and it then
        /// needs a search DN plus a non-empty password from the supplied provider. With a null
        /// provider that password check fails, so validation only passes when two-stage binding is
        /// off.
        /// </summary>
        bool LdapValidation(IHaveMaskedText searchDNPassword = null)
        {
            bool ldapUsersAndRoles = (LdapModel.LdapUsersAndRoles == true);
            bool hasTwoStageBinding = ldapUsersAndRoles || LdapModel.TwoStageBinding;

            // Shared settings need a non-zero port, server name, base DN and search attributes.
            // For example, port 0 with every string filled still fails.
            bool isSharedSettingValid = (LdapModel.ServerPort != 0
                && LdapModel.ServerName.HasValue()
                && LdapModel.BaseDn.HasValue()
                && LdapModel.SearchAttributes.HasValue()
                && (!hasTwoStageBinding || (LdapModel.SearchDn.HasValue() && searchDNPassword?.MaskedText.HasValue() == true)));
            // A system DN is demanded only in users-and-roles mode; otherwise this part is always
            // true.
            bool isNonSharedSettingValid = (!ldapUsersAndRoles || LdapModel.VxSystemDn.HasValue());

            // Single sign-on adds one more requirement: an Active Directory domain. With SSO off
            // the domain is ignored.
            return isSharedSettingValid && isNonSharedSettingValid && (!LdapModel.IsSingleSignOnEnabled || LdapModel.ActiveDirectoryDomain.HasValue());
        }

        private void ExecuteTestConnection(IHaveMaskedText searchDnPassword)
        {
            // The typed password is copied into the model only when non-empty, so an empty box
            // leaves whatever password the model already holds for the test window to use.
            if (!string.IsNullOrEmpty(searchDnPassword?.MaskedText))
            {
                LdapModel.SearchDnPassword = searchDnPassword.MaskedText;
            }

            _windowMgr.ShowLdapTestConnectionWindow(LdapModel);
        }

        private bool CanExecuteTestSmtpConnectionCommand()
        {
            return SmtpValidation();
        }

        private bool SmtpValidation()
        {
            // The password is required only while the saved SMTP model has no username. Once a
            // username has been saved, a blank password field still validates.
            return
                SmtpModel.FromAddress.HasValue() &&
                SmtpModel.Port != 0 &&
                SmtpModel.Host.HasValue() &&
                SmtpModel.Username.HasValue() &&
                (_savedSmtpModel.Username.HasValue() || SmtpModel.Password.HasValue());
        }

        private void ExecuteTestSmtpConnection()
        {
            // A new model built from SmtpModel is recorded only when the test window reports
            // success. A failed or cancelled test keeps the previous record.
            if (_windowMgr.ShowSmtpTestConnectionWindow(SmtpModel))
            {
                _testConnectionSuccessedSmtpModel = new DrareDorSmtpModel(SmtpModel);
            }
        }

        private bool CanExecuteTestTwilioConnectionCommand(IHaveMaskedText authToken = null)
        {
            // The test button is usable only with SMS enabled and a complete Twilio configuration,
            // including a token typed into the box.
            return TwilioModel.IsSmsEnabled && IsTwilioConfigValid(authToken);
        }

        private bool IsTwilioConfigValid(IHaveMaskedText authToken = null)
        {
            // The auth token must come from the masked text provider. A token already stored in
            // TwilioModel does not satisfy this check, and a null provider fails it.
            return TwilioModel.FromNumber.HasValue() && TwilioModel.AccountSID.HasValue() && !string.IsNullOrEmpty(authToken?.MaskedText);
        }

        private bool IsTwilioConfigSaveable(IHaveMaskedText authToken)
        {
            // With SMS disabled the settings can always be saved. With SMS enabled, both the
            // model's own IsValid and the field check must pass, so a token has to be typed before
            // saving.
            return !TwilioModel.IsSmsEnabled || (TwilioModel.IsValid && IsTwilioConfigValid(authToken));
        }

        private void ExecuteTestTwilioConnection(IHaveMaskedText authToken = null)
        {
            // Same pattern as the LDAP test: a non-empty typed token overwrites
            // TwilioModel.AuthToken, and an empty box keeps the current value.
            if (!string.IsNullOrEmpty(authToken?.MaskedText))
            {
                TwilioModel.AuthToken = authToken.MaskedText;
            }

            // On success, a model built from the tested Twilio settings is recorded, mirroring the
            // SMTP test.
            if (_windowMgr.ShowSmsTestConnectionWindow(TwilioModel))
            {
                _testConnectionSuccessedTwilioModel = new DrareDorTwilioModel(TwilioModel);
            }
        }

        private void ExecuteOpenTwilioInfoCommand()
        {
            _windowMgr.ShowSmsTwilioInfoWindow();
        }

        #endregion private

        #region public

        #region General

        public DrareDorVxClusterConfigModel VxClusterConfig
        {
            get
            {
                return _vxClusterConfig;
            }

            // Besides storing the value, the setter wires the config back to TestPathConnection so
            // the model can validate network storage paths. It also hands the config, even when
            // null, to NetworkPathDetails, then re-runs the cluster modified handling.
            set
            {
                Set(ref _vxClusterConfig, value);
                if (_vxClusterConfig != null)
                {
                    _vxClusterConfig.TestPathConnectionCallback = TestPathConnection;
                }

                NetworkPathDetails.NetworkInfo = _vxClusterConfig;
                HandleClusterConfigModified();
            }
        }

        public DrareDorVxClusterConfigModel VxClusterConfigCopy
        {
            get
            {
                return _vxClusterConfigCopy;
            }

            set
            {
                Set(ref _vxClusterConfigCopy, value);
            }
        }

        public bool IsClusterConfigValid
        {
            get
            {
                return HasClusterConfigPermission && VxClusterConfig != null && VxClusterConfigCopy != null;
            }
        }

        public bool IsExportPathConfigurable
        {
            get
            {
                return _isExportPathConfigurable;
            }
            set
            {
                Set(ref _isExportPathConfigurable, value);
            }
        }

        public bool IsTranscastMethodConfigurable
        {
            get
            {
                return _isTranscastMethodConfigurable;
            }
            set
            {
                Set(ref _isTranscastMethodConfigurable, value);
            }
        }

        public bool AllowMulticastToCamera
        {
            get
            {
                return _allowMulticastToCamera;
            }
            set
            {
                // The transcast string is rebuilt only when Set reports a real change, so
                // assigning the same value does nothing extra.
                bool change = Set(ref _allowMulticastToCamera, value);
                if (change)
                {
                    RefreshVxClusterConfigMgTranscast(VxClusterConfig);
                }
            }
        }

        public bool AllowMulticastToClient
        {
            get
            {
                return _allowMulticastToClient;
            }
            set
            {
                // Works like AllowMulticastToCamera; both flags feed the same combined
                // camera-client transcast value.
                bool change = Set(ref _allowMulticastToClient, value);
                if (change)
                {
                    RefreshVxClusterConfigMgTranscast(VxClusterConfig);
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the system.
        /// </summary>
        /// <value>The name of the system.</value>
        public string SystemName
        {
            get
            {
                return _systemName;
            }
            set
            {
                Set(ref _systemName, value);
            }
        }

        /// <summary>
        /// Read straight from the server client on every access; this class keeps no copy of it.
        /// </summary>
        public bool IsSystemEditable => _serClient.IsSystemEditable;

        /// <summary>
        /// Gets or sets the name of the company.
        /// </summary>
        /// <value>The name of the company.</value>
        public string CompanyName
        {
            get
            {
                return _companyName;
            }
            set
            {
                Set(ref _companyName, value);
            }
        }

        /// <summary>
        /// Gets the IP address of the connected core from the SiteManager.
        /// </summary>
        public string CoreIP => _siteManager.SelectedSite?.Address;

        /// <summary>
        /// Gets or sets a boolean flag indicating whether or not the system has multiple cores.
        /// </summary>
        public bool HasMultipleCores
        {
            get { return _hasMultipleCores; }
            // Turning multiple cores off also clears CoreVIP. That assignment runs the CoreVIP
            // setter, which already triggers one cluster modified check before the one below.
            // HasMultipleNodes is notified because it is computed from this flag.
            set
            {
                Set(ref _hasMultipleCores, value);
                if (!value)
                {
                    CoreVIP = string.Empty;
                }
                NotifyPropertyChanged(() => HasMultipleNodes);
                // The modified check reads this flag, so a toggle re-runs it for Save.
                ExecuteClusterModifiedCommand();
            }
        }

        public bool HasSingleMediaGateway
        {
            get { return _hasSingleMediaGateway; }
            set { Set(ref _hasSingleMediaGateway, value); }
        }
        public bool HasMultipleMediaGateways
        {
            get { return _hasMultipleMediaGateways; }
            // Turning multiple media gateways off clears MediaGatewayVIP through its setter, which
            // runs the cluster modified check. The media gateway modified check then runs
            // separately.
            set
            {
                Set(ref _hasMultipleMediaGateways, value);
                if (!value)
                {
                    MediaGatewayVIP = string.Empty;
                }
                NotifyPropertyChanged(() => HasMultipleNodes);
                ExecuteMediaGatewayModifiedCommand();
            }
        }

        public bool IsMultipleCoresEnabled
        {
            get { return _isMultipleCoresEnabled; }
            set { Set(ref _isMultipleCoresEnabled, value); }
        }

        public bool IsMediaGatewayVIPAvailable
        {
            // False only when the config supports availability modes, the mode is not Invalid, and
            // CoreVIP and MediaGatewayVIP hold the same non-empty value. For example, identical
            // VIPs in a valid mode disable the media gateway VIP; clearing CoreVIP makes it
            // available again. With no config loaded it reports true.
            get 
            {
                if (VxClusterConfig == null)
                {
                    return true;
                }

                return !VxClusterConfig.IsAvailabilityModeSupported ||
                    VxClusterConfig.AvailabilityMode == ClusterAvailabilityMode.Invalid ||
                    CoreVIP.IsNullOrEmpty() ||
                    CoreVIP != MediaGatewayVIP;
            }
        }

        public bool IsMultipleMediaGatewaysEnabled
        {
            get { return _isMultipleMediaGatewaysEnabled; }
            set { Set(ref _isMultipleMediaGatewaysEnabled, value); }
        }

        public bool HasMultipleNodes
        {
            // Computed rather than stored, so the two setters it depends on raise its change
            // notification themselves.
            get { return HasMultipleCores || HasMultipleMediaGateways; }
        }

        public bool ClusterCoresModified
        {
            get { return _clusterCoresModified; }
            set { Set(ref _clusterCoresModified, value); }
        }

        public bool ClusterMediaGatewaysModified
        {
            get { return _clusterMediaGatewaysModified; }
            set { Set(ref _clusterMediaGatewaysModified, value); }
        }

        /// <summary>
        /// Gets or sets the virtual IP pointing to the set of servers configured as VxCore instances.
        /// </summary>
        public string CoreVIP
        {
            get { return _coreVIP; }
            // Both VIP setters notify IsMediaGatewayVIPAvailable, since it compares the two
            // values. They re-run the modified check even when Set found no change.
            set
            {
                Set(ref _coreVIP, value);
                NotifyPropertyChanged(() => IsMediaGatewayVIPAvailable);
                ExecuteClusterModifiedCommand();
            }
        }

        /// <summary>
        /// Gets or sets the virtual IP pointing to the set of servers configured as VxMediaGateway instances.
        /// </summary>
        public string MediaGatewayVIP
        {
            get { return _mediaGatewayVIP; }
            set
            {
                Set(ref _mediaGatewayVIP, value);
                NotifyPropertyChanged(() => IsMediaGatewayVIPAvailable);
                ExecuteClusterModifiedCommand();
            }
        }

        /// <summary>
        /// Gets or sets the IP or hostname of the media gateway server.
        /// </summary>
        public string MediaGatewayHostAddress
        {
            get { return _mediaGatewayHostAddress; }
            set { Set(ref _mediaGatewayHostAddress, value); }
        }

        /// <summary>
        /// Gets or sets the system time for all the systems configured in VMA.
        /// </summary>
        public ConfigTimeModel ConfigTime
        {
            get
            {
                return _configTime;
            }

            set
            {
                Set(ref _configTime, value);
            }
        }

        public ConfigBookmarkModel ConfigBookmark
        {
            get
            {
                return _configBookmark;
            }

            set
            {
                Set(ref _configBookmark, value);
            }
        }

        /// <summary>
        /// False when there is no site manager or it lacks the view permission.
        /// </summary>
        public override bool ShowTab => _siteManager?.HasSystemTabViewPermission == true;

        public bool HasClusterConfigPermission
        {
            get { return _hasClusterConfigPermission; }
            set { Set(ref _hasClusterConfigPermission, value); }
        }

        public bool HasAggregationPermission
        {
            get { return _hasAggregationPermission; }
            set { Set(ref _hasAggregationPermission, value); }
        }

        public bool IsDbBackupLocationValidationInProgress
        {
            get { return _isDbBackupLocationValidationInProgress; }
            set { Set(ref _isDbBackupLocationValidationInProgress, value); }
        }

        public bool DbStorageValidationResult
        {
            get { return _dbStorageValidationResult; }
            set { Set(ref _dbStorageValidationResult, value); }
        }

        public bool HasBackupPermission
        {
            get { return _hasBackupPermission; }
            set { Set(ref _hasBackupPermission, value); }
        }

        public bool HasLdapPermission
        {
            get { return _hasLdapPermission; }
            set { Set(ref _hasLdapPermission, value); }
        }

        public bool HasSmtpPermission
        {
            get { return _hasSmtpPermission; }
            set { Set(ref _hasSmtpPermission, value); }
        }

        public bool HasTwilioPermission
        {
            get { return _hasTwilioPermission; }
            set { Set(ref _hasTwilioPermission, value); }
        }

        /// <summary>
        /// Private, unlike the other permission flags, so the view cannot bind to it.
        /// </summary>
        private bool HasAssignRolesPermission
        {
            get { return _hasAssignRolesPermission; }
            set { Set(ref _hasAssignRolesPermission, value); }
        }

        /// <summary>
        /// Plain auto-property with no change notification, unlike CurrentConfigServer.
        /// </summary>
        public DrareDorConfigServerModel OriginalConfigServer { get; set; }

        public DrareDorConfigServerModel CurrentConfigServer
        {
            get { return _configServer; }
            set
            {
                Set(ref _configServer, value);
            }
        }

        public bool IsOnActivatedInProgress
        {
            get { return _isOnActivatedInProgress; }
            set { Set(ref _isOnActivatedInProgress, value); }
        }

        public bool IsShowingLoadingConfiguration
        {
            get { return _isShowingLoadingConfiguration; }
            set { Set(ref _isShowingLoadingConfiguration, value); }
        }

        public bool IsLoadingAllConfigDetails
        {
            get { return _isLoadingAllConfigDetails; }
            set { Set(ref _isLoadingAllConfigDetails, value); }
        }

        public bool IsLoadingGeneralSettingsConfig
        {
            get { return _isLoadingGeneralSettingsConfig; }
            set { Set(ref _isLoadingGeneralSettingsConfig, value); }
        }

        public bool IsSaveClusterConfigInProgress
        {
            get { return _isSaveClusterConfigInProgress; }
            set { Set(ref _isSaveClusterConfigInProgress, value); }
        }

        public bool IsSaveInProgress
        {
            get { return _isSaveInProgress; }
            set { Set(ref _isSaveInProgress, value); }
        }

        public bool IsSavedSuccessfully
        {
            get { return _isSavedSuccessfully; }
            set { Set(ref _isSavedSuccessfully, value); }
        } 
        #endregion General

        public int SelectedTabIndex
        {
            get
            {
                return _selectedTabIndex;
            }
            // The SMS prompt runs before the index changes, while the old tab is still current. It
            // also fires when the refresh methods switch tabs from code. The index is cast
            // straight to SystemTabType, so tab order in the view must match the enum order;
            // HandleUnsavedChanges reads the resulting type.
            set
            {
                PromptToSaveSmsChanges();
                Set(ref _selectedTabIndex, value);
                _selectedTabType = (SystemTabType)_selectedTabIndex;
            }
        }

        public LdapModel LdapModel
        {
            get
            {
                return _ldapModel;
            }
            // Only replaced as a whole, for example by RefreshLdapModel; edits made in the view go
            // into this instance.
            private set
            {
                Set(ref _ldapModel, value);
            }
        }

        public DrareDorSmtpModel SmtpModel { get; private set; }

        public bool HasCertificateConfigurationPermission
        {
            get { return _hasCertificateConfigurationPermission; }
            private set { Set(ref _hasCertificateConfigurationPermission, value); }
        }

        public bool HasCertificateResetPermission
        {
            get { return _hasCertificateResetPermission; }
            private set { Set(ref _hasCertificateResetPermission, value); }
        }

        public CertDetailsViewModel CertDetails
        {
            get { return _certDetails; }
            set { Set(ref _certDetails, value); }
        }

        public NetworkPathViewModel NetworkPathDetails
        {
            get
            {
                return _networkInfo;
            }
        }

        public AddClusterNodeWarningType AddClusterNodeWarning
        {
            get
            {
                return _addClusterNodeWarning;
            }

            set
            {
                Set(ref _addClusterNodeWarning, value);
            }
        }

        public bool CanAddClusterNode
        {
            // Returns false while no config is loaded. When a license limit exists, adding stops
            // once the core count reaches it: with a limit of 3 and 3 cores, adding is blocked.
            // With no limit, adding is always allowed.
            get
            {
                if (VxClusterConfig == null)
                {
                    return false; //Disable while loading config.
                }

                if (VxClusterConfig.NodeLicenseLimit.HasValue && MultipleCoreCollection.Count >= VxClusterConfig.NodeLicenseLimit)
                {
                    return false; //Maxed out on number of cluster nodes; don't allow user to add another one
                }

                return true;
            }
        }

        public bool ShowExternalLoadBalancerWarning
        {
            get
            {
                // Shown from the fourth core on, and only when an availability mode other than
                // Invalid is in effect. For example, 4 cores in a valid mode show it, and 3 cores
                // never do.
                return MultipleCoreCollection.Count > 3 && CurrentAvailabilityMode != ClusterAvailabilityMode.Invalid;
            }
        }

        public bool RootOrSystemDnBeingChanged
        {
            // A DN counts as changed only if a saved value exists and the current value differs
            // from it. Entering a DN where none was saved therefore reports no change, and
            // clearing a saved one reports a change.
            get
            {
                bool hasRootDnChanged = _savedLdapModel.VxRootDn.HasValue() && !_savedLdapModel.VxRootDn.Equals(LdapModel.VxRootDn);
                bool hasSystemDnChanged = _savedLdapModel.VxSystemDn.HasValue() && !_savedLdapModel.VxSystemDn.Equals(LdapModel.VxSystemDn);

                return (hasRootDnChanged || hasSystemDnChanged);
            }
        }

        public bool EnableAdvancedVxDatabaseConfig
        {
            get
            {
                return _enableDatabaseConfig;
            }

            set
            {
                Set(ref _enableDatabaseConfig, value);
            }
        }

        public bool ShowAdvancedDatabaseConfig
        {
            get
            {
                return _showAdvancedDatabaseConfig;
            }

            private set
            {
                Set(ref _showAdvancedDatabaseConfig, value);
            }
        }

        public DrareDorTwilioModel TwilioModel { get; private set; }

        /// <summary>
        /// Mirrors TwilioModel.IsSmsEnabled; it does not look at any typed token.
        /// </summary>
        public bool SmsTwilioAuthTokenHasValue => TwilioModel.IsSmsEnabled;

        public bool ShowExportConfig
        {
            get
            {
                return _showExportConfig;
            }
            set
            {
                Set(ref _showExportConfig, value);
            }
        }

        public DrareDorConfigExportModel ConfigExportModel
        {
            get
            {
                return _configExportModel;
            }

            private set
            {
                Set(ref _configExportModel, value);
            }
        }

        public DrareDorConfigResourceMetaModel ConfigResourceMetaModel
        {
            get { return _configResourceMetaModel; }
            set { Set(ref _configResourceMetaModel, value); }
        }

        public bool ShowResourceMetaConfig
        {
            get { return _showResourceMetaConfig; }
            set { Set(ref _showResourceMetaConfig, value); }
        }

        public bool ShowMiscConfig
        {
            get { return _showMiscConfig; }
            set { Set(ref _showMiscConfig, value); }
        }

        #endregion

        /// <summary>
        /// The command parameter carries the masked text provider, so secrets typed in the view
        /// reach the command when it executes. PromptToSaveSmsChanges passes the SMS token provider
        /// this way.
        /// </summary>
        public AsyncDelegateCommand<IHaveMaskedText> RevertCommand { get; private set; }

        /// <summary>
        /// Command to save any updated system settings in the tab.
        /// </summary>
        public AsyncDelegateCommand<IHaveMaskedText> SaveCommand { get; private set; }

        /// <summary>
        /// Delete all hostname entries in the server hosts file.
        /// </summary>
        public AsyncOneAtATimeCommand RemoveAllHostnamesCommand { get; }

        /// <summary>
        /// Command to start a database backup.
        /// </summary>
        public RelayCommand<IHaveMaskedText> BackupNowCommand { get; private set; }

        /// <summary>
        /// Command to test the connection to the database backup storage location.
        /// </summary>
        public RelayCommand<IHaveMaskedText> TestDbBackupStorageLocationCommand { get; private set; }

        /// <summary>
        /// Command to test the connection to the selected ldap server.
        /// </summary>
        public RelayCommand<IHaveMaskedText> TestConnectionCommand { get; private set; }

        /// <summary>
        /// Command to test the connection to the selected SMTP server.
        /// </summary>
        public RelayCommand TestSmtpConnectionCommand { get; private set; }

        /// <summary>
        /// Command to delete a database backup.
        /// </summary>
        public ICommand DeleteBackupCommand { get; private set; }

        /// <summary>
        /// Command to cancel dialog and reset visibility of the user interface.
        /// </summary>
        public ICommand CancelCommand { get; private set; }

        /// <summary>
        /// Command to import a new certificate and private key.
        /// </summary>
        public ICommand InstallCertificateCommand { get; private set; }

        /// <summary>
        /// Command to load a certificate/private key from .pem files.
        /// </summary>
        public ICommand LoadCertificateCommand { get; private set; }

        /// <summary>
        /// Command to export the current certificate from the system.
        /// </summary>
        public ICommand ExportCertificateCommand { get; private set; }

        /// <summary>
        /// Command to refresh server certificate.
        /// </summary>
        public ICommand RevertCertificateCommand { get; private set; }

        /// <summary>
        /// Command to add a member.
        /// </summary>
        public AsyncDelegateCommand AddMemberSystemCommand { get; private set; }

        /// <summary>
        /// Command to remove a member
        /// </summary>
        public AsyncDelegateCommand<DrareDorMemberModel> RemoveMemberSystemCommand { get; private set; }

        /// <summary>
        /// Command to refresh a member
        /// </summary>
        public AsyncDelegateCommand<DrareDorMemberModel> RefreshMemberSystemCommand { get; private set; }

        /// <summary>
        /// Command to update a member
        /// </summary>
        public AsyncDelegateCommand<DrareDorMemberModel> EditMemberSystemCommand { get; private set; }

        /// <summary>
        /// The three enter commands, like the others here, are assigned outside this part of the
        /// class.
        /// </summary>
        public ICommand PasswordEnterCommand { get; private set; }

        public ICommand BackupPasswordEnterCommand { get; private set; }

        public ICommand SmsTwilioAuthTokenEnterCommand { get; private set; }

        public RelayCommand AddCoreCommand { get; private set; }

        public RelayCommand AddMediaGatewayCommand { get; private set; }

        public RelayCommand AddVxDatabaseCommand { get; private set; }

        public RelayCommand ClusterModifiedCommand { get; private set; }

        public RelayCommand MediaGatewayModifiedCommand { get; private set; }

        public RelayCommand<IHaveMaskedText> TestTwilioConnectionCommand { get; private set; }

        public RelayCommand OpenTwilioInfoCommand { get; private set; }

        internal override async void OnActivated()
        {
            // Waits on the in-progress flag so a second activation does not overlap a running one.
            // If the wait returns false, this activation is skipped.
            if (!await TaskUtils.WaitOnCondition(30000, 100, () => IsOnActivatedInProgress, false))
            {
                return;
            }

            // The method is async void, so every failure is caught and logged here. The finally
            // block clears the flag even when loading throws, so later activations are not
            // blocked.
            try
            {
                IsOnActivatedInProgress = true;

                base.OnActivated();

                Initialize();
                // Permissions are set before loading; RefreshAggregationModel, for one, reads
                // HasAggregationPermission to decide whether to fetch members.
                UpdatePermissions();
                await LoadAllConfigDetails();

                _areHostnamesSupported = _serClient.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_51);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred in OnActivated.", ex);
            }
            finally
            {
                IsOnActivatedInProgress = false;
            }
        }

        /// <summary>
        /// Do offline cleanup.
        /// </summary>
        internal override void OnDeactivated()
        {
            // Both the live and the saved SMTP models are cleared before the base deactivation
            // runs.
            Cleanup();
            SmtpModel.Clear();
            _savedSmtpModel.Clear();
            base.OnDeactivated();
        }

        internal override bool HandleUnsavedChanges()
        {
            // Only the SMS tab has a pending-changes prompt. The method returns true whatever the
            // user picks, so leaving is never blocked here.
            if (_selectedTabType == SystemTabType.SMS)
            {
                PromptToSaveSmsChanges();
            }

            return true;
        }

        private bool HasPendingSmsChanges()
        {
            // Any non-empty typed auth token counts as a pending change, even if it matches the
            // stored one. With no provider, the null-conditional comparison yields false, so only
            // the three fields are compared.
            return TwilioModel.IsSmsEnabled != _savedTwilioModel.IsSmsEnabled ||
                TwilioModel.FromNumber != _savedTwilioModel.FromNumber ||
                TwilioModel.AccountSID != _savedTwilioModel.AccountSID ||
                _smsAuthTokenProvider?.MaskedText?.Length > 0;
        }

        private void PromptToSaveSmsChanges()
        {
            if (!HasPendingSmsChanges())
            {
                return;
            }

            // Discard runs RevertCommand and Save runs SaveCommand, each with the SMS token
            // provider as its parameter, so saving can use the token still in the box.
            ConfirmationDialogViewModel dialog = new ConfirmationDialogViewModel(
                PhoenixStrings.SmsSaveSettingsDialogBoxHeaderLabel,
                PhoenixStrings.SmsSaveSettingsDialogBoxMessageText,
                false,
                new DialogButtonModel(PhoenixStrings.SmsSaveSettingsDialogBoxDiscardButtonLabel, RevertCommand, _smsAuthTokenProvider),
                new DialogButtonDefault(PhoenixStrings.SaveButton, SaveCommand, _smsAuthTokenProvider));

            _windowMgr.ShowConfirmationDialog(dialog);
        }

        private void ShowLoadingSystemConfiguration()
        {
            // Guards against opening a second loading window while one is showing.
            if (IsShowingLoadingConfiguration)
            {
                return;
            }

            try
            {
                IsShowingLoadingConfiguration = true;
                // The async callback polls every 100 ms until both loading flags are false, then
                // hides the process window. Both flags must be cleared by the loaders, or the
                // window stays open.
                _windowMgr.ShowProcessWindow(PhoenixStrings.LoadingSystemConfigurationTitle, null, true, async () =>
                {
                    while (IsLoadingAllConfigDetails || IsLoadingGeneralSettingsConfig)
                    {
                        await Task.Delay(100);
                    }

                    _windowMgr.HideProcessWindow();
                });
            }
            catch(Exception ex)
            {
                Log.DebugException("Error occurred while showing loading configuration window.", ex);
            }
            finally
            {
                IsShowingLoadingConfiguration = false;
            }
        }

        private async Task RefreshAggregationModel()
        {
            // The list is cleared first, so without permission, or when the member fetch returns
            // null, it ends up empty rather than stale.
            MemberSystemList.Clear();
            if (HasAggregationPermission)
            {
                (await _serClient.GetMembersAsync())?.ForEach(member =>
                {
                    MemberSystemList.Add(member);
                });
            }
        }

        private async Task RefreshLdapModel()
        {
            LdapModel ldapModel = await _serClient.GetLdapConfigAsync();
            if (ldapModel != null)
            {
                // A clone is stored so edits in the view do not touch the fetched object. The two
                // computed LDAP flags are notified because they depend on the new model.
                LdapModel = ldapModel.Clone();
                NotifyPropertyChanged(() => IsLdapSingleSignOnEnabled);
                NotifyPropertyChanged(() => IsLdapTlsEnabled);
            }
            else
            {
                // A null result is treated as no LDAP access. The permission flag below hides the
                // section, and the view returns to general settings, which also runs the SMS
                // prompt through the SelectedTabIndex setter.
                SelectedTabIndex = (int)SystemTabType.GENERAL_SETTINGS;
            }

            HasLdapPermission = ldapModel != null;
        }

        private async Task RefreshSmtpModel()
        {
            DrareDorSmtpModel smtpModel = await _serClient.GetSmtpConfigAsync();
            if (smtpModel != null)
            {
                // Updates the existing SmtpModel in place instead of replacing it, so bindings to
                // that instance stay valid.
                SmtpModel.Update(smtpModel);
            }
            else
            {
                SelectedTabIndex = (int)SystemTabType.GENERAL_SETTINGS;
            }

            HasSmtpPermission = smtpModel != null;
            NotifyPropertyChanged(() => SmtpPasswordObscured);
        }

        private async Task RefreshTwilioModel()
        {
            DrareDorTwilioModel twilioModel = await _serClient.GetTwilioConfigAsync();
            if (twilioModel != null)
            {
                // Same in-place update as SMTP; the obscured-token property is notified afterward
                // so the view refreshes its masked display.
                TwilioModel.Update(twilioModel);
            }
            else
            {
                SelectedTabIndex = (int)SystemTabType.GENERAL_SETTINGS;
            }

            HasTwilioPermission = twilioModel != null;
            NotifyPropertyChanged(() => SmsTwilioAuthTokenObscured);
        }

        private async Task RefreshDbBackupConfigModel()
        {
            // Null from the server means no backup access: the section is hidden and the general
            // tab selected.
            DbBackupsModel dbBackupsModel = await _serClient.GetDbBackupsAsync();
            if (dbBackupsModel != null)
            {
                DbBackups = dbBackupsModel;
            }
            else
            {
                SelectedTabIndex = (int)SystemTabType.GENERAL_SETTINGS;
            }

            HasBackupPermission = dbBackupsModel != null;
            NotifyPropertyChanged(() => BackupPasswordObscured);
        }

        /// <summary>
        /// Public because it is assigned as the cluster config's TestPathConnectionCallback; it
        /// just forwards the path to the server for validation.
        /// </summary>
        public async Task<bool> TestPathConnection(NetworkStorageInfoModel networkStorageInfoModel)
        {
            return await _serClient.ValidateClusterNetworkStoragePath(networkStorageInfoModel);
        }

        private void RefreshVxClusterConfigMgTranscast(DrareDorVxClusterConfigModel clusterConfig)
        {
            if (clusterConfig == null)
            {
                return;
            }

            // The transcast string is written only when the config allows the method to be
            // configured. It combines the camera mode and the client mode: multicast to cameras
            // with unicast to clients gives MULTICAST, a dash, then UNICAST.
            if (clusterConfig.IsTranscastMethodConfigurable)
            {
                string cameraTransMode = AllowMulticastToCamera ? MULTICAST : UNICAST;
                string clientTransMode = AllowMulticastToClient ? MULTICAST : UNICAST;
                clusterConfig.MgTranscast = cameraTransMode + "-" + clientTransMode;
            }
        }
    }
}
