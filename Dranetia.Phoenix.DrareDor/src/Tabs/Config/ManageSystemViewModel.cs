/*
 * Backs the system management tab. It holds editable LDAP, SMTP, Twilio SMS and database-backup
 * models, each paired with a saved snapshot, along with cluster host collections and a sortable
 * list of member systems. The constructor stores the injected services and builds the commands. It
 * then creates each working model and its snapshot, sets up four periodic timers on the UI
 * scheduler, registers for license-update messages and calls Initialize last. Save, revert, backup
 * and test commands decide whether they may run by comparing a working model with its snapshot for
 * the selected tab, so snapshots must be refreshed whenever settings are loaded or saved.
 */
using Common.Command;
namespace Dranetia.Phoenix.DrareDor.Tabs.Config {
	using System;
	using System.Collections.ObjectModel;
	using System.ComponentModel;
	using System.ComponentModel.DataAnnotations;
	using System.Reactive.Linq;
	using System.Windows;
	using System.Windows.Data;
	using System.Windows.Forms;
	using GalaSoft.MvvmLight.CommandWpf;
	using GalaSoft.MvvmLight.Messaging;
	using GongSolutions.Wpf.DragDrop.Utilities;

	using Dranetia.Phoenix.Common;
	using Dranetia.Phoenix.Common.Collections;
	using Dranetia.Phoenix.Common.Commands;
	using Dranetia.Phoenix.Common.Components;
	using Dranetia.Phoenix.Common.Extensions;
	using Dranetia.Phoenix.Common.Model;
	using Dranetia.Phoenix.Common.Threading;
	using Dranetia.Phoenix.Common.Util;

	using Dranetia.Phoenix.DrareDor.Components;
	using Dranetia.Phoenix.DrareDor.Comparers;
	using Dranetia.Phoenix.DrareDor.Models;
	using Dranetia.Phoenix.DrareDor.Services;
	using Dranetia.Phoenix.DrareDor.Services.WindowManager;
	using Dranetia.Phoenix.DrareDor.Tabs.Licensing;
	using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
	using Dranetia.Phoenix.DrareDor.Utils;
	using Dranetia.Phoenix.Shared.Util;

	// System Management page
	public partial class ManageSystemViewModel : TabViewModelBase {
		#region Constants

		/// <summary>
		/// The transcast setting is a pair of values joined by this separator, as
		/// DEFAULT_MGTRANSCAST shows: "unicast-unicast" splits into two parts, each of which is
		/// either UNICAST or MULTICAST.
		/// </summary>
		private const string SPLITTER = "-"; // for the transcast method

