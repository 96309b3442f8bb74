/*
 * Backs the device settings panel for whichever configurable items (devices, data sources and
 * their children) are selected in the device list. Assigning SelectedItems resets credential and
 * snapshot state and schedules Refresh. Refresh waits on a cancellation gate and sets the title.
 * Depending on authentication state, it then loads statuses, grouped settings through a
 * ConfigLoader and a camera snapshot. A periodic timer keeps reloading the snapshot for a single
 * selection, and Messenger notifications about device-list changes or configuration refreshes
 * invalidate cached configuration and start further refreshes. Commands open editor dialogs, push
 * credentials or IP addresses to devices and the site, and apply feature licenses, usually
 * discarding the settings groups and refreshing after a confirmed dialog.
 */
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Services.ModalDialog;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.Interfaces.Tooltip;
using Dranetia.Phoenix.DrareDor;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.ClientServiceRouter;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.DNN;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Analytics.ThermalEtd;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.AnalyticEngine;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.RetentionLimits;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.TrafficXpert;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.ViewModel;
using Dranetia.Serenity;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Unity.Resolution;
using DeviceType = Dranetia.Phoenix.Common.Model.DeviceType;

using DataSourceType = Dranetia.Phoenix.Common.Model.DataSourceType;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings
{
    /// <summary>
    /// Owns a timer, three action delayers, a cancellation gate, a ConfigLoader and a Messenger
    /// registration, all of which are stopped or released in Cleanup.
    /// </summary>
    public class DeviceSettingsViewModel : CommonViewModelBase
    {
        /// <summary>
        /// Snapshot timer period: with one selected camera, a new thumbnail is requested every 5
        /// seconds unless a load is still running.
        /// </summary>
        private const int REFRESH_INTERVAL_IN_SECONDS = 5;
        /// <summary>
        /// Checked by CanExecuteResetExpiredPasswordCommand, so a 7-character recorder password
        /// keeps the reset command disabled.
        /// </summary>
        private const int MINIMUM_RECORDER_PASSWORD_LENGTH = 8;
        /// <summary>
        /// CanExecuteCreateUserCommand needs NewUserName to have at least this many characters, so
        /// a single-character name is rejected.
        /// </summary>
        private const int MINIMUM_CAMERA_USERNAME_LENGTH = 2;
        /// <summary>
        /// Password minimum for the create-user command; "abc" fails, "abcd" passes if the
        /// confirmation matches.
        /// </summary>
        private const int MINIMUM_CAMERA_PASSWORD_LENGTH = 4;
        /// <summary>
        /// Written into DeviceCredentialInfo.Username by the expired-password reset before
        /// credentials are sent.
        /// </summary>
        private const string DEFAULT_ADMIN_USERNAME = "admin";
        /// <summary>
        /// Sent as the current password argument of UpdateDevicesCommand during an expired-password
        /// reset, with the entered text as the new password.
        /// </summary>
        private const string DEFAULT_ADMIN_PASSWORD = "admin";

        /// <summary>
        /// Device types for which a driver choice is sent along with credentials; items that are
        /// not DrareDorDeviceModel are treated as UNKNOWN and therefore never match.
        /// </summary>
        private static readonly HashSet<DeviceType> DRIVER_APPROPRIATE_TYPES = new HashSet<DeviceType>()
        {
            DeviceType.CAMERA,
            DeviceType.NVR_DECODER,
            DeviceType.NVR
        };

        /// <summary>
        /// Shared placeholder kept first in DriverList; Refresh selects it when the selected
        /// devices resolve to different drivers, and turns it into null when it is the only match.
        /// </summary>
        private static readonly DriverSettingsModel MIXED_VALUES_DRIVER = new DriverSettingsModel
        {
            Name = PhoenixStrings.SettingMixedValuesLabel,
            Type = string.Empty
        };

        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly IClientService _clientService;
        private readonly IDispatcher _dispatcher;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IAppEnvironment _appEnvironment;
        private readonly IDeviceListManager _deviceListManager;
        private readonly IUserLoginService _userLoginService;
        private readonly IDriverListManager _driverManager;
        private readonly IModalDialogService _modalDialogService;
        private readonly IClientServiceRouter _clientServiceRouter;

        /// <summary>
        /// Bound to the view through Statuses; LoadStatuses clears and refills it for the single
        /// selected item, and several Refresh paths clear it.
        /// </summary>
        private readonly SynchronizedObservableCollection<DataSourceInfoStatusModel> _statuses;
        private IList<RootSettingGroupModel> _rootSettings;
        private ImageSource _snapshot;
        private bool _isSnapshotVisible;
        private CopyableText _title;
        private bool _isUpdateInProgress;
        private bool _isApplyCredentialsToVxSystemInprogress;
        private bool _isRefreshInProgress;
        private bool _showLoadingSettingsIndicator;

        /// <summary>
        /// Serialises Refresh: each run waits for the gate, takes its cancellation token and
        /// reopens the gate in its finally block; OnDeactivated calls Cancel on it.
        /// </summary>
        private readonly CancellationGate _refreshGate = new CancellationGate(true);

        private bool _isSummaryVisible;
        private bool _isAuthenticationSuccess;
        /// <summary>
        /// Created in the constructor on the UI scheduler; started and stopped by ResetTimer and
        /// UpdateDevicesCommand, disposed in Cleanup.
        /// </summary>
        private readonly KeyedPeriodicTimer _snapshotRefreshTimer;
        /// <summary>
        /// Set for the duration of LoadThumbnail; the timer's Elapsed handler reads it to skip a
        /// tick while a load is under way.
        /// </summary>
        private bool _isThumbnailLoadingInProgress;
        private bool _isSnapshotSpinnerVisible;
        private bool _isWarningIndicatorVisible;
        /// <summary>
        /// Set by the SelectedItems setter and consumed by the next CanExecuteUpdateDeviceCommand
        /// query, which clears the password box once and resets the flag.
        /// </summary>
        private bool _isNewItemsSelected;
        private IList<ICanConfig> _selectedItems = new List<ICanConfig>();
        private bool _isShowDeviceUnreachableWarning;
        private bool _isResetExpiredPasswordInProgress;
        private bool _isCreateUserInProgress;
        private string _authenticationResult = string.Empty;
        /// <summary>
        /// Bound credential form: Username is pre-filled from the single selected item, Driver is
        /// chosen in Refresh, and both are copied per device in UpdateDevicesCommand.
        /// </summary>
        private readonly DeviceCredentialsModel _deviceCredentialInfo = new DeviceCredentialsModel();

        private readonly ITabViewModelFactory _tabViewModelFactory;
        /// <summary>
        /// Disposed and set to null in Cleanup; LoadConfig, ClearRootSettings and
        /// HandleDeviceListMessageReceived test for null so calls arriving afterwards do nothing.
        /// </summary>
        private ConfigLoader _configLoader = null;
        private ViewContexts _viewContextType;
        /// <summary>
        /// Holds bool text ("False" or "True"); LoadAuthenticationInfo writes False then True so a
        /// change notification is raised on every call.
        /// </summary>
        private string _clearValue = false.ToString();
        private string _newUserName;
        private string _infoMessage;
        /// <summary>
        /// Starts true; LoadConfig sets it from the load result and ShowLoadFailureWarning reads
        /// it.
        /// </summary>
        private bool _isAllLoaded = true;
        /// <summary>
        /// Delays showing the loading indicator by 200 ms; the IsRefreshInProgress setter stops it,
        /// so quick refreshes never show the indicator.
        /// </summary>
        private readonly IActionDelayer _showLoadingSettingsIndicatorDelayer;
        /// <summary>
        /// Delays the refresh scheduled by the SelectedItems setter by 200 ms.
        /// </summary>
        private readonly IActionDelayer _refreshDelayerShort;
        /// <summary>
        /// Delays the refresh started by a device-list UPDATE message by 1500 ms.
        /// </summary>
        private readonly IActionDelayer _refreshDelayerLong;
        private DeviceSelection _deviceSelectionOption;
        private DeviceSelection _deviceSelectionOptionForVxSystem;
        /// <summary>
        /// Token handed out by the gate to the current Refresh and reused by LoadConfig and
        /// RefreshDevices during that run; each new Refresh overwrites it.
        /// </summary>
        private CancellationToken _refreshCancellationToken;

        /// <summary>
        /// Placeholder entry followed by every driver the driver manager offers for user selection,
        /// filled once in the constructor.
        /// </summary>
        public List<DriverSettingsModel> DriverList { get; } = new List<DriverSettingsModel>();

        /// <summary>
        /// When false, device-list UPDATE messages skip cache invalidation and the delayed refresh
        /// and only reload authentication info.
        /// </summary>
        public bool CanForceRefreshConfig { get; set; } = true;

        public RelayCommand<DeviceSettingGroupModel> EditSettingsGroupCommand { get; }
        public IAsyncCommand AuthenticateDeviceCommand { get; }
        public IAsyncCommand ResetExpiredPasswordCommand { get; }
        public IAsyncCommand CreateUserCommand { get; }
        public RelayCommand ShowBrowserWindowCommand { get; }
        public ICommand EditDeviceCommand { get; }
        public RelayCommand RefreshConfigCommand { get; }
        public ICommand ApplyDeviceCredentialsToSiteCommand { get; }
        public ICommand ApplyDeviceIpToSiteCommand { get; }
        public RelayCommand<DeviceSettingGroupModel> EditMotionDetectionSettingsCommand { get; }
        public RelayCommand<DeviceSettingGroupModel> EditObjectInZoneSettingsCommand { get; }
        public RelayCommand<DeviceSettingGroupModel> EditRetentionLimitSettingsCommand { get; }
        public RelayCommand<DeviceSettingGroupModel> EditDeviceAnalyticEngineSettingsCommand { get; }
        public IAsyncCommand EditDNNAnalyticsCommand { get; }
        public IAsyncCommand EditThermalEtdCommand { get; }
        public IAsyncCommand ButtonSettingModelCommand { get; }

        public DeviceSettingsViewModel(IGlobalWindowManager windowMgr, ISiteListManager siteManager, IClientService clientService,
            IDispatcher dispatcher, ISchedulerFactory schedulerFactory, ITabViewModelFactory tabViewModelFactory,
            IAppEnvironment appEnvironment, IDeviceListManager deviceListManager, ICacheManager cacheManager,
            IUserLoginService userLoginService, IDriverListManager driverManager, IModalDialogService modalDialogService,
            IClientServiceRouter clientServiceRouter)
        {
            _windowMgr = windowMgr;
            _siteManager = siteManager;
            _clientService = clientService;
            _dispatcher = dispatcher;
            _schedulerFactory = schedulerFactory;
            _tabViewModelFactory = tabViewModelFactory;
            _driverManager = driverManager;
            // The loader owns the configuration cache that HandleDeviceListMessageReceived clears
            // or marks read-only, and the expanded-group state fed in by ClearRootSettings and
            // LoadConfig.
            _configLoader = new ConfigLoader(_clientService, _dispatcher, appEnvironment, cacheManager, _driverManager, clientServiceRouter);
            _appEnvironment = appEnvironment;
            _deviceListManager = deviceListManager;
            _userLoginService = userLoginService;
            _modalDialogService = modalDialogService;
            _clientServiceRouter = clientServiceRouter;

            _snapshotRefreshTimer = new KeyedPeriodicTimer(this, _schedulerFactory.GetUIScheduler());
            _snapshotRefreshTimer.Interval = TimeSpan.FromSeconds(REFRESH_INTERVAL_IN_SECONDS);
            // Timer ticks run on the UI scheduler; a tick is skipped while LoadThumbnail is in
            // progress, and ticks load without the spinner.
            _snapshotRefreshTimer.Elapsed += async (sender, args) =>
            {
                if (!_isThumbnailLoadingInProgress)
                {
                    await LoadThumbnail();
                }
            };

            // Each command pairs an execute method with a CanExecute predicate below; the async
            // ones receive the typed parameter supplied by the view binding.
            AuthenticateDeviceCommand = new AsyncDelegateCommand<IHaveMaskedText>(ExecuteUpdateDeviceCommand, CanExecuteUpdateDeviceCommand);
            ShowBrowserWindowCommand = new RelayCommand(ExecuteShowBrowserWindowCommand);
            EditSettingsGroupCommand = new RelayCommand<DeviceSettingGroupModel>(ExecuteEditSettingsGroupCommand, CanEditSettingsGroupCommand);
            EditMotionDetectionSettingsCommand = new RelayCommand<DeviceSettingGroupModel>(ExecuteEditMotionDetectionSettingsCommand, CanEditMotionDetectionSettingsCommand);
            EditObjectInZoneSettingsCommand = new RelayCommand<DeviceSettingGroupModel>(ExecuteEditObjectInZoneSettingsCommand, CanEditObjectInZoneSettingsCommand);
            EditRetentionLimitSettingsCommand = new RelayCommand<DeviceSettingGroupModel>(ExecuteEditRetentionLimitSettingsCommand, CanExecuteEditRetentionLimitSettingsCommand);
            EditDeviceAnalyticEngineSettingsCommand = new RelayCommand<DeviceSettingGroupModel>(ExecuteEditDeviceAnalyticEngineSettingsCommand, CanEditDeviceAnalyticEngineSettingsCommand);
            EditDeviceCommand = new RelayCommand(ExecuteEditDeviceCommand, CanExecuteEditDeviceCommand);
            RefreshConfigCommand = new RelayCommand(ExecuteRefreshConfigCommand, CanExecuteRefreshConfigCommand);
            ApplyDeviceCredentialsToSiteCommand = new RelayCommand(ExecuteApplyDeviceCredentialsToSiteCommand, CanExecuteApplyDeviceCredentialsToSiteCommand);
            ApplyDeviceIpToSiteCommand = new RelayCommand(ExecuteApplyDeviceIpToSiteCommand, CanApplyDeviceIpToSiteCommand);
            EditDNNAnalyticsCommand = new AsyncDelegateCommand<DNNAnalyticsSettingGroupModel>(ExecuteEditDNNAnalyticsCommand, CanExecuteEditDNNAnalyticsCommand);
            EditThermalEtdCommand = new AsyncDelegateCommand<ThermalEtdSettingGroupModel>(ExecuteEditThermalEtdCommand, CanExecuteEditThermalEtdCommand);
            ButtonSettingModelCommand = new AsyncDelegateCommand<ButtonSettingModel>(ExecuteButtonSettingModelCommand, CanExecuteButtonSettingModelCommand);
            ResetExpiredPasswordCommand = new AsyncDelegateCommand<object>(ExecuteResetExpiredPasswordCommand, CanExecuteResetExpiredPasswordCommand);
            CreateUserCommand = new AsyncDelegateCommand<object>(ExecuteCreateUserCommand, CanExecuteCreateUserCommand);

            // Uses the dispatcher-bound factory so the view can observe changes to the collection.
            _statuses = SynchronizedObservableCollection<DataSourceInfoStatusModel>.Create(dispatcher);
            _showLoadingSettingsIndicatorDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(200), true, true);
            _refreshDelayerShort = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(200), false, true);
            _refreshDelayerLong = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(1500), false, true);

            // The placeholder must be present in DriverList because Refresh looks up device
            // drivers there and tests the resulting set for it.
            DriverList.Add(MIXED_VALUES_DRIVER);
            DriverList.AddRange(_driverManager.DriversSelectableByUser);

            // Both handlers run on Messenger sends; Cleanup unregisters the DeviceListMessage
            // handler.
            Messenger.Default.Register<DeviceListMessage>(this, DeviceListMessageReceived);
            Messenger.Default.Register<RefreshConfiguration>(this, RefreshConfigurationReceived);

            // Starts an uncached refresh without awaiting it; Refresh returns at once if
            // ViewContextType does not match the selected site's context.
            Refresh(false).RunAsync();
        }

        /// <summary>
        /// Degree of parallelism when applying credentials to the site; LoadConfig raises the
        /// thread-pool minimum to the same environment value.
        /// </summary>
        public int MaxThreads => _appEnvironment.DeviceSettingsMaxThreads;
        public bool IsApplyCredentialsToVxSystemInprogress
        {
            get => _isApplyCredentialsToVxSystemInprogress;
            set => Set(ref _isApplyCredentialsToVxSystemInprogress, value);
        }

        public DeviceSelection DeviceSelectionOption
        {
            get { return _deviceSelectionOption; }
            set
            {
                _deviceSelectionOption = value;
                NotifyPropertyChanged(nameof(DeviceSelectionOption));
            }
        }

        public DeviceSelection DeviceSelectionOptionForVxSystem
        {
            get => _deviceSelectionOptionForVxSystem;
            set => Set(ref _deviceSelectionOptionForVxSystem, value);
        }

        public IList<ICanConfig> SelectedItems
        {
            get => _selectedItems;
            set
            {
                // Runs only when Set reports a change, i.e. a different list or null is assigned;
                // RefreshDevices relies on this by assigning null and then the old list to force a
                // full reset.
                if (Set(ref _selectedItems, value))
                {
                    // Groups are passed to the loader and dropped before anything else, so the
                    // settings panel is empty until the scheduled refresh fills it again.
                    ClearRootSettings();
                    // With clearCredentials true this also pre-fills the username from the new
                    // single selection, or blanks it for a multi-selection.
                    LoadAuthenticationInfo(true);
                    _isNewItemsSelected = true;
                    Snapshot = null;
                    IsAllLoaded = true;
                    InfoMessage = null;
                    IsWarningIndicatorVisible = false;
                    // Visible only for exactly one item that is not ID-inconsistent and is, or
                    // has, a data source; one camera device shows it, two cameras or an
                    // ID-inconsistent device do not.
                    IsSnapshotVisible = _selectedItems?.Count == 1 && !IsSelectedDeviceIdInconsistent && IsAtLeastOneCameraSelected;
                    // Refresh with cache allowed, spinner shown, thumbnail reloaded and recorder
                    // assignment refreshed, after the 200 ms delay.
                    _refreshDelayerShort.Execute(async () => await Refresh(true, true, true, true));


                    // Warns only when a single device is unavailable directly but still available
                    // to its site; any other state pair, or a multi-selection, hides the warning.
                    IsShowDeviceUnreachableWarning = SelectedItem is DrareDorDeviceModel
                    {
                        DeviceState: DeviceState.UNAVAILABLE, DeviceSiteState: DeviceState.AVAILABLE
                    };

                    // Re-announces the computed selection properties and command states, since
                    // they have no backing fields of their own.
                    RefreshSelectedDeviceProperties();
                }
            }
        }

        /// <summary>
        /// Passes the current groups to the loader's UpdateExpandedGroups before discarding them;
        /// does nothing if either the groups or the loader is null, for example after Cleanup.
        /// </summary>
        private void ClearRootSettings()
        {
            if (_rootSettings != null && _configLoader != null)
            {
                _configLoader.UpdateExpandedGroups(_rootSettings);
                RootSettings = null;
            }
        }

        public DeviceCredentialsModel DeviceCredentialInfo => _deviceCredentialInfo;

        public bool IsUpdateInProgress
        {
            get { return _isUpdateInProgress; }
            private set
            {
                // CanEditCredentialInput depends on this flag, so it is re-announced only when the
                // value really changes.
                if (Set(ref _isUpdateInProgress, value))
                {
                    NotifyPropertyChanged(nameof(CanEditCredentialInput));
                }
            }
        }

        public bool IsRefreshInProgress
        {
            get { return _isRefreshInProgress; }
            private set
            {
                // Any change stops the pending indicator delay and hides the indicator; for
                // example, a refresh that finishes in 150 ms flips the flag back before the 200 ms
                // delay fires, so the indicator never appears.
                if (Set(ref _isRefreshInProgress, value))
                {
                    _showLoadingSettingsIndicatorDelayer.Stop();
                    ShowLoadingSettingsIndicator = false;
                    // The refresh command is disabled while a refresh runs, so its CanExecute must
                    // be re-evaluated on each change.
                    RefreshConfigCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public bool ShowLoadingSettingsIndicator
        {
            get { return _showLoadingSettingsIndicator; }
            private set { Set(ref _showLoadingSettingsIndicator, value); }
        }

        internal void OnActivated()
        {

        }

        internal void OnDeactivated()
        {
            // Clears the flag here because Refresh does not reset IsRefreshInProgress once its
            // token reports cancellation.
            _refreshGate.Cancel();
            IsRefreshInProgress = false;
        }

        public bool IsSummaryVisible
        {
            get { return _isSummaryVisible; }
            private set { Set(ref _isSummaryVisible, value); }
        }

        public bool IsAuthenticationSuccess
        {
            get { return _isAuthenticationSuccess; }
            private set
            {
                if (Set(ref _isAuthenticationSuccess, value))
                {
                    NotifyPropertyChanged(nameof(CanEditCredentialInput));
                }
            }
        }

        public bool IsWarningIndicatorVisible
        {
            get { return _isWarningIndicatorVisible; }
            private set { Set(ref _isWarningIndicatorVisible, value); }
        }

        /// <summary>
        /// Editable only before a successful authentication and while none is running, and only if
        /// some item is commissioned or the selected site is not a VX system.
        /// </summary>
        public bool CanEditCredentialInput => !IsAuthenticationSuccess && !IsUpdateInProgress && (IsAnySelectedItemCommissioned || !IsVxSystemSelected);

        public string DeviceAuthenticateMessage
        {
            get
            {
                // Empty unless something is selected and the view is the local network or some
                // device is unauthenticated on both sides. Authorized == false ignores null
                // values, so devices with unknown authorization are not counted. For example, 1 of
                // 1 unauthorized gives the single-device text, 3 of 3 gives the all-devices text,
                // and 1 of 3 (or one device plus one data source) gives the some-devices text.
                var resultMessage = string.Empty;
                if (SelectedItems?.Count > 0 && (ViewContextType == ViewContexts.LOCAL_NETWORK || IsDeviceUnAuthenticatedInBoth))
                {
                    if (SelectedItems?.OfType<DrareDorDeviceModel>()
                            .Count(device => device.Authorized == false) == 1 && SelectedItems?.Count == 1)
                    {
                        resultMessage = PhoenixStrings.DeviceAuthenticationForSingleDeviceMessage;
                    }
                    else if (SelectedItems?.OfType<DrareDorDeviceModel>()
                                 .Count(device => device.Authorized == false) == SelectedItems?.Count)
                    {
                        resultMessage = PhoenixStrings.DeviceAuthenticationForAllDevicesMessage;
                    }
                    else
                    {
                        resultMessage = PhoenixStrings.DeviceAuthenticationForSomeDevicesMessage;
                    }
                }

                return resultMessage;
            }
        }

        public string ApplyCredentialsToVxSystemMessage
        {
            get
            {
                var resultMessage = string.Empty;
                // Shown only when no selected device is unauthorized; counts devices authorized
                // directly whose site authorization is false or unknown, and formats the chosen
                // text with the selected site's name.
                if (SelectedItems?.Count > 0 && !IsDeviceAuthenticationVisible)
                {
                    // The single-device text requires exactly one such device and a selection of
                    // exactly one item; every other case uses the multi-device text.
                    if (SelectedItems?.OfType<DrareDorDeviceModel>()
                            .Count(device => !(device.SiteAuthorized ?? false) && (device.Authorized ?? false)) == 1 &&
                        SelectedItems?.Count == 1)
                    {
                        resultMessage = string.Format(PhoenixStrings.ApplyCredentialsToVxSystemForSingleDeviceMessage,
                            _siteManager?.SelectedSite?.Name ?? string.Empty);
                    }
                    else if (SelectedItems?.OfType<DrareDorDeviceModel>()
                                 .Count(device => !(device.SiteAuthorized ?? false) && (device.Authorized ?? false)) ==
                             SelectedItems?.Count)
                    {
                        resultMessage = string.Format(PhoenixStrings.ApplyCredentialsToVxSystemForSomeDeviceMessage,
                            _siteManager?.SelectedSite?.Name ?? string.Empty);
                    }
                    else
                    {
                        resultMessage = string.Format(PhoenixStrings.ApplyCredentialsToVxSystemForSomeDeviceMessage,
                            _siteManager?.SelectedSite?.Name ?? string.Empty);
                    }
                }

                return resultMessage;
            }
        }

        public string DeviceAuthenticationResult
        {
            get { return _authenticationResult; }
            private set { Set(ref _authenticationResult, value); }
        }

        /// <summary>
        /// Falls back to an empty ID when no site is selected; the authentication-status properties
        /// below compare against this value.
        /// </summary>
        public string CurrentSiteId => _siteManager.SelectedSite?.SystemId ?? string.Empty;
        /// <summary>
        /// &amp;&amp; binds tighter than ||: settings show when no device is unauthorized, or when
        /// none is unauthenticated on both sides and at least one is authorized only on the VX
        /// system.
        /// </summary>
        public bool IsDeviceSettingsVisible => !IsDeviceAuthenticationVisible || !IsDeviceUnAuthenticatedInBoth && IsDeviceAuthenticatedOnlyInVxSystemVisible;

        /// <summary>
        /// True only for two or more selected items.
        /// </summary>
        public bool IsMixedSelection => (SelectedItems?.Count ?? 0) > 1;

        /// <summary>
        /// Delegates to a collection extension; RefreshSelectedDeviceProperties re-announces it
        /// after each selection or refresh.
        /// </summary>
        public bool IsInitializationStateDevicesSelection => SelectedItems.DoAllDevicesShareTheSameInitializationFailureReason();

        public string NewUserName
        {
            get => _newUserName;
            set
            {
                Set(ref _newUserName, value);
                // The create-user command checks NewUserName length, so its CanExecute is
                // re-evaluated on every edit.
                CreateUserCommand.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// DefaultIfEmpty turns "no expired devices" into a single null, which fails the check. The
        /// result is true only if at least one expired device exists and every expired device is a
        /// RECORDER: one expired recorder gives true, an expired recorder plus an expired camera
        /// gives false.
        /// </summary>
        public bool IsResetExpiredPasswordSectionVisible =>
            SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => device.IsAuthExpired).DefaultIfEmpty()
                .All(device => device != null && device.DeviceType == DeviceType.RECORDER) ?? false;

        /// <summary>
        /// Same DefaultIfEmpty trick: true exactly when at least one selected device requires a
        /// user to be created.
        /// </summary>
        public bool IsCreateUserRequiredSectionVisible =>
            SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => device.IsCreateUserRequired).DefaultIfEmpty()
                .All(device => device != null) ?? false;

        public bool IsExecutingResetExpiredPasswordCommand
        {
            get => _isResetExpiredPasswordInProgress;
            set => Set(ref _isResetExpiredPasswordInProgress, value);
        }

        public bool IsExecutingCreateUserCommand
        {
            get => _isCreateUserInProgress;
            set => Set(ref _isCreateUserInProgress, value);
        }

        /// <summary>
        /// The plain authentication section is hidden whenever the reset-password or create-user
        /// section is shown.
        /// </summary>
        public bool IsAuthenticationSectionVisible =>
            !IsResetExpiredPasswordSectionVisible &&
            !IsCreateUserRequiredSectionVisible &&
            (IsDeviceAuthenticationVisible || IsDeviceAuthenticatedOnlyInVxSystemVisible);

        /// <summary>
        /// Authorized null counts as unauthorized here, unlike DeviceAuthenticateMessage, which
        /// tests only for false.
        /// </summary>
        public bool IsDeviceAuthenticationVisible => SelectedItems?.OfType<DrareDorDeviceModel>()
            .Any(device => !(device.Authorized ?? false)) ?? false;

        /// <summary>
        /// Status is evaluated against CurrentSiteId, so the same device can report differently
        /// when another site is selected.
        /// </summary>
        public bool IsDeviceAuthenticatedOnlyInVxSystemVisible => SelectedItems?.OfType<DrareDorDeviceModel>()
            .Any(device => device.GetAuthenticationStatus(CurrentSiteId) == DeviceAuthenticationStatus
                .AuthorizedOnVxSystem) ?? false;

        public bool IsDeviceAuthenticatedOnlyInVxToolboxVisible => SelectedItems?.OfType<DrareDorDeviceModel>()
            .Any(device => device.GetAuthenticationStatus(CurrentSiteId) == DeviceAuthenticationStatus
                .AuthorizedOnVxToolbox) ?? false;

        /// <summary>
        /// Only devices that belong to the currently selected site count;
        /// CanApplyDeviceIpToSiteCommand does not apply this site filter.
        /// </summary>
        public bool IsAnyDeviceIpInconsistent => SelectedItems?.OfType<DrareDorDeviceModel>().Any(device =>
            device.IsIpInconsistent && CurrentSiteId == device.SiteId) ?? false;

        public bool IsDeviceUnAuthenticatedInBoth => SelectedItems?.OfType<DrareDorDeviceModel>().Any(device =>
            device.GetAuthenticationStatus(CurrentSiteId) == DeviceAuthenticationStatus.Unauthenticated) ?? false;

        public bool IsDeviceAuthenticatedInBoth => SelectedItems?.OfType<DrareDorDeviceModel>()
            .Any(device => device.GetAuthenticationStatus(CurrentSiteId) == DeviceAuthenticationStatus.Authorized) ??
            false;

        public bool IsShowDeviceUnreachableWarning
        {
            get => _isShowDeviceUnreachableWarning;
            set => Set(ref _isShowDeviceUnreachableWarning, value);
        }

        public bool IsVxSystemSelected => _siteManager.IsVxSystemSelected;

        public string SelectedSiteId => _siteManager?.SelectedSite?.SystemId;

        public ObservableCollection<DataSourceInfoStatusModel> Statuses => _statuses;

        /// <summary>
        /// ShowLoadFailureWarning depends on whether groups exist, so it is re-announced with every
        /// assignment, including null.
        /// </summary>
        public IList<RootSettingGroupModel> RootSettings
        {
            get
            {
                return _rootSettings;
            }
            private set
            {
                Set(ref _rootSettings, value);
                NotifyPropertyChanged(nameof(ShowLoadFailureWarning));
            }
        }

        public ImageSource Snapshot
        {
            get
            {
                return _snapshot;
            }
            set
            {
                Set(ref _snapshot, value);
            }
        }

        public bool IsAtLeastOneItemSelected => (SelectedItems?.Count ?? 0) > 0;

        public bool IsAtLeastOneCameraSelected
        {
            get
            {
                // Null selection gives false; a selected data source or any item that has data
                // sources gives true.
                if (SelectedItems != null)
                {
                    if (SelectedItems.OfType<DrareDorDataSourceModel>().Count() > 0)
                    {
                        return true;
                    }
                    return SelectedItems.Any(item => (item.DataSources?.Count ?? 0) > 0);
                }

                return false;
            }
        }

        public bool IsSnapshotVisible
        {
            get { return _isSnapshotVisible; }
            set { Set(ref _isSnapshotVisible, value); }
        }

        public bool IsSnapshotSpinnerVisible
        {
            get { return _isSnapshotSpinnerVisible; }
            set { Set(ref _isSnapshotSpinnerVisible, value); }
        }

        /// <summary>
        /// Null for zero or multiple selections, so the browser button needs exactly one item with
        /// a web URL.
        /// </summary>
        public bool IsWebViewAvailable => SelectedItem?.WebUrl.HasValue() ?? false;

        public CopyableText Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }

        public ViewContexts ViewContextType
        {
            get { return _viewContextType; }
            set { Set(ref _viewContextType, value); }
        }

        public IGlobalWindowManager WindowManager
        {
            get { return _windowMgr; }
        }

        public IClientService ClientService
        {
            get { return _clientService; }
        }

        public string InfoMessage
        {
            get { return _infoMessage; }
            private set
            {
                Set(ref _infoMessage, value);
            }
        }

        public string ClearValue
        {
            get => _clearValue;
            set => Set(ref _clearValue, value);
        }

        /// <summary>
        /// Warns only when settings were loaded but the load reported partial failure; with no
        /// groups there is no warning.
        /// </summary>
        public bool ShowLoadFailureWarning => RootSettings != null && !IsAllLoaded;

        public bool IsAllLoaded
        {
            get { return _isAllLoaded; }
            set
            {
                Set(ref _isAllLoaded, value);
                NotifyPropertyChanged(nameof(ShowLoadFailureWarning));
            }
        }

        /// <summary>
        /// Only defined for a single selection; two ID-inconsistent devices together give false.
        /// </summary>
        public bool IsSelectedDeviceIdInconsistent => SelectedItems?.Count == 1 &&
                                                      (SelectedItems?.OfType<DrareDorDeviceModel>()
                                                           .Count(d => d.IsIdInconsistent) > 0 ||
                                                       SelectedItems?.OfType<DrareDorDataSourceModel>()
                                                           .Count(d => d.IsIdInconsistent) > 0);

        /// <summary>
        /// Uses SelectedItem, so it is false for any multi-selection.
        /// </summary>
        public bool IsSelectedDeviceACamera => SelectedItem?.DataSources?.Count > 0;

        public string VxSiteName => _siteManager.SelectedSite.Name;

        public bool IsMotionDetectionVisible => SelectedItem?.DataSources?.Any(ds => ds.IsMotionDetectionConfigurable) ?? false;

        /// <summary>
        /// Reads only the first item; false when the selection is null or empty.
        /// </summary>
        public bool IsFirstSelectedItemCommissioned => SelectedItems?.FirstOrDefault()?.Commissioned ?? false;

        public bool IsAnySelectedItemCommissioned => SelectedItems?.Any(item => item.Commissioned) ?? false;

        /// <summary>
        /// Items that are not DrareDorDeviceModel map to UNKNOWN, which is not in
        /// DRIVER_APPROPRIATE_TYPES, so data-source-only selections give false.
        /// </summary>
        public bool DoesDriverChangeApplyToSelection => SelectedItems?.Any(item => DRIVER_APPROPRIATE_TYPES.Contains((item as DrareDorDeviceModel)?.DeviceType ?? DeviceType.UNKNOWN)) ?? false;

        /// <summary>
        /// Hidden while the reset-password or authentication section is shown, so only one of these
        /// panels competes for the space.
        /// </summary>
        public bool IsShowInitializationFailedPanel =>
            !IsResetExpiredPasswordSectionVisible &&
            !IsDeviceAuthenticationVisible &&
            (SelectedItems?.OfType<DrareDorDeviceModel>().Any(d => !d.IsDeviceInitialized) ?? false);

        public bool NeedsCredentialsToInitialize =>
            !IsResetExpiredPasswordSectionVisible && 
            !IsDeviceAuthenticationVisible && 
            (SelectedItems?.OfType<DrareDorDeviceModel>().Any(d => d.NeedsCredentialsToInitialize) ?? false);

        /// <summary>
        /// Delegates to a collection extension and is re-announced in
        /// RefreshSelectedDeviceProperties.
        /// </summary>
        public bool IsDeviceUnSupported => SelectedItems.AreAllDevicesUnsupported();

        public bool IsDeviceTruelyUnknown => SelectedItems.AreAllDevicesTrulyUnknown();

        public override void Cleanup()
        {
            // Stops the timer before disposing it, then the gate, so no tick or refresh gate wait
            // is left running; delayers are disposed after the message handler is removed.
            StopSnapshotTimer();
            _snapshotRefreshTimer.Dispose();
            _refreshGate.Dispose();
            Messenger.Default.Unregister<DeviceListMessage>(this, DeviceListMessageReceived);
            _selectedItems?.Clear();
            _rootSettings?.Clear();
            _showLoadingSettingsIndicatorDelayer?.Dispose();
            _refreshDelayerShort?.Dispose();
            _refreshDelayerLong?.Dispose();
            if (_configLoader != null)
            {
                _configLoader.Dispose();
                // Nulling the loader makes later message handling and LoadConfig calls return
                // early.
                _configLoader = null;
            }
            base.Cleanup();
        }

        private void DeviceListMessageReceived(DeviceListMessage notificationMessage)
        {
            // Null messages are ignored before any property notification.
            if (notificationMessage is null)
            {
                return;
            }

            // Device authorization and IP state may have changed, so the computed properties are
            // re-announced before the message is processed further.
            NotifyPropertyChanged(nameof(DeviceAuthenticateMessage));
            NotifyDeviceAuthenticationChange();
            NotifyPropertyChanged(nameof(IsAnyDeviceIpInconsistent));

            HandleDeviceListMessageReceived(notificationMessage);
        }

        private async void RefreshConfigurationReceived(RefreshConfiguration refreshConfiguration)
        {
            // async void handler: requests arriving during a refresh are dropped, not queued.
            if (IsRefreshInProgress) return;

            if (refreshConfiguration.Devices != null && refreshConfiguration.Devices.Count > 0)
            {
                // A single selection matches by ID; otherwise a device must be contained in the
                // selected list, which depends on the items' equality.
                if ((SelectedItem != null && refreshConfiguration.Devices.Any(d => SelectedItem.ID.Equals(d.ID))) ||
                    (SelectedItems.Count > 0 && refreshConfiguration.Devices.Any(d => SelectedItems.Contains(d))))
                {
                    ClearRootSettings();
                    // Uncached refresh with spinner, without thumbnail, with recorder assignment.
                    await Refresh(false, true, false, true);
                }
            }
        }

        public void StopSnapshotTimer()
        {
            _snapshotRefreshTimer.Stop();
        }

        public async Task Refresh(bool allowCache = true, bool showProgressSpinner = true, bool refreshThumbnail = true, bool refreshRecorderAssignment = false, bool refreshUninitializedDevices = false)
        {
            // Only the view model whose context matches the selected site refreshes; the others
            // return before touching the gate.
            if (ViewContextType != _siteManager.SelectedSite?.ViewContextType)
            {
                return;
            }

            try
            {
                // Waits up to 10 seconds for the previous refresh to reopen the gate; if the wait
                // throws, this refresh is skipped, and the gate is not reopened because the
                // finally below has not been entered.
                _refreshCancellationToken = await _refreshGate.WaitForGateToOpen(TimeSpan.FromSeconds(10));
            }
            catch (Exception)
            {
                return;
            }

            try
            {
                // With showProgressSpinner false the flag stays false, so a background refresh
                // does not disable the refresh command.
                IsRefreshInProgress = showProgressSpinner;
                ResetTimer();

                // Only the explicit refresh command asks for this; the server reload of devices
                // also resets the selection through RefreshDevices.
                if (IsAtLeastOneItemSelected && refreshUninitializedDevices)
                {
                    var uninitializedDevices = SelectedItems
                        .OfType<DrareDorDeviceModel>()
                        .Where(item => !item.IsDeviceInitialized)
                        .Select(item => (ICanConfig)item)
                        .ToList();
                    await RefreshDevices(uninitializedDevices);
                }

                // Title is set before the branches because GetHeaderTitle looks at initialization
                // state, which RefreshDevices may just have changed.
                LoadTitle();

                // Devices usable only through the VX system: settings are loaded, but statuses,
                // snapshot and info message are cleared.
                if (IsAtLeastOneItemSelected && !IsDeviceUnAuthenticatedInBoth && IsDeviceAuthenticatedOnlyInVxSystemVisible)
                {
                    if (showProgressSpinner)
                    {
                        _showLoadingSettingsIndicatorDelayer.Execute(() => ShowLoadingSettingsIndicator = true);
                    }
                    await LoadConfig(_refreshCancellationToken, allowCache, refreshRecorderAssignment);
                    IsAllLoaded = true;
                    InfoMessage = null;
                    Snapshot = null;
                    IsSnapshotVisible = false;
                    Statuses.Clear();
                }
                else if (IsAtLeastOneItemSelected && !IsDeviceAuthenticationVisible)
                {
                    // Every selected device is authorized: statuses, settings and then the
                    // thumbnail are loaded.
                    LoadStatuses();
                    if (showProgressSpinner)
                    {
                        _showLoadingSettingsIndicatorDelayer.Execute(() => ShowLoadingSettingsIndicator = true);
                    }

                    await LoadConfig(_refreshCancellationToken, allowCache, refreshRecorderAssignment);

                    // Skipped once the gate was cancelled, for example by OnDeactivated.
                    if (!_refreshCancellationToken.IsCancellationRequested && refreshThumbnail)
                    {
                        // The spinner shows for device selections and for a video data source; an
                        // audio data source alone shows none.
                        bool showSpinner = SelectedItems.OfType<DrareDorDeviceModel>().Any() || SelectedItems.OfType<DrareDorDataSourceModel>().FirstOrDefault()?.Type == DataSourceType.VIDEO;
                        await LoadThumbnail(showSpinner);
                    }
                }
                else
                {
                    // Authentication is still pending: pre-select a driver in the credential form
                    // when the selection includes driver-bearing device types.
                    if (IsDeviceUnAuthenticatedInBoth && DoesDriverChangeApplyToSelection)
                    {
                        // Each selected device maps to its DriverList entry by Type, or to null if
                        // none matches, and the set removes duplicates.
                        var selectedDeviceSet = SelectedItems.OfType<DrareDorDeviceModel>().Select(device => DriverList.FirstOrDefault(driver => driver.Type.Equals(device.DriverType))).ToSet();
                        var count = selectedDeviceSet.Count;

                        // Two devices with driver A give the set {A}, so A is selected; drivers A
                        // and B give two entries and the placeholder; one unmatched driver gives
                        // {null}, so null; a set holding only the placeholder also gives null.
                        DeviceCredentialInfo.Driver = count == 1
                            ? selectedDeviceSet.Contains(MIXED_VALUES_DRIVER) ? null : selectedDeviceSet.Single()
                            : MIXED_VALUES_DRIVER;
                    }

                    IsAllLoaded = true;
                    InfoMessage = null;
                    Snapshot = null;
                    IsSnapshotVisible = false;
                    Statuses.Clear();
                }

            }
            catch (Exception e)
            {
                // Errors are only logged at debug level; the finally still reopens the gate and
                // re-announces properties.
                Log.DebugException(e);
            }
            finally
            {
                // Reopening the gate is what lets the next queued Refresh proceed past
                // WaitForGateToOpen.
                _refreshGate.OpenGate();
                if (!_refreshCancellationToken.IsCancellationRequested)
                {
                    IsRefreshInProgress = false;
                }

                // Runs after every refresh, so computed visibility and command states match the
                // data just loaded.
                RefreshSelectedDeviceProperties();
            }
        }

        public void ResetTimer()
        {
            if (_snapshotRefreshTimer != null)
            {
                StopSnapshotTimer();
            }

            // The timer runs only for exactly one item with no unauthorized device, in the view
            // whose context matches the selected site.
            if ((SelectedItems?.Count == 1 && !IsDeviceAuthenticationVisible) && ViewContextType == _siteManager.SelectedSite?.ViewContextType)
            {
                _snapshotRefreshTimer.Start();
            }
        }

        private void RefreshSelectedDeviceProperties()
        {
            NotifyPropertyChanged(nameof(IsSelectedDeviceIdInconsistent));
            NotifyPropertyChanged(nameof(IsWebViewAvailable));
            NotifyPropertyChanged(nameof(IsAnySelectedItemCommissioned));
            NotifyPropertyChanged(nameof(DoesDriverChangeApplyToSelection));

            NotifyDeviceAuthenticationChange();

            // These commands' CanExecute predicates read the selection or the loaded groups, so
            // they are re-evaluated together.
            RefreshConfigCommand.RaiseCanExecuteChanged();
            EditMotionDetectionSettingsCommand.RaiseCanExecuteChanged();
            EditObjectInZoneSettingsCommand.RaiseCanExecuteChanged();
            EditRetentionLimitSettingsCommand.RaiseCanExecuteChanged();
            EditDeviceAnalyticEngineSettingsCommand.RaiseCanExecuteChanged();

            NotifyPropertyChanged(nameof(IsAnyDeviceIpInconsistent));
            NotifyPropertyChanged(nameof(IsShowInitializationFailedPanel));
            NotifyPropertyChanged(nameof(IsInitializationStateDevicesSelection));
            NotifyPropertyChanged(nameof(IsDeviceUnSupported));
            NotifyPropertyChanged(nameof(IsDeviceTruelyUnknown));
            NotifyPropertyChanged(nameof(NeedsCredentialsToInitialize));
            NotifyPropertyChanged(nameof(CanEditCredentialInput));
        }

        private void LoadTitle()
        {
            if (IsAtLeastOneItemSelected)
            {
                // One item gets a copyable header from GetHeaderTitle; several get the formatted
                // count, e.g. 3 items fill the label with 3, and that title is not copyable.
                if (SelectedItems.Count == 1)
                {
                    var item = SelectedItems[0];
                    Title = new CopyableText(GetHeaderTitle(item), true);
                }
                else
                {
                    Title = new CopyableText(string.Format(PhoenixStrings.MultipleItemsSelectedLabel, SelectedItems.Count), false);
                }
            }
            else
            {
                Title = new CopyableText(PhoenixStrings.NoItemsSelectedLabel, false);
            }
        }

        private string GetHeaderTitle(ICanConfig item)
        {
            string headerTitle;
            // An unsupported device takes precedence over the generic initialization-failure
            // header; otherwise the item's display name is used.
            if (IsShowInitializationFailedPanel && IsDeviceUnSupported)
            {
                headerTitle = PhoenixStrings.UnsupportedDeviceHeaderLabel;
            }
            else if (IsShowInitializationFailedPanel)
            {
                headerTitle = PhoenixStrings.IntializationFailedHeaderLabel;
            }
            else
            {
                headerTitle = item.DisplayName;
            }

            return headerTitle;
        }

        private async Task RefreshDevices(IList<ICanConfig> devices)
        {
            // Nothing is requested when none of the selected devices is uninitialized.
            var deviceIds = devices.Select(item => item.ID).ToList();

            if (deviceIds.Count > 0)
            {
                // Uses the shared refresh token, so cancelling the gate also cancels this request.
                var result = await _clientService.RefreshDevices(deviceIds, _refreshCancellationToken);
                if (result.Any())
                {
                    // Reloaded devices go back into the device list manager, not into the
                    // selection directly.
                    _deviceListManager.Add(result, performingMajorChange: false);

                    var lastDevices = SelectedItems;
                    // Assigning null and then the old list makes the SelectedItems setter run
                    // twice, resetting state and scheduling another refresh with the updated
                    // devices.
                    SelectedItems = null;
                    SelectedItems = lastDevices;
                }
            }
        }

        private async Task LoadThumbnail(bool showSpinner = false)
        {
            try
            {
                IsSnapshotSpinnerVisible = showSpinner;
                _isThumbnailLoadingInProgress = true;
                // Only a single, ID-consistent item is loaded; an audio data source is excluded,
                // and the item must be or contain a camera.
                if (!IsSelectedDeviceIdInconsistent && SelectedItems.Count == 1)
                {
                    var dataSource = SelectedItems.OfType<DrareDorDataSourceModel>().FirstOrDefault();
                    if ((dataSource == null || dataSource.Type != DataSourceType.AUDIO) && IsAtLeastOneCameraSelected)
                    {
                        ICanConfig device = SelectedItems.FirstOrDefault();
                        string deviceId = device?.IDForSnapshot;

                        // Items without a snapshot ID are skipped, leaving the current Snapshot
                        // unchanged.
                        if (deviceId.HasValue())
                        {
                            ImageSource snapshot = await GetImage(device);
                            // The selection may have changed during the await; the image is
                            // applied only if the same single item is still selected.
                            if ((SelectedItems?.Count == 1) && deviceId == SelectedItems.First().IDForSnapshot)
                            {
                                if (snapshot != null)
                                {
                                    Snapshot = snapshot;
                                }

                                // A failed fetch keeps the previous image and shows the warning;
                                // e.g. an image on screen plus a null result gives true, while a
                                // first failure with no image gives false.
                                IsWarningIndicatorVisible = (Snapshot != null) && (snapshot == null);
                                IsSnapshotVisible = true;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Error loading thumbnail", e);
            }
            finally
            {
                // The spinner stays on only if requested and still no image exists, so a failed
                // first load keeps spinning until a later tick succeeds.
                IsSnapshotSpinnerVisible = showSpinner && Snapshot == null;
                _isThumbnailLoadingInProgress = false;
            }
        }

        private async Task LoadConfig(CancellationToken cancelToken, bool allowCache, bool refreshRecorderAssignment)
        {
            // Null after Cleanup; nothing is loaded then.
            if (_configLoader == null) return;

            int selectedItemsCount = SelectedItems?.Count ?? 0;

            // More items than MaxSelectedDevices clears the settings and shows the limit; e.g.
            // with a limit of 50, selecting 51 items loads nothing.
            if (selectedItemsCount > _appEnvironment.MaxSelectedDevices)
            {
                RootSettings = null;
                InfoMessage = String.Format(PhoenixStrings.MaximumSelectionExceeded, _appEnvironment.MaxSelectedDevices);
                return;
            }
            else
            {
                InfoMessage = null;
            }

            // Nothing loads while authentication is pending, unless some device is authorized on
            // the VX system.
            if (!IsAtLeastOneItemSelected || (IsDeviceAuthenticationVisible && !IsDeviceAuthenticatedOnlyInVxSystemVisible))
            {
                RootSettings = null;
                return;
            }

            if (IsAtLeastOneItemSelected && IsDeviceAuthenticatedOnlyInVxSystemVisible)
            {
                RootSettings?.Clear();
                var deviceInfoGroup = RootSettings?.FirstOrDefault(setting => String.Equals(setting.Name, PhoenixStrings.DeviceInfoGroupLabel));
                if (deviceInfoGroup != null)
                {
                    RootSettings.Add(deviceInfoGroup);
                }

                var driverConfigurationGroup = RootSettings?.FirstOrDefault(setting => String.Equals(setting.Name, PhoenixStrings.DriverSectionTitle));

                if (driverConfigurationGroup != null && IsAtLeastOneCameraSelected)
                {
                    RootSettings.Add(driverConfigurationGroup);
                }
            }


            var timerGlobal = new Stopwatch();
            timerGlobal.Start();
            // Raises the process-wide minimum for both worker and I/O threads to the configured
            // value, affecting the whole application.
            ThreadPool.SetMinThreads(_appEnvironment.DeviceSettingsMaxThreads, _appEnvironment.DeviceSettingsMaxThreads);

            ConfigLoader loader = _configLoader;
            // The loader receives the current groups, if any, before the new load.
            if (RootSettings != null)
            {
                loader.UpdateExpandedGroups(RootSettings);
            }

            ConfigLoadRequest configLoadRequest;

            // One item from the selected site, outside the local-network view, takes the first
            // path; everything else passes the local-network flag and true for the sixth argument.
            if (SelectedItems.Count == 1  && ViewContextType != ViewContexts.LOCAL_NETWORK 
                && string.Equals(SelectedItems.FirstOrDefault().SiteId, _siteManager.SelectedSite?.SystemId))
            {
                configLoadRequest = await loader.LoadConfig(SelectedItems, cancelToken, allowCache, false, refreshRecorderAssignment, false, IsDeviceAuthenticatedOnlyInVxSystemVisible
                    , IsAtLeastOneCameraSelected);
            }
            else
            {
                bool isLocalNetwork;
                isLocalNetwork = ViewContextType == ViewContexts.LOCAL_NETWORK;
                configLoadRequest = await loader.LoadConfig(SelectedItems, cancelToken, allowCache, isLocalNetwork, refreshRecorderAssignment, true, IsDeviceAuthenticatedOnlyInVxSystemVisible
                    , IsAtLeastOneCameraSelected);
            }


            // A failed or cancelled load leaves RootSettings as it was and skips the command
            // re-evaluation at the end.
            if (!configLoadRequest.IsSuccess || cancelToken.IsCancellationRequested)
            {
                return;
            }

            // A single item counts as fully loaded even if parts failed; e.g. five devices with
            // one failure show the load warning.
            IsAllLoaded = configLoadRequest.IsAllSuccess || (SelectedItems.Count <= 1);

            timerGlobal.Stop();
            // The users group gets a localized name and a dedicated view model built here, the
            // only group type CreateStaticGroupViewModel supports.
            var usersGroup = configLoadRequest.LoadedConfig.Where(x => x.GroupType == RootSettingGroupType.USERS).FirstOrDefault();

            if (usersGroup != null)
            {
                usersGroup.Name = DeviceSettingSortIndex.USER.GetLocalizedDescription();
                usersGroup.ViewModel = CreateStaticGroupViewModel(usersGroup, RootSettingGroupType.USERS);
            }

            if (IsAtLeastOneItemSelected)
            {
                if (!cancelToken.IsCancellationRequested)
                {
                    configLoadRequest.DefaultExpandedGroups();
                    var sortedGroups = configLoadRequest.LoadedConfig.ToList();
                    // Ascending SortIndex; List.Sort is not stable, so groups with equal indices
                    // may appear in either order.
                    sortedGroups.Sort((firstGroup, secondGroup) => firstGroup.SortIndex.CompareTo(secondGroup.SortIndex));
                    RootSettings = sortedGroups;
                    Log.Debug("[LoadConfig] Loaded: " + configLoadRequest.Devices.FirstOrDefault()?.DisplayName);
                    Log.Info(string.Format("Total time taken to get config for devices {0} devices took {1} msecs", selectedItemsCount, timerGlobal.ElapsedMilliseconds));
                }
                else
                {
                    Log.Debug("[LoadConfig] Cancelled: " + configLoadRequest.Devices.FirstOrDefault()?.DisplayName);
                }
            }

            // Editability depends on the newly loaded groups, so every edit command is
            // re-evaluated.
            EditSettingsGroupCommand.RaiseCanExecuteChanged();
            EditMotionDetectionSettingsCommand.RaiseCanExecuteChanged();
            EditObjectInZoneSettingsCommand.RaiseCanExecuteChanged();
            EditRetentionLimitSettingsCommand.RaiseCanExecuteChanged();
            EditDeviceAnalyticEngineSettingsCommand.RaiseCanExecuteChanged();
        }

        private CommonViewModelBase CreateStaticGroupViewModel(RootSettingGroupModel rootSettingGroupModel, RootSettingGroupType groupType)
        {
            if (groupType == RootSettingGroupType.USERS)
            {
                return new DeviceUsersSettingGroupViewModel(this, rootSettingGroupModel, _clientService, _windowMgr, _appEnvironment, _configLoader, _userLoginService);
            }

            // Any group type other than USERS throws.
            throw new ArgumentOutOfRangeException(nameof(groupType));
        }

        private void LoadAuthenticationInfo(bool clearCredentials = false)
        {
            if (clearCredentials)
            {
                // Writing False then True guarantees two change notifications on each call, even
                // when the value was already True.
                ClearValue = bool.FalseString;
                ClearValue = bool.TrueString;
                // Pre-fills the username only for a single selection with a stored name; otherwise
                // the field becomes empty.
                string userName = SelectedItem?.UserName;
                DeviceCredentialInfo.Username = userName.HasValue() ? userName : string.Empty;
            }

            // Resets the summary and progress flags, so an update still running no longer reports
            // its result (see UpdateDevicesCommand).
            IsSummaryVisible = false;
            IsUpdateInProgress = false;
            IsAuthenticationSuccess = false;

            NotifyPropertyChanged(nameof(IsDeviceAuthenticationVisible));
            NotifyDeviceAuthenticationChange();
            NotifyPropertyChanged(nameof(CanEditCredentialInput));
        }

        private ICanConfig SelectedItem
        {
            get
            {
                // Null for zero or multiple selections; many commands use this to require a single
                // item.
                if (SelectedItems?.Count == 1)
                {
                    return SelectedItems[0];
                }

                return null;
            }
        }

        private void ExecuteShowBrowserWindowCommand()
        {
            if (SelectedItem is DrareDorDeviceModel device)
            {
                try
                {
                    // Only absolute http or https addresses are opened; anything else throws into
                    // the catch, which logs it and shows the browser error dialog.
                    if (!Uri.TryCreate(device.WebUrl, UriKind.Absolute, out Uri webUri) ||
                        (webUri.Scheme != Uri.UriSchemeHttp && webUri.Scheme != Uri.UriSchemeHttps))
                    {
                        throw new InvalidOperationException("Device web address is not an http or https URL.");
                    }

                    Process.Start(webUri.AbsoluteUri);
                }
                catch (Exception ex)
                {
                    Log.WarnException("Could not open web browser.", ex);
                    WindowManager.ShowErrorDialog(PhoenixStrings.ErrorCouldNotStartDefaultWebBrowserDialogTitle,
                        PhoenixStrings.ErrorCouldNotStartDefaultWebBrowser);
                }
            }
        }

        private bool CanExecuteUpdateDeviceCommand(IHaveMaskedText passwordProvider)
        {
            if (passwordProvider == null)
            {
                return false;
            }

            // The first query after a selection change clears the password box once, so text typed
            // for the previous selection is not reused.
            if (_isNewItemsSelected)
            {
                passwordProvider.Clear();
                _isNewItemsSelected = false;
            }

            return IsValidCredentialInfo(passwordProvider);
        }

        private bool CanExecuteResetExpiredPasswordCommand(object parameter)
        {
            // Disabled while a reset is running, which also prevents a second concurrent reset.
            if (parameter == null || IsExecutingResetExpiredPasswordCommand)
            {
                return false;
            }

            return IsValidPassword(parameter, MINIMUM_RECORDER_PASSWORD_LENGTH);
        }

        private bool CanExecuteCreateUserCommand(object parameter)
        {
            if (parameter == null || IsExecutingCreateUserCommand)
            {
                return false;
            }

            // Needs a username of at least 2 characters and a password of at least 4 that matches
            // its confirmation.
            return NewUserName.HasValue() && NewUserName.Length >= MINIMUM_CAMERA_USERNAME_LENGTH && IsValidPassword(parameter, MINIMUM_CAMERA_PASSWORD_LENGTH);
        }

        private bool IsValidPassword(object parameter, int minimumLength)
        {
            // The first input must be non-empty, at least minimumLength long and equal to the
            // confirmation; e.g. with length 8, "password" and "password" pass, "password" and
            // "Password" fail.
            var passwordInput = parameter.GetFirstOrDefault<IHaveMaskedText>(false);
            var passwordConfirmInput = parameter.GetFirstOrDefault<IHaveMaskedText>(true);

            return passwordInput != null && passwordConfirmInput != null &&
                   !string.IsNullOrEmpty(passwordInput.MaskedText) &&
                   !string.IsNullOrEmpty(passwordConfirmInput.MaskedText) && passwordInput.MaskedText.Length >= minimumLength &&
                   passwordInput.MaskedText.Equals(passwordConfirmInput.MaskedText);
        }

        private void ClearPasswordProviders(object parameter)
        {
            var passwordInput = parameter.GetFirstOrDefault<IHaveMaskedText>(false);
            // Both inputs are cleared and focus goes back to the first.
            passwordInput.Clear();
            passwordInput.SetFocus();
            var passwordConfirmInput = parameter.GetFirstOrDefault<IHaveMaskedText>(true);
            passwordConfirmInput.Clear();
        }

        private async Task ExecuteResetExpiredPasswordCommand(object parameter)
        {
            IsExecutingResetExpiredPasswordCommand = true;
            try
            {
                // The parameter must be an object array; anything else throws, and the catch logs
                // it without clearing the inputs.
                var passwordInput = ((object[])parameter).GetFirstOrDefault<IHaveMaskedText>(false);

                DeviceCredentialInfo.Username = DEFAULT_ADMIN_USERNAME;
                DeviceCredentialInfo.Driver = null;

                // The second argument of UpdateDevicesCommand is the current password and the
                // third the new one, so the constant is sent as current and the entered text as
                // new.
                var userName = DEFAULT_ADMIN_PASSWORD;
                var password = passwordInput.MaskedText;
                // Only expired devices are updated, so other selected devices keep their
                // credentials.
                var devices = SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => device.IsAuthExpired).ToList();

                await UpdateDevicesCommand(devices, userName, password);
                ClearPasswordProviders(parameter);

            }
            catch(Exception e)
            {
                Log.Error("Exception occurred while performing reset expired password operation", e);
            }
            finally
            {
                // Always re-enables the command, even after an exception.
                IsExecutingResetExpiredPasswordCommand = false;
            }
        }

        private async Task ExecuteCreateUserCommand(object parameter)
        {
            IsExecutingCreateUserCommand = true;
            try
            {
                // Same object-array requirement as the reset command.
                var passwordInput = ((object[])parameter).GetFirstOrDefault<IHaveMaskedText>(false);
                    
                DeviceCredentialInfo.Username = NewUserName;
                DeviceCredentialInfo.Driver = null;

                // The entered text is passed as both the password and the new password; the
                // username comes from NewUserName through DeviceCredentialInfo.
                var userName = passwordInput.MaskedText;
                var password = passwordInput.MaskedText;
                var devices = SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => device.IsCreateUserRequired).ToList();

                await UpdateDevicesCommand(devices, userName, password);
                ClearPasswordProviders(parameter);

            }
            catch (Exception e)
            {
                Log.Error("Exception occurred while performing create user operation", e);
            }
            finally
            {
                IsExecutingCreateUserCommand = false;
            }
        }

        private async Task ExecuteUpdateDeviceCommand(IHaveMaskedText passwordProvider)
        {
            // Only devices whose Authorized is false or null are sent; no new password is given.
            var devices = SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => !(device.Authorized ?? false)).ToList();
            await UpdateDevicesCommand(devices, passwordProvider.MaskedText);
            // Clears the box and refocuses it after the update, whatever the result.
            passwordProvider?.Clear();
            passwordProvider?.SetFocus();
        }

        private async Task UpdateDevicesCommand(IList<DrareDorDeviceModel> devices, string password, string newPassword = null)
        {
            // A null or empty list returns before any state changes.
            if (!(devices?.Any() ?? false)) return;

            // Called before any state change or credential request is made.
            _userLoginService.CheckWorkstationAccountStatus();

            IList<DeviceCredentialsModel> deviceCredentials = new List<DeviceCredentialsModel>();
            IList<DrareDorDeviceModel> failedDevices = new List<DrareDorDeviceModel>();

            // Flags are reset before the request so the view shows progress instead of a stale
            // summary.
            IsSummaryVisible = false;
            IsAuthenticationSuccess = false;
            IsUpdateInProgress = true;

            var authenticationFailed = false;

            try
            {
                foreach (var device in devices)
                {
                    // Every device gets the same form username; the driver is sent only when
                    // driver-bearing types are selected, otherwise null.
                    deviceCredentials.Add(new DeviceCredentialsModel()
                    {
                        Username = DeviceCredentialInfo.Username,
                        DeviceID = device.DeviceID,
                        Name = device.Name,
                        Driver = DoesDriverChangeApplyToSelection ? DeviceCredentialInfo.Driver : null,
                    });

                    // Marked in progress until UpdateAuthenticationStatus runs in the finally.
                    device.AuthenticationStatus = DeviceAuthenticationStatus.InProgress;
                }

                var authenticationResult =
                    await _clientService.UpdateDeviceCredentials(deviceCredentials, password, newPassword);

                // FAILED responses count as failures. Devices that are absent from the result do
                // not.
                var failedDeviceIds = authenticationResult.Where(item =>
                        item.Response == AuthenticateDeviceResponseType.FAILED).Select(item => item.DeviceId);

                // Only devices from the request whose IDs appear with FAILED are collected.
                failedDevices = devices.Where(item => failedDeviceIds.Contains(item.DeviceID)).ToList();
                authenticationFailed = failedDevices.Any();
            }
            catch (Exception ex)
            {
                Log.Error("Update Device failed", ex);
                // A thrown request counts as a failure for the whole batch; failedDevices stays
                // empty.
                authenticationFailed = true;
            }
            finally
            {
                foreach (var device in devices)
                {
                    // Runs even on exceptions, so no device stays marked in progress.
                    device.UpdateAuthenticationStatus();
                }

                NotifyDeviceAuthenticationChange();
                // False if LoadAuthenticationInfo ran meanwhile (for example after a selection
                // change), in which case no summary or dialog is shown for this now-stale update.
                if (IsUpdateInProgress)
                {
                    if (authenticationFailed)
                    {
                        // The first text is used when the request covered the whole selection,
                        // otherwise the some-devices text.
                        DeviceAuthenticationResult = devices.Count == SelectedItems.Count ? PhoenixStrings.AuthenticationFailedForSingleOrAllDevicesMessage : PhoenixStrings.AuthenticationFailedForSomeDevicesMessage;

                    }
                    else
                    {
                        DeviceAuthenticationResult = PhoenixStrings.SuccessMessage;
                    }

                    IsSummaryVisible = true;
                    IsUpdateInProgress = false;
                    IsAuthenticationSuccess = !authenticationFailed;
                    NotifyPropertyChanged(nameof(IsDeviceAuthenticationVisible));

                    // On success the form is reset and the snapshot timer restarts for a single
                    // selection.
                    if (IsAuthenticationSuccess)
                    {
                        DeviceCredentialInfo.Username = string.Empty;
                        LoadAuthenticationInfo();

                        if (_snapshotRefreshTimer != null)
                        {
                            StopSnapshotTimer();
                        }

                        if (SelectedItems?.Count == 1)
                        {
                            _snapshotRefreshTimer.Start();
                        }
                    }
                    else if (failedDevices.Count != devices.Count || devices.Count != SelectedItems.Count)
                    {
                        // Shown when only some devices failed or the request did not cover the
                        // whole selection; e.g. 3 selected, 3 sent, 1 failed shows it, while 3 of
                        // 3 failing does not.
                        DeviceSelectionOption =
                            _windowMgr.ShowDeviceSelectionOptionWindow(failedDevices);
                    }
                }
            }
        }

        private async Task<BitmapImage> GetImage(ICanConfig device)
        {
            try
            {
                // Failures are logged and turned into null, which LoadThumbnail treats as a failed
                // fetch.
                var deviceSnapshotData = await _clientService.GetSnapshot(device, 640);
                return deviceSnapshotData?.Image;
            }
            catch (Exception ex)
            {
                Log.Error("Failed to get snapshot image.", ex);
            }

            return null;
        }

        private void LoadStatuses()
        {
            Statuses.Clear();

            if (SelectedItem != null)
            {
                foreach (var status in SelectedItem.InfoStatuses)
                {
                    // For an ID-inconsistent single item, AVAILABLE statuses are replaced with a
                    // fresh DataSourceInfoStatusModel(false, false); other statuses are copied as
                    // they are.
                    if (IsSelectedDeviceIdInconsistent && status.Status == ToolTipCameraStatus.AVAILABLE)
                    {
                        Statuses.Add(new DataSourceInfoStatusModel(false, false));
                    }
                    else
                    {
                        Statuses.Add(status);
                    }
                }
            }
        }

        private bool IsValidCredentialInfo(IHaveMaskedText passwordProvider)
        {
            // Needs a non-empty username in the form and non-empty password text.
            return !string.IsNullOrEmpty(DeviceCredentialInfo.Username) && passwordProvider != null && !string.IsNullOrEmpty(passwordProvider.MaskedText);
        }

        private void ExecuteEditSettingsGroupCommand(DeviceSettingGroupModel group)
        {
            var editGroupDetailsWindowViewModel =
                _tabViewModelFactory.NewDeviceSettingsEditorWindowViewModel(
                    new List<DeviceSettingGroupModel>() {group}, Title.ToString(), SelectedItems);

            // The editor is told whether the device is authorized only on the VX system.
            editGroupDetailsWindowViewModel.IsAuthenticatedOnlyInVxSystem =
                IsDeviceAuthenticatedOnlyInVxSystemVisible;
            // A confirmed edit drops the groups and shows the indicator, but does not start a
            // refresh here.
            if (_modalDialogService.ShowModalDialog<DeviceSettingsEditorWindow>(editGroupDetailsWindowViewModel) == true)
            {
                ClearRootSettings();
                ShowLoadingSettingsIndicator = true;
            }
        }

        private bool CanEditSettingsGroupCommand(DeviceSettingGroupModel group)
        {
            // Groups without child settings are never editable.
            if (group?.ChildSettings != null)
            {
                // Editable groups with children are allowed when any selected device is available.
                if (group.IsEditable && group.ChildSettings.Count > 0 &&
                    (SelectedItems?.OfType<DrareDorDeviceModel>().Any(item => item.DeviceState == DeviceState.AVAILABLE) ?? false))
                {
                    return true;
                }

                // Otherwise allowed for any online data source, I/O or access point of an
                // available device, or the device-info group. The driver section needs some device
                // available through its site, because && binds only to that last name test.
                if ((SelectedItems?.OfType<DrareDorDataSourceModel>().Any(item => item.IsOnline) ?? false) ||
                    (SelectedItems?.OfType<IDeviceIo>().Any(item => item.Device.DeviceState == DeviceState.AVAILABLE) ?? false) ||
                    (SelectedItems?.OfType<DrareDorAccessPointModel>().Any(item => item.Device.DeviceState == DeviceState.AVAILABLE) ?? false) ||
                    string.Equals(group.Name, PhoenixStrings.DeviceInfoGroupLabel) ||
                    string.Equals(group.Name, PhoenixStrings.DriverSectionTitle) &&
                    (SelectedItems?.OfType<DrareDorDeviceModel>().Any(item => item.DeviceSiteState == DeviceState.AVAILABLE) ?? false))
                {
                    return true;
                }
            }

            return false;
        }

        private async void ExecuteEditRetentionLimitSettingsCommand(DeviceSettingGroupModel group)
        {
            var editSettingsViewModel =
                _tabViewModelFactory.NewRetentionLimitsEditorWindowViewModel(group);
            // Only a confirmed dialog refreshes, without cache and without thumbnail.
            if (_modalDialogService.ShowModalDialog<RetentionLimitsEditorWindow>(editSettingsViewModel) == true)
            {
                ClearRootSettings();
                await Refresh(false, refreshThumbnail: false);
            }
        }

        private bool CanExecuteEditRetentionLimitSettingsCommand(DeviceSettingGroupModel group)
        {
            // Null groups are not editable.
            return group?.IsEditable ?? false;
        }
        private async Task<DrareDorDataSourceModel> UpdateDataSource(DrareDorDataSourceModel dataSource = null,
            string dataSourceId = null)
        {
            // The existing model's ID takes precedence over the passed ID; with neither, null is
            // returned.
            var serialId = dataSource != null ? dataSource.DataSourceID : dataSourceId;
            var dataSourceModel = dataSource;
            if (string.IsNullOrEmpty(serialId))
            {
                return null;
            }

            try
            {
                // If the client service is not a SerenityClientService, a completed null task is
                // awaited and the input model is returned unchanged.
                var serDataSource = await ((_clientService as SerenityClientService)?.GetSerDataSource(serialId, true) ??
                                    Task.FromResult<ISerDataSource>(default));
                if (serDataSource != null)
                {
                    if (dataSourceModel == null)
                    {
                        dataSourceModel = new DrareDorDataSourceModel(serDataSource);
                    }
                    else
                    {
                        dataSourceModel.UpdateDataSourceDetailsFrom(serDataSource);
                    }

                    // Motion configuration is refreshed for both new and existing models.
                    await dataSourceModel.UpdateMotionConfigurationFrom(serDataSource);
                }
            }
            catch (Exception e)
            {
                Log.DebugException(e);
            }

            // On an exception, whatever model exists so far is returned.
            return dataSourceModel;
        }
        private async void ExecuteEditMotionDetectionSettingsCommand(DeviceSettingGroupModel group)
        {
            // The group's RawData is used as the data source ID.
            var motionDataSource = await UpdateDataSource(null, @group?.RawData);

            // Opens the editor only for a configurable data source whose display name equals the
            // group name.
            if (motionDataSource?.IsMotionDetectionConfigurable != true || !String.Equals(motionDataSource.DisplayName, @group.Name))
            {
                Log.Debug("No configurable motion detection found");
                return;
            }
            
            var viewModel = _tabViewModelFactory.NewDeviceMotionEditorWindowViewModel(
                new List<DeviceSettingGroupModel>() { group }, motionDataSource
            );
            
            if (_modalDialogService.ShowModalDialog<DeviceMotionEditorWindow>(viewModel) == true)
            {
                ClearRootSettings();
                await Refresh(false, refreshThumbnail: false);
            }
        }

        private bool CanEditMotionDetectionSettingsCommand(DeviceSettingGroupModel group)
        {
            return (group as DeviceMotionSettingGroupModel)?.IsEditable ?? false;
        }

        private async void ExecuteEditObjectInZoneSettingsCommand(DeviceSettingGroupModel group)
        {
            var editSettingsViewModel =
                _tabViewModelFactory.NewObjectInZoneEditorWindowViewModel(group);
            // Only a confirmed dialog refreshes, without cache and without thumbnail.
            if (_modalDialogService.ShowModalDialog<ObjectInZoneEditorWindow>(editSettingsViewModel) == true)
            {
                ClearRootSettings();
                await Refresh(false, refreshThumbnail: false);
            }
        }

        private async void ExecuteEditDeviceAnalyticEngineSettingsCommand(DeviceSettingGroupModel group)
        {
            var saved = false;
            if (group == null)
                return;

            // The action is chosen by group name; other names do nothing.
            if (string.Equals(group.Name, PhoenixStrings.ResolutionLimitLabel))
            {
                // RawData identifies the configuration; a non-Serenity client service yields null,
                // and then nothing opens.
                var analyticModel = await ((_clientService as SerenityClientService)?.GetAnalyticConfigAsync(@group.RawData) ??
                             Task.FromResult(default(ConfigAnalyticModel)));
                if(analyticModel !=null)
                {
                    try
                    {
                        // The stored integer resolution is cast to the enum for the dialog and
                        // cast back when saving.
                        var window = new ServerResolutionLimitWindow
                        {
                            Topmost = true,
                            XResolution = (CustomVideoResolutionType)analyticModel.XResolution
                        };

                        if (_modalDialogService.ShowModalDialog(window) == true)
                        {
                            analyticModel.XResolution = (int)window.XResolution;
                            // saved is true only if the client service reports success, and
                            // exceptions are logged at debug level.
                            saved = await ((_clientService as SerenityClientService)?.SetAnalyticConfigAsync(analyticModel, @group.RawData) ??
                                    Task.FromResult(false));
                        }
                    }
                    catch (Exception e)
                    {
                        Log.DebugException(e);
                    }
                }
            }
            else if (string.Equals(group.Name, PhoenixStrings.CameraAssignmentsLabel))
            {
                var editSettingsViewModel =
                    _tabViewModelFactory.NewAnalyticSessionsEditorWindowViewModel(group, SelectedItem);
                // Confirming the dialog counts as saved.
                saved = _modalDialogService.ShowModalDialog<AnalyticSessionsEditorWindow>(editSettingsViewModel) == true;
            }

            // Only a successful save refreshes, without cache and without thumbnail.
            if(saved)
            {
                ClearRootSettings();
                await Refresh(false, refreshThumbnail: false);
            }
        }

        private bool CanEditObjectInZoneSettingsCommand(DeviceSettingGroupModel group)
        {
            return group?.IsEditable ?? false;
        }

        private bool CanEditDeviceAnalyticEngineSettingsCommand(DeviceSettingGroupModel group)
        {
            return group?.IsEditable ?? false;
        }

        private bool CanExecuteEditDeviceCommand()
        {
            // Requires exactly one selected item.
            return SelectedItem != null;
        }

        private async void ExecuteEditDeviceCommand()
        {
            var editDeviceDetailsWindowViewModel = _tabViewModelFactory.NewDeviceSettingsEditorWindowViewModel(Title.ToString(), SelectedItem);
            if (_modalDialogService.ShowModalDialog<DeviceSettingsEditorWindow>(editDeviceDetailsWindowViewModel) == true)
            {
                ClearRootSettings();
                // Uncached refresh with spinner, no thumbnail.
                await Refresh(false, true, false);
            }
        }

        private bool CanExecuteRefreshConfigCommand()
        {
            // Enabled when no device is unauthorized (or the initialization-failure panel is
            // shown), no refresh is running and something is selected.
            return ((!IsDeviceAuthenticationVisible || IsShowInitializationFailedPanel) && !IsRefreshInProgress && (SelectedItems?.Count ?? 0) > 0);
        }

        private void ExecuteRefreshConfigCommand()
        {
            ClearRootSettings();
            // Bypasses the cache and also reloads uninitialized devices from the server; not
            // awaited.
            Refresh(false, true, false, true, refreshUninitializedDevices: true).RunAsync();
        }

        private void HandleDeviceListMessageReceived(DeviceListMessage notificationMessage)
        {
            if (_configLoader == null) { return; }

            try
            {
                // Statuses are rebuilt for every message, before any filtering.
                LoadStatuses();

                if (notificationMessage.RefreshConfigDetails)
                {
                    if (ViewContextType == _siteManager.SelectedSite?.ViewContextType)
                    {
                        if (!string.IsNullOrEmpty(notificationMessage.Device?.DeviceID))
                        {
                            var device = _deviceListManager.FindDevice(notificationMessage.Device.DeviceID);

                            // An UPDATE for a known device with forcing allowed invalidates its
                            // configuration; other cases fall to the lighter else branch.
                            if ((device != null) && (notificationMessage.Result == ListOperations.UPDATE && CanForceRefreshConfig))
                            {
                                // A device that has just become unavailable keeps its
                                // configuration but read-only, for itself and all four child
                                // kinds; otherwise their caches are cleared.
                                if ((notificationMessage.IsDeviceStateChanged) && device.DeviceState == DeviceState.UNAVAILABLE)
                                {
                                    _configLoader.MakeConfigAsReadOnly(device.ID);

                                    device.AccessPoints.ForEach(child =>
                                    {
                                        _configLoader.MakeConfigAsReadOnly(child.ID);
                                    });
                                    device.AlarmInputs.ForEach(child =>
                                    {
                                        _configLoader.MakeConfigAsReadOnly(child.ID);
                                    });
                                    device.DataSources.ForEach(child =>
                                    {
                                        _configLoader.MakeConfigAsReadOnly(child.ID);
                                    });
                                    device.RelayOutputs.ForEach(child =>
                                    {
                                        _configLoader.MakeConfigAsReadOnly(child.ID);
                                    });
                                }
                                else
                                {
                                    _configLoader.ClearConfigCache(device.ID);

                                    device.AccessPoints.ForEach(child =>
                                    {
                                        _configLoader.ClearConfigCache(child.ID);
                                    });
                                    device.AlarmInputs.ForEach(child =>
                                    {
                                        _configLoader.ClearConfigCache(child.ID);
                                    });
                                    device.DataSources.ForEach(child =>
                                    {
                                        _configLoader.ClearConfigCache(child.ID);
                                    });
                                    device.RelayOutputs.ForEach(child =>
                                    {
                                        _configLoader.ClearConfigCache(child.ID);
                                    });
                                }

                                // Refreshes after 1500 ms if the device or one of its children is
                                // selected.
                                if (SelectedItems?.Any(item => item.ID == device.ID || item.ParentDeviceID == device.ID) ?? false)
                                {
                                    _refreshDelayerLong.Execute(async () => await Refresh());
                                }
                            }
                            else
                            {
                                // A removed device's cache is dropped by ID.
                                if (notificationMessage.Result == ListOperations.REMOVE)
                                {
                                    _configLoader.ClearConfigCache(notificationMessage.Device.DeviceID);
                                }

                                string deviceId = notificationMessage.Device.DeviceID;
                                // If an update is running, authentication info is left alone so
                                // its result is still reported.
                                if (SelectedItems != null && !IsUpdateInProgress && SelectedItems.Any(item => item.ID.Equals(deviceId) || (item.ParentDeviceID?.Equals(deviceId) ?? false)))
                                {
                                    LoadAuthenticationInfo();
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception e)
            {
                Log.DebugException("Exception occurred while handling the device list message received", e);
            }
        }

        private bool CanExecuteApplyDeviceCredentialsToSiteCommand()
        {
            return SelectedItems?.OfType<DrareDorDeviceModel>().Where(device => deviceAuthorizedSite(device)).Any() == true && !IsApplyCredentialsToVxSystemInprogress;

            bool deviceAuthorizedSite(DrareDorDeviceModel device)
            {
                // Needs local authorization and site authorization explicitly false; unknown site
                // authorization counts as authorized, so e.g. SiteAuthorized null keeps the
                // command disabled.
                return (device.Authorized ?? false) && !(device.SiteAuthorized ?? true);
            }
        }

        private async void ExecuteApplyDeviceCredentialsToSiteCommand()
        {
            List<DrareDorDeviceModel> failedDevices = new List<DrareDorDeviceModel>();
            // Uses the same rule as the CanExecute predicate.
            List<DrareDorDeviceModel> unauthenticatedDevicesInVxSystem =
                (SelectedItems.OfType<DrareDorDeviceModel>()
                    .Where(device => (device.Authorized ?? false) && !(device.SiteAuthorized ?? true))).ToList();

            IsApplyCredentialsToVxSystemInprogress = true;
            // Runs on a worker thread with at most MaxThreads parallel calls, so the UI stays
            // responsive.
            await Task.Run(() =>
            {
                Parallel.ForEach(unauthenticatedDevicesInVxSystem,
                    new ParallelOptions { MaxDegreeOfParallelism = MaxThreads }, (device, status) =>
                  {
                      device.AuthenticationStatus = DeviceAuthenticationStatus.InProgress;
                      bool result = _clientService.ApplyDeviceCredentialsToSite(device.ID);
                      if (!result)
                      {
                          // List is not thread-safe, so parallel workers add failures under a
                          // lock.
                          lock (failedDevices)
                          {
                              failedDevices.Add(device);
                          }
                          // A failed device goes back to being authorized only on the device side.
                          device.AuthenticationStatus = DeviceAuthenticationStatus.AuthorizedOnVxToolbox;
                      }
                  });
            });

            if (failedDevices.Any())
            {
                // Same rule as UpdateDevicesCommand: the window appears unless every device failed
                // and they made up the whole selection.
                if (failedDevices.Count != unauthenticatedDevicesInVxSystem.Count ||
                    unauthenticatedDevicesInVxSystem.Count != SelectedItems.Count)
                {
                    DeviceSelectionOptionForVxSystem =
                        _windowMgr.ShowDeviceSelectionOptionWindow(failedDevices);
                }
            }

            // Re-announces the authentication properties once all devices are done.
            IsApplyCredentialsToVxSystemInprogress = false;
            NotifyDeviceAuthenticationChange();
        }

        private bool CanApplyDeviceIpToSiteCommand()
        {
            // Any IP-inconsistent device enables it, whatever its site.
            return SelectedItems?.OfType<DrareDorDeviceModel>().Any(device => device.IsIpInconsistent) ?? false;
        }

        private async void ExecuteApplyDeviceIpToSiteCommand()
        {
            var devices = SelectedItems?
                .OfType<DrareDorDeviceModel>()
                .Where(device => device.IsIpInconsistent)
                .ToList();

            if (devices == null || devices.Count == 0) return;

            // Devices are updated one after another, with one error dialog per failure.
            foreach (var device in devices)
            {
                var status = await _clientService.UpdateDeviceIP(device);
                if (!status)
                {
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, string.Format(PhoenixStrings.IPUpdateFail, device.IPAddress));
                }
            }
        }

        /// <summary>
        /// These properties are computed from the selection, so each must be re-announced after
        /// authentication state changes.
        /// </summary>
        private void NotifyDeviceAuthenticationChange()
        {
            NotifyPropertyChanged(nameof(IsCreateUserRequiredSectionVisible));
            NotifyPropertyChanged(nameof(IsResetExpiredPasswordSectionVisible));
            NotifyPropertyChanged(nameof(IsDeviceAuthenticatedInBoth));
            NotifyPropertyChanged(nameof(IsDeviceAuthenticatedOnlyInVxToolboxVisible));
            NotifyPropertyChanged(nameof(IsDeviceAuthenticatedOnlyInVxSystemVisible));
            NotifyPropertyChanged(nameof(IsDeviceAuthenticationVisible));
            NotifyPropertyChanged(nameof(IsDeviceSettingsVisible));
            NotifyPropertyChanged(nameof(IsAuthenticationSectionVisible));
            NotifyPropertyChanged(nameof(IsDeviceUnAuthenticatedInBoth));
            NotifyPropertyChanged(nameof(DeviceAuthenticateMessage));
            NotifyPropertyChanged(nameof(ApplyCredentialsToVxSystemMessage));
        }

        private bool CanExecuteEditDNNAnalyticsCommand(DNNAnalyticsSettingGroupModel group)
        {
            // Requires exactly one selected item and an editable group.
            return SelectedItem != null && (group?.IsEditable ?? false);
        }

        private async Task<bool> ApplyFeatureLicenseIfNeeded(
            DNNAnalyticsSettingGroupModel group,
            ICanConfig device,
            string featureKey,
            string featureDescription,
            bool forceApplyLicense = false)
        {
            // Without a single device nothing is licensed.
            if (device == null)
            {
                return false;
            }


            // LicensedAndAvailable means no licence step is needed. forceApplyLicense is used by the
            // explicit apply buttons.
            if (group.LicenseState == Models.LicenseStateType.LicensedAndAvailable && !forceApplyLicense)
            {
                return true;
            }

            // No available feature for the key shows an informational dialog and stops.
            var feature = await _clientServiceRouter.GetAvailableFeatureAsync(featureKey);
            if (feature is null)
            {
                var dialog = new ConfirmationDialogViewModel(
                    PhoenixStrings.NoRemainingLicensesHeader,
                    string.Format(
                        PhoenixStrings.NoRemainingDeviceLicensesText,
                        featureDescription
                        ),
                    new DialogButtonDefaultCancel(PhoenixStrings.OkLabel));

                WindowManager.ShowConfirmationDialog(dialog);

                return false;
            }

            var featureDetails = feature.GetFeatureDescription();
            // The user must confirm applying the license, with the feature description in both
            // header and message.
            var licenseApplyDialog = new ConfirmationDialogViewModel(
                string.Format(PhoenixStrings.ApplyFeatureLicenseConfirmationHeader, featureDetails),
                string.Format(PhoenixStrings.ApplyFeatureLicenseConfirmationMessage, featureDetails),
                new DialogButtonDefaultCancel(null),
                new DialogButtonModel(PhoenixStrings.Apply)
            );

            if (WindowManager.ShowConfirmationDialog(licenseApplyDialog) != true)
            {
                return false;
            }

            var success = false;
            try
            {
                // Links only this device's ID; an exception or an unsuccessful result shows the
                // failure dialog.
                var result = await feature.LinkDeviceToFeature(new List<string>(1)
                {
                    device.ID
                });

                success = result.IsSuccess;
            }
            catch (Exception e)
            {
                Log.WarnException(e);
            }

            if (!success)
            {
                _windowMgr.ShowErrorDialog(
                    PhoenixStrings.ApplyLicenseErrorHeader,
                    string.Format(PhoenixStrings.ApplyDeviceLicenseFailed, featureDetails));
                return false;
            }

            return true;
        }

        private async Task ExecuteEditDNNAnalyticsCommand(DNNAnalyticsSettingGroupModel group)
        {
            ICanConfig selectedDevice = SelectedItem;
            // The editor opens only after a license is present or has just been applied.
            var licenseApplied = await ApplyFeatureLicenseIfNeeded(group, selectedDevice, DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY, PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description);

            if (!licenseApplied)
            {
                return;
            }

            // Resolved from the container with the selected device passed as the "device"
            // constructor argument.
            var editSettingsViewModel = ViewModelLocator.Resolve<DNNAnalyticsEditorWindowViewModel>(
                new ParameterOverride("device", SelectedItem)
            );

            // Copies the trial-license state from the group before the dialog opens.
            editSettingsViewModel.IsUnActivatedTrialLicense = group.IsUnActivatedTrialLicense;

            if (_modalDialogService.ShowModalDialog<DNNAnalyticsEditorWindow>(editSettingsViewModel) == true)
            {
                ClearRootSettings();
                // Uncached refresh with spinner, no thumbnail.
                await Refresh(false, true, false);
            }
        }

        private bool CanExecuteEditThermalEtdCommand(ThermalEtdSettingGroupModel group)
        {
            // Requires exactly one selected item and an editable group.
            return SelectedItem != null && (group?.IsEditable ?? false);
        }

        private async Task ExecuteEditThermalEtdCommand(ThermalEtdSettingGroupModel group)
        {
            var editSettingsViewModel = _tabViewModelFactory.NewThermalEtdEditorWindowViewModel(group);
            if (_modalDialogService.ShowModalDialog<ThermalEtdEditorWindow>(editSettingsViewModel) == true)
            {
                ClearRootSettings();
                // Uncached refresh with spinner, no thumbnail.
                await Refresh(false, true, false);
            }
        }

        private bool CanExecuteButtonSettingModelCommand(ButtonSettingModel buttonSettingModel)
        {
            // Disabled while this button's own action runs.
            return !buttonSettingModel.IsExecuting;
        }

        private async Task ExecuteButtonSettingModelCommand(ButtonSettingModel buttonSettingModel)
        {
            // Checked again here because the command can be invoked without a prior CanExecute
            // check.
            if (buttonSettingModel.IsExecuting)
            {
                return;
            }

            buttonSettingModel.IsExecuting = true;
            try
            {
                var selectedDevice = SelectedItem;
                // Both cases force the license flow; other command types do nothing, and the
                // result is not used.
                switch (buttonSettingModel.CommandType)
                {
                    case ButtonSettingCommandType.DnnAnalyticsApplyLicense:
                        await ApplyFeatureLicenseIfNeeded(buttonSettingModel.Group as DNNAnalyticsSettingGroupModel, selectedDevice, DNNAnalyticsExtensions.ADVANCED_ANALYTICS_FEATURE_KEY, PhoenixStrings.ANLY_DRANETIA_DNN_LIC_Description, true);
                        break;
                    case ButtonSettingCommandType.DranetiaVideoAnalyticsApplyLicense:
                        await ApplyFeatureLicenseIfNeeded(buttonSettingModel.Group as DNNAnalyticsSettingGroupModel, selectedDevice, DNNAnalyticsExtensions.DRANETIA_VIDEO_ANALYTICS_FEATURE_KEY, PhoenixStrings.ANLY_DRANETIA_LEGACY_LIC_Description, true);
                        break;
                }
            }
            finally
            {
                // Always re-enables the button, even if licensing throws.
                buttonSettingModel.IsExecuting = false;
            }
        }
    }
}