		/// <summary>
		/// Number of seconds the save-success state stays visible; the constructor passes it to
		/// _saveSuccsessDelayer.
		/// </summary>
		private const short SUCCESS_VISIBILITY_DURATION_IN_SECONDS = 2;
		private const string DEFAULT_MGTRANSCAST = "unicast-unicast";
		private const string MULTICAST = "multicast";
		private const string UNICAST = "unicast";
		/// <summary>
		/// Standard LDAP ports: 389 for plain connections and 636 for TLS. IsLdapTlsEnabled swaps
		/// the server port between defaults only when the user has not entered a custom port.
		/// </summary>
		private const int DEFAULT_LDAP_PORT = 389;
		private const int DEFAULT_TLS_LDAP_PORT = 636;
		private const int MAX_CORES_SUPPORTED_BY_VX_LOAD_BALANCING = 3;
		/// <summary>
		/// Anchored pattern with three alternatives. Each one requires a leading double backslash
		/// followed by an IPv4 address (octets limited to 0–255), a dotted host name, or an IPv6
		/// address. After that come one or more backslash-separated share or folder segments, and a
		/// segment may end with a dollar sign.
		/// </summary>
		private const string UNC_FILE_PATH_VALIDATOR = "^(\\\\\\\\){1}(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])+(\\\\{1}(([\\w-][\\w\\s]*[\\w-]+[$$]?)|([\\w-][$$]?$)))+$|^(\\\\\\\\){1}(([a-zA-Z]|[a-zA-Z][a-zA-Z0-9\\-]*[a-zA-Z0-9])\\.)*([A-Za-z]|[A-Za-z][A-Za-z0-9\\-]*[A-Za-z0-9])+(\\\\{1}(([\\w-][\\w\\s]*[\\w-]+[$$]?)|([\\w-][$$]?$)))+$|^(\\\\\\\\){1}(?:(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){6})(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:::(?:(?:(?:[0-9a-fA-F]{1,4})):){5})(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})))?::(?:(?:(?:[0-9a-fA-F]{1,4})):){4})(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,1}(?:(?:[0-9a-fA-F]{1,4})))?::(?:(?:(?:[0-9a-fA-F]{1,4})):){3})(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,2}(?:(?:[0-9a-fA-F]{1,4})))?::(?:(?:(?:[0-9a-fA-F]{1,4})):){2})(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,3}(?:(?:[0-9a-fA-F]{1,4})))?::(?:(?:[0-9a-fA-F]{1,4})):)(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,4}(?:(?:[0-9a-fA-F]{1,4})))?::)(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9]))\\.){3}(?:(?:25[0-5]|(?:[1-9]|1[0-9]|2[0-4])?[0-9])))))))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,5}(?:(?:[0-9a-fA-F]{1,4})))?::)(?:(?:[0-9a-fA-F]{1,4})))|(?:(?:(?:(?:(?:(?:[0-9a-fA-F]{1,4})):){0,6}(?:(?:[0-9a-fA-F]{1,4})))?::))))+(\\\\{1}(([\\w-][\\w\\s]*[\\w-]+[$$]?)|([\\w-][$$]?$)))+$";
		/// <summary>
		/// Interval for both _systemReconnectTimer and _systemReconnectCertTimer.
		/// </summary>
		private const int REFRESH_INTERVAL_IN_SECONDS = 5; // used for Admin IP
		/// <summary>
		/// Interval of _aggregationReloadTimer; each tick calls ReloadAggregation.
		/// </summary>
		private const int AGGREGATION_RELOAD_INTERVAL_IN_SECONDS = 60;
		// used for automatic scheduled backup reload
		// esp. when the deployment has autoback disabled out of box
		// and another is the Media Gateway configured as a autobackup service sucessor
		private const int BACKUPS_RELOAD_INTERVAL_IN_SECONDS = 10;

		/// <summary>
		/// File extensions accepted for PKCS#12 certificate bundles.
		/// </summary>
		private const string PFX_CERT_EXT = ".pfx";
		private const string P12_CERT_EXT = ".p12";

		private const string CORE_NODE_TYPE = "core";
		#endregion

		#region Fields

		//config time must be defaulted on init to allow a delay for PVS to set and save a value
		//when restarting DrareDor before the defaults have been set
		// This problem occurs when a new site is being created. DrareDor save the date time
		// at the first PVS connection before the site is even created and that leads to a config time discrepancy.
		private ConfigTimeModel _configTime;

		/// <summary>
		/// Services injected through the constructor and kept for the lifetime of the view model.
		/// </summary>
		private readonly IGlobalWindowManager _windowMgr;
		private readonly ISerenityClientService _serClient;
		private readonly ISiteListManager _siteManager;
		private readonly ISecurityManager _securityManager;
		private readonly IGrpcClientService _grpcClient;
		private readonly ILoginInitializer _loginInitializer;
		private IHaveMaskedText _smsAuthTokenProvider;

		/// <summary>
		/// Created in the constructor from the window manager, the client service and the scheduler
		/// factory.
		/// </summary>
		private readonly NetworkPathViewModel _networkInfo;

		private readonly ConfigServerModel _defaultConfigServerModel;

		/// <summary>
		/// Port range check built from DefaultConfigServerModel's minimum and maximum port values,
		/// so both share the same limits.
		/// </summary>
		private readonly RangeAttribute _portNumberValidator;

		private string _systemName;
		private string _companyName;
		private string _mediaGatewayHostAddress;
		private string _mediaGatewayVIP;
		private string _coreVIP;
		private LdapModel _ldapModel;
		/// <summary>
		/// Snapshot of the last saved LDAP settings. CanExecuteSaveCommand compares LdapModel
		/// against it with Equals.
		/// </summary>
		private LdapModel _savedLdapModel;
		private bool _hasMultipleCores;
		private bool _hasMultipleMediaGateways;
		private bool _clusterCoresModified = false;
		private bool _clusterMediaGatewaysModified = false;
		private bool _isSaveClusterConfigInProgress = false;
		/// <summary>
		/// Saved and last-tested copies of the SMTP and Twilio models, kept next to the working
		/// models for comparison.
		/// </summary>
		private DrareDorSmtpModel _savedSmtpModel;
		private DrareDorSmtpModel _testConnectionSuccessedSmtpModel;
		private DrareDorTwilioModel _savedTwilioModel;
		private DrareDorTwilioModel _testConnectionSuccessedTwilioModel;
		private DrareDorConfigExportModel _configExportModel;
		private DbBackupsModel _savedDbBackups;
		private DrareDorVxClusterConfigModel _vxClusterConfig;
		private DrareDorConfigServerModel _configServer;
		private ConfigBookmarkModel _configBookmark;
		private DrareDorConfigResourceMetaModel _configResourceMetaModel;
		private bool _allowMulticastToCamera;
		private bool _allowMulticastToClient;
		private bool _isExportPathConfigurable;
		private bool _isTranscastMethodConfigurable;
		private ListCollectionView _memberSystemCollectionView;
		private DrareDorMemberModel _selectedMemberSystem;
		/// <summary>
		/// Each timer is bound to this view model and runs its Elapsed handler on the UI scheduler;
		/// the intervals are set in the constructor.
		/// </summary>
		private readonly KeyedPeriodicTimer _systemReconnectTimer;
		private readonly KeyedPeriodicTimer _systemReconnectCertTimer;
		private readonly KeyedPeriodicTimer _aggregationReloadTimer;
		private readonly KeyedPeriodicTimer _backupsReloadTimer;

		/// <summary>
		/// Busy flags. CanExecuteSaveCommand refuses to run while a save or activation is in
		/// progress.
		/// </summary>
		private bool _isSaveInProgress;
		private bool _isLoadingAllConfigDetails;
		private bool _isLoadingGeneralSettingsConfig;
		private bool _isShowingLoadingConfiguration;
		private bool _isOnActivatedInProgress;

		private readonly IActionDelayer _saveSuccsessDelayer;
		private bool _isSavedSuccessfully;

		private SystemTabType _selectedTabType;
		private int _selectedTabIndex;

		private bool _hasClusterConfigPermission;
		private bool _hasAggregationPermission;
		private bool _hasLdapPermission;
		private bool _hasSmtpPermission;
		private bool _hasTwilioPermission;
		private PropertyObserver<ManageSystemViewModel> _manageSystemViewModelObserver;
		private bool _isReconnecting;
		private bool _isReloadingAggregation;
		private bool _isReloadingBackups;


		private CertDetailsViewModel _certDetails;
		private bool _hasCertificateResetPermission;
		private bool _hasCertificateConfigurationPermission;
		private bool _hasAssignRolesPermission;
		private bool _hasBackupPermission;
		private bool _hasSingleMediaGateway = true;
		private bool _isMultipleCoresEnabled = true;
		private bool _isMultipleMediaGatewaysEnabled = true;
		private DbBackupsModel _dbBackupsModel;
		private bool _showSaveAndRevertButtons;
		private bool _initialized;

		private bool _isDbBackupLocationValidationInProgress;
		private bool _dbStorageValidationResult;
		private DbBackupState _dbBackupState = DbBackupState.LoadingBackups;
		private string _backupStateInfo;
		private bool _autoBackup;
		private DbBackupModel _lastBackup;
		private bool _areHostnamesSupported;
		private PropertyObserver<LdapModel> _ldapModelPropertyObserver;

		private bool _enableDatabaseConfig;
		private bool _showAdvancedDatabaseConfig;
		private bool _showExportConfig;
		private bool _smsAuthTokenHasValue;

		private bool _showResourceMetaConfig;
		private bool _showMiscConfig;
		private AddClusterNodeWarningType _addClusterNodeWarning;

        #endregion

        #region Fields -- Mementos

        /// <summary>
        /// Internal copies of the system name, config time, bookmark and cluster configuration,
        /// readable by other code in the same assembly.
        /// </summary>
        internal string _systemNameCopy;
		internal ConfigTimeModel _configTimeCopy;
		internal ConfigBookmarkModel ConfigBookmarkCopy;
		internal DrareDorVxClusterConfigModel _vxClusterConfigCopy;

		#endregion
		public ObservableKeyedList<string, DrareDorMemberModel> MemberSystemList { get; } = new ObservableKeyedList<string, DrareDorMemberModel>(member => $"{member.Host}:{member.Port}");

		public ObservableCollection<ConfigurableHostModel> MultipleCoreCollection { get; } = new ObservableCollection<ConfigurableHostModel>();
        public ObservableCollection<ConfigurableHostModel> VxDatabaseCollection { get; } = new ObservableCollection<ConfigurableHostModel>();
        public ObservableCollection<ConfigurableHostModel> MultipleMediaGatewayCollection { get; } = new ObservableCollection<ConfigurableHostModel>();

        /// <summary>
        /// Order matters here. Commands are created before the models, so their can-execute checks
        /// reference properties that exist once Initialize runs at the end. Each snapshot is built
        /// by copying its freshly assigned working model, so both start from the same values.
        /// </summary>
        public ManageSystemViewModel(IGlobalWindowManager windowMgr, ISerenityClientService serClient, ISiteListManager siteManager,
			ISecurityManager securityManager, IGrpcClientService grpcClient, ISchedulerFactory schedulerFactory, ILoginInitializer loginInitializer)
			: base(siteManager) {

			_windowMgr = windowMgr;
			_serClient = serClient;
			_siteManager = siteManager;
			_grpcClient = grpcClient;
			_securityManager = securityManager;
			_loginInitializer = loginInitializer;
			_networkInfo = new NetworkPathViewModel(_windowMgr, _serClient, schedulerFactory);
			_configTime = new ConfigTimeModel();
			_defaultConfigServerModel = new ConfigServerModel();
			_configBookmark = new ConfigBookmarkModel();
			_portNumberValidator = new RangeAttribute(DefaultConfigServerModel.PortNumberMinValue, DefaultConfigServerModel.PortNumberMaxValue);

			// Commands
			RevertCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteRevertCommand, CanExecuteRevertCommand);
			TestConnectionCommand = new RelayCommand<IHaveMaskedText>(ExecuteTestConnection, CanExecuteTestConnectionCommand);
			BackupNowCommand = new RelayCommand<IHaveMaskedText>(ExecuteUnscheduledBackupCommand, CanExecuteBackupNowCommand);
			TestDbBackupStorageLocationCommand = new RelayCommand<IHaveMaskedText>(ExecuteDbBackupLocationValidationCommand, CanExecuteTestDbBackupStorageLocationCommand);

			SaveCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteSaveCommand, CanExecuteSaveCommand);
			RemoveAllHostnamesCommand = new AsyncOneAtATimeCommand(ExecuteRemoveAllHostnamesCommand, CanExecuteRemoveAllHostnamesCommand);
			InstallCertificateCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteInstallCertificateCommand);
			LoadCertificateCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteLoadCertificateCommand, CanExecuteLoadCertificateCommand);
			ExportCertificateCommand = new AsyncDelegateCommand(ExecuteExportCertificateCommand);
			RevertCertificateCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ExecuteRevertCertificateCommand);
			AddMemberSystemCommand = new AsyncDelegateCommand(ExecuteAddMemberSystemCommand);
			RemoveMemberSystemCommand = new AsyncDelegateCommand<DrareDorMemberModel>(ExecuteRemoveMemberSystemCommand);
			RefreshMemberSystemCommand = new AsyncDelegateCommand<DrareDorMemberModel>(ExecuteRefreshMemberSystemCommand);
			EditMemberSystemCommand = new AsyncDelegateCommand<DrareDorMemberModel>(ExecuteEditMemberSystemCommand);
			TestSmtpConnectionCommand = new RelayCommand(ExecuteTestSmtpConnection, CanExecuteTestSmtpConnectionCommand);
			TestTwilioConnectionCommand = new RelayCommand<IHaveMaskedText>(ExecuteTestTwilioConnection);
			PasswordEnterCommand = new RelayCommand<IHaveMaskedText>(ExecutePasswordEnterCommand);
			BackupPasswordEnterCommand = new RelayCommand<IHaveMaskedText>(ExecuteBackupPasswordEnterCommand);
			DeleteBackupCommand = new RelayCommand(ExecuteDeleteBackupCommand);
			AddCoreCommand = new RelayCommand(ExecuteAddCoreCommand);
			AddMediaGatewayCommand = new RelayCommand(ExecuteAddMediaGatewayCommand);
			AddVxDatabaseCommand = new RelayCommand(ExecuteAddVxDatabaseCommand);
			ClusterModifiedCommand = new RelayCommand(ExecuteClusterModifiedCommand);
			MediaGatewayModifiedCommand = new RelayCommand(ExecuteMediaGatewayModifiedCommand);
			OpenTwilioInfoCommand = new RelayCommand(ExecuteOpenTwilioInfoCommand);
			SmsTwilioAuthTokenEnterCommand = new RelayCommand<IHaveMaskedText>(ExecuteSmsTwilioAuthTokenEnterCommand);

			// Each model is set through its property so change notification fires, and then copied
			// into its saved counterpart.
			LdapModel = new LdapModel();
			_savedLdapModel = new LdapModel(LdapModel);

			SmtpModel = new DrareDorSmtpModel();
			_savedSmtpModel = new DrareDorSmtpModel(SmtpModel);

			TwilioModel = new DrareDorTwilioModel();
			_savedTwilioModel = new DrareDorTwilioModel(TwilioModel);

			DbBackups = new DbBackupsModel();
			_savedDbBackups = new DbBackupsModel(DbBackups);

			// The first timer calls ReconnectServer with true and the certificate timer calls it
			// with false. Both await the reconnect inside an async Elapsed handler.
			_systemReconnectTimer = new KeyedPeriodicTimer(this, schedulerFactory.GetUIScheduler());
			_systemReconnectTimer.Interval = TimeSpan.FromSeconds(REFRESH_INTERVAL_IN_SECONDS);
			_systemReconnectTimer.Elapsed += async (o, e) => await ReconnectServer(_systemReconnectTimer, true);

			_saveSuccsessDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromSeconds(SUCCESS_VISIBILITY_DURATION_IN_SECONDS), false, true);

			_systemReconnectCertTimer = new KeyedPeriodicTimer(this, schedulerFactory.GetUIScheduler());
			_systemReconnectCertTimer.Interval = TimeSpan.FromSeconds(REFRESH_INTERVAL_IN_SECONDS);
			_systemReconnectCertTimer.Elapsed += async (o, e) => await ReconnectServer(_systemReconnectCertTimer, false);

			_aggregationReloadTimer = new KeyedPeriodicTimer(this, schedulerFactory.GetUIScheduler());
			_aggregationReloadTimer.Interval = TimeSpan.FromSeconds(AGGREGATION_RELOAD_INTERVAL_IN_SECONDS);
			_aggregationReloadTimer.Elapsed += async (o, e) => await ReloadAggregation(_aggregationReloadTimer);

			_backupsReloadTimer = new KeyedPeriodicTimer(this, schedulerFactory.GetUIScheduler()) {
				Interval = TimeSpan.FromSeconds(BACKUPS_RELOAD_INTERVAL_IN_SECONDS)
			};
			_backupsReloadTimer.Elapsed += async (o, e) => await ReloadBackups(_backupsReloadTimer);

			// Listens for LicenseUpdatedMessage through the default MVVM Light messenger, with
			// this instance as the recipient.
			Messenger.Default.Register<LicenseUpdatedMessage>(this, OnLicenseUpdatedMessageReceived);

			// Runs after all fields, commands, models and timers are assigned.
			Initialize();
		}

		/// <summary>
		/// Reads AllActive when no cluster configuration is loaded. Writing stores the mode in
		/// VxClusterConfig and then calls HandleClusterConfigModified.
		/// </summary>
		public ClusterAvailabilityMode CurrentAvailabilityMode {
			get {
				return VxClusterConfig?.AvailabilityMode ?? ClusterAvailabilityMode.AllActive;
			}
			set {
				VxClusterConfig.AvailabilityMode = value;
				HandleClusterConfigModified();
			}
		}

		public DbBackupState CurrentBackupState {
			get { return _dbBackupState; }
			set { Set(ref _dbBackupState, value); }
		}

		public bool ShowSaveAndRevertButtons {
			get { return _showSaveAndRevertButtons; }
			set { Set(ref _showSaveAndRevertButtons, value); }
		}

		public string CurrentBackupStateInfo {
			get { return _backupStateInfo; }
			set { Set(ref _backupStateInfo, value); }
		}

		/// <summary>
		/// Set returns true only when the value actually changes, so the interval is adjusted only
		/// on a real toggle. For example, enabling with BackupInterval 0 sets it to 1, while
		/// enabling with an existing interval of 5 keeps 5. Disabling ends with the interval at 0.
		/// The extra write of MinBackupInterval first makes sure a change is raised even when the
		/// interval was already 0.
		/// </summary>
		public bool AutoBackup {
			get { return _autoBackup; }
			set {
				DbBackupsModel dbBackups = DbBackups;
				if (Set(ref _autoBackup, value) && dbBackups != null) {
					// autobackup enabled && no interval was set, set default of 1
					if (_autoBackup && dbBackups.BackupInterval == 0) {
						dbBackups.BackupInterval = 1;
					// autobackup disable, interval must be the default
					} else if (!_autoBackup) {
						// make ViewModel "touch" to enable the listeners got this prop,
						// otherwise the interval stays "0" if AutoBackup isn't modified for this
						// to be considered DbBackups.IsModified == true
						dbBackups.BackupInterval = dbBackups.MinBackupInterval; //Forcing a bindings recalc
						dbBackups.BackupInterval = 0;
					}
				}
			}
		}

		public bool SmsAuthTokenHasValue {
			get { return _smsAuthTokenHasValue; }
			set { Set(ref _smsAuthTokenHasValue, value); }
		}

		public DbBackupModel LastBackup {
			get { return _lastBackup; }
			set { Set(ref _lastBackup, value); }
		}

		public DbBackupsModel DbBackups {
			get { return _dbBackupsModel; }
			set {
				Set(ref _dbBackupsModel, value);
			}
		}

		/// <summary>
		/// The default port is read both before and after the flag flips. The port is replaced only
		/// if it still equals the old default. If GetDefaultLdapPort gives 389 before and 636
		/// after, port 389 becomes 636, while a custom port such as 1389 stays unchanged.
		/// </summary>
		public bool IsLdapTlsEnabled {
			get { return _ldapModel.IsServerTlsEnabled; }
			set {
				if (_ldapModel.IsServerTlsEnabled != value) {
					int oldDefaultPort = GetDefaultLdapPort();
					_ldapModel.IsServerTlsEnabled = value;
					this.NotifyPropertyChanged(nameof(IsLdapTlsEnabled));

					if (_ldapModel.ServerPort == oldDefaultPort) {
						_ldapModel.ServerPort = GetDefaultLdapPort();
					}
				}
			}
		}

		/// <summary>
		/// Turning single sign-on on or off sets TLS to the same value through IsLdapTlsEnabled, so
		/// the default-port swap there also runs.
		/// </summary>
		public bool IsLdapSingleSignOnEnabled {
			get { return _ldapModel.IsSingleSignOnEnabled; }
			set {
				if (_ldapModel.IsSingleSignOnEnabled != value) {
					_ldapModel.IsSingleSignOnEnabled = value;
					this.NotifyPropertyChanged(nameof(IsLdapSingleSignOnEnabled));
					IsLdapTlsEnabled = value;
				}
			}
		}

		public DrareDorMemberModel SelectedMemberSystem {
			get { return _selectedMemberSystem; }
			set { Set(ref _selectedMemberSystem, value); }
		}

		/// <summary>
		/// Created lazily on first read and reused afterwards. It wraps MemberSystemList sorted
		/// case-insensitively by Host with no filter, and stays in sync with the list as members
		/// are added or removed.
		/// </summary>
		public ICollectionView SystemCollectionView {
			get {
				if (_memberSystemCollectionView == null) {
					_memberSystemCollectionView = new ListCollectionView(MemberSystemList) {
						CustomSort = new CaseInsensitiveListViewComparer { SortBy = "Host" },
						Filter = null
					};
				}
				return _memberSystemCollectionView;
			}
		}

		public ConfigServerModel DefaultConfigServerModel {
			get { return _defaultConfigServerModel; }
		}

		/// <summary>
		/// The exact inverse of CanExecuteRevertCommand, using the same masked password.
		/// </summary>
		public bool CanExecuteBackupNowCommand(IHaveMaskedText networkStoragePassword) {
			return !CanExecuteRevertCommand(networkStoragePassword);
		}

		/// <summary>
		/// Allowed under the same conditions as saving, so a location can be tested only when the
		/// settings are savable.
		/// </summary>
		public bool CanExecuteTestDbBackupStorageLocationCommand(IHaveMaskedText networkStoragePassword) {
			return CanExecuteSaveCommand(networkStoragePassword);
		}

		/// <summary>
		/// Returns false until initialization finishes and while a save or activation is running.
		/// After that it checks only the tab selected in _selectedTabType, and any tab type not
		/// listed falls through to false.
		/// </summary>
		public bool CanExecuteSaveCommand(IHaveMaskedText searchDNPassword) {
			if (!_initialized || IsSaveInProgress || IsOnActivatedInProgress) {
				return false;
			}

			switch (_selectedTabType) {
				case SystemTabType.GENERAL_SETTINGS: {
						if (!ValidateSystemGeneralSettings()) {
							return false;
						}
						// On the general tab, a typed network password counts as a change. When
						// the export path is enabled, the network details must also be valid, and
						// missing details are treated as valid.
						if ((GeneralSettingsAreModified() || NetworkPathDetails.Password.Length > 0)) {
							if (VxClusterConfig?.IsExportPathEnabled == true) {
								return NetworkPathDetails?.IsValidNetworkInfo ?? true;
							}
							return true;
						}
						return false;
					}
				case SystemTabType.LDAP: {
						// Turning off LDAP that was saved as enabled may always be saved, even
						// when the remaining LDAP fields would fail validation.
						if (_savedLdapModel.Enabled && !LdapModel.Enabled) {
							return true;
						}
						return (!LdapModel.Equals(_savedLdapModel)) && LdapValidation(searchDNPassword);
					}
				case SystemTabType.DB_BACKUPS: {
						// Read once into a local so the validation and the comparison use the same
						// instance.
						DbBackupsModel dbBackups = DbBackups;
						return ValidateDbBackupConfig(dbBackups) &&
							(!dbBackups.Equals(_savedDbBackups)) && !IsSaveInProgress;
					}
				case SystemTabType.SMTP:
					return !(SmtpModel.Equals(_savedSmtpModel)) && SmtpValidation();
				case SystemTabType.SMS:
					// Save is offered only when the SMS model differs from the saved copy or a token
					// was typed, and the settings are saveable.
					return (!TwilioModel.Equals(_savedTwilioModel) || searchDNPassword?.MaskedText?.Length > 0) && IsTwilioConfigSaveable(searchDNPassword);
			}
			return false;
		}

		/// <summary>
		/// Uses the same LDAP validation that CanExecuteSaveCommand applies on the LDAP tab, but
		/// does not require any change from the saved settings.
		/// </summary>
		private bool CanExecuteTestConnectionCommand(IHaveMaskedText password) {
			return LdapValidation(password);
		}
	}
}
