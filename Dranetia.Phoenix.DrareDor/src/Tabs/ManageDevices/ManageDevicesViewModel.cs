using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common.Collections;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Components;
using Dranetia.Phoenix.Common.Components.Buttons;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.NamedPipes;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Comparers;
using Dranetia.Phoenix.DrareDor.Components.Dialogs;
using Dranetia.Phoenix.DrareDor.Extensions;
using Dranetia.Phoenix.DrareDor.Messages;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Models.Interface;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Resources;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Capabilities;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Serenity.Exceptions;
using Dranetia.Serenity.Resources;
using Dranetia.Serenity.Utils;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices
{
    /// <summary>
    /// Implements IWantDiscoveryUpdates so the remote discovery service can push status into this
    /// view model. OnActivated subscribes and OnDeactivated and Cleanup unsubscribe, so updates
    /// only flow while the tab is active.
    /// </summary>
    public class ManageDevicesViewModel : TabViewModelBase, IWantDiscoveryUpdates
    {
        /// <summary>
        /// Bit masks of DeviceType flags, one per quick-select checkbox.
        /// ExecuteQuickSelectButtonCommand passes one of them to the filter, and
        /// DetermineTriStateValue ANDs each one with the filter's current DeviceType to decide the
        /// checkbox state.
        /// </summary>
        private const Common.Model.DeviceType SERVER_TYPES = (Common.Model.DeviceType)58916;
        private const Common.Model.DeviceType CAMERA_TYPES = (Common.Model.DeviceType)18;
        private const Common.Model.DeviceType RECORDER_TYPES = (Common.Model.DeviceType)128;
        private const Common.Model.DeviceType OTHER_TYPES = (Common.Model.DeviceType)6473;

        /// <summary>
        /// Device types that can own data sources; IsEnableDataSourcesMenuVisible only offers the
        /// enable-data-sources menu when a selected device has one of these types.
        /// </summary>
        public static readonly HashSet<DeviceType> DEVICE_TYPES_WITH_DATASOURCES = new HashSet<DeviceType>
        {
            DeviceType.IP,
            DeviceType.ANALOG,
            DeviceType.SPECIAL_IP
        };

        /// <summary>
        /// Compared with the CheckBox.Tag in ExecuteQuickSelectButtonCommand, so each value must
        /// equal the Tag set on the matching checkbox; a checkbox with any other tag maps to
        /// DeviceType.UNKNOWN.
        /// </summary>
        public const string CAMERAS_QUICK_SELECT_BUTTON_TAG = "CamerasQuickSelectButton";
        public const string SERVERS_QUICK_SELECT_BUTTON_TAG = "ServersQuickSelectButton";
        public const string RECORDERS_QUICK_SELECT_BUTTON_TAG = "RecordersQuickSelectButton";
        public const string OTHER_QUICK_SELECT_BUTTON_TAG = "OtherQuickSelectButton";
        /// <summary>
        /// Discovery mode parameters for ShowDiscoverDialogCommand. Only ADVANCED is tested, so
        /// QUICK, DEFAULT or any other value starts a non-advanced discovery.
        /// </summary>
        public const string DISCOVERY_ADVANCED_MODE_PARAM = "ADVANCED";
        public const string DISCOVERY_QUICK_MODE_PARAM = "QUICK";
        public const string DISCOVERY_DEFAULT_MODE_PARAM = "DEFAULT";

        /// <summary>
        /// Cancels the 60-second wait that hides the local discovery banner. It is cancelled and
        /// replaced each time a discovery starts, and it is also cancelled by
        /// CancelDiscoveryCommand.
        /// </summary>
        private CancellationTokenSource _deviceDiscoverySource = new CancellationTokenSource();
        /// <summary>
        /// Shared empty lists whose key selector maps every item to an empty string. They only back
        /// the empty collection views that are shown while a site's devices are loading.
        /// </summary>
        private static readonly KeyedList<string, DrareDorDeviceModel> EmptyDeviceList = new ObservableKeyedList<string, DrareDorDeviceModel>(device => string.Empty);
        private static readonly KeyedList<string, DrareDorDataSourceModel> EmptyDataSourceList = new ObservableKeyedList<string, DrareDorDataSourceModel>(device => string.Empty);
        private static readonly KeyedList<string, ISourceTag> EmptyDeviceIOsList = new ObservableKeyedList<string, ISourceTag>(device => string.Empty);
        private static readonly KeyedList<string, DrareDorAccessPointModel> EmptyAccessPointsList = new ObservableKeyedList<string, DrareDorAccessPointModel>(device => string.Empty);
        private readonly IClientService _clientService;
        private readonly IGlobalWindowManager _windowMgr;
        private readonly IDriverListManager _driverListManager;
        private readonly IRemoteDiscoveryService _remoteDiscoveryService;
        private readonly ISiteListManager _siteManager;
        /// <summary>
        /// True when the number of selected items equals the number of rows in the current view, as
        /// computed in HandleDeviceSelectionChange.
        /// </summary>
        private bool _isSelectionChanged;
        private readonly IDeviceListManager _deviceListManager;
        private readonly FilterDeviceViewModel _filterDevicesViewModel;
        /// <summary>
        /// Selections for the four display types. The setters ignore null, so once a list is
        /// assigned a field never goes back to null. RefreshSelection edits these lists in place.
        /// </summary>
        private IList _selectedDevices;
        private IList _selectedDataSources;
        private IList _selectedDeviceIOs;
        private IList _selectedAccessPoints;
        private readonly IOCCManager _occManager;
        private readonly ITabOwnerViewModel _tabOwnerViewModel;
        private readonly PropertyObserver<FilterDeviceModel> _filterDevicePropertyObserver;
        private readonly IAppEnvironment _appEnvironment;
        private PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;
        private readonly PropertyObserver<IDeviceListManager> _deviceManagerPropertyObserver;
        private readonly PropertyObserver<DrareDorWindowViewModel> _tabPropertyObserver;
        private PropertyObserver<DeviceDiscoveryRequest> _discoveryPropertyObserver;
        private readonly ISchedulerFactory _schedulerFactory;
        /// <summary>
        /// The views that are currently bound. They point either at the master views or at the
        /// empty views, swapped by SwitchToMasterList and SwitchToEmptyLists.
        /// </summary>
        private ListCollectionView _devicesView, _dataSourcesView, _deviceIOsView, _accessPointsCollectionView;
        /// <summary>
        /// Tri-state load flag. It is null until a load starts or the manager reports IsRefreshing.
        /// While it is null ProcessCollectionChanged does nothing, and while it is true
        /// RefreshCollectionViews and HandleRefreshCollectionViews return early.
        /// </summary>
        private bool? _isLoading;
        /// <summary>
        /// Debounce delayers created in the constructor: 333 ms for the short refresh, 5000 ms for
        /// the long refresh, 333 ms for view collection changes and 300 ms for site changes.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewShortDelayer;
        private readonly IActionDelayer _refreshCollectionViewLongDelayer;
        private readonly IActionDelayer _collectionChangedDelayer;
        private readonly IActionDelayer _deviceLoadingDelayer;
        private string _selectionStatusText;
        private DeviceDiscoveryRequest _deviceDiscoveryRequest;
        /// <summary>
        /// Tag filter state shared by every DeviceFilter overload; HandleRefreshCollectionViews
        /// refreshes it from the selected tags before the views are re-filtered.
        /// </summary>
        private readonly TagFilterHelper _tagFilterHelper;
        private bool _isVxSystemSelected;
        private bool _loaded;
        private bool _canCommission;
        private bool _canDecommission;
        private bool _canRemoveFromVx;
        private bool _canShowCollapseMenu;
        /// <summary>
        /// Both flags mirror the remote discovery state. IsDiscoveringDevices also follows the
        /// local request when no system is selected, and it disables the delete, commission,
        /// replace and discover commands.
        /// </summary>
        private bool _isInitializingDevices;
        private bool _isDiscoveringDevices;
        private DeviceSettingsViewModel _deviceSettingsViewModel;
        private Window _window;
        private bool _isLoadingInProgress;
        private int _devicesFoundCount;
        private int _devicesInitializedCount;
        private int _devicesWithErrorsCount;
        /// <summary>
        /// Local-time start of the current discovery, taken from DiscoverModel.Initiated;
        /// FilterDevicesByDiscoveryStatus keeps only devices added at or after it.
        /// </summary>
        private DateTime? _deviceDiscoverStartTime;
        private PropertyObserver<DeviceSettingsViewModel> _deviceSettingsPropertyObserver;
        private PropertyObserver<DeviceSettingsViewModel> _deviceSelectionOptionForVxSystemPropertyObserver;
        /// <summary>
        /// One-shot flag set by UpdateDeviceSelection. The next SelectedDevices change clears it
        /// and refreshes the views instead of pushing the selection to the settings panel.
        /// </summary>
        private bool _isRefreshOnSelectedDevicesChanged;
        private bool _isFilterPanelExpanded;
        /// <summary>
        /// The TypeToDisplay that was shown before the latest change; TypeToDisplayChanged maps the
        /// selection of that view onto the new one.
        /// </summary>
        private DeviceTabDisplayType _lastTypeSelected;
        private bool _isAddEnabled = true;
        private ListCollectionView _masterDeviceListCollectionView, _masterDataSourceListCollectionView, _masterDeviceIOsListCollectionView, _masterAccessPointsListCollectionView;
        /// <summary>
        /// Allows at most one automatic first-row selection per refresh.
        /// HandleRefreshCollectionViews sets it from its allowUpdatingSelection argument, and
        /// SelectFirstItemIfSelectionEmpty clears it after selecting a row.
        /// </summary>
        private bool _selectFirstItem = true;
        /// <summary>
        /// Tracks which saved selections RestoreState has already applied, so restoring happens
        /// once per kind rather than after every collection change.
        /// </summary>
        private readonly StatesRestoredModel _statesRestored = new StatesRestoredModel();
        /// <summary>
        /// Tri-state quick-select checkbox states: true means all of the mask's types are in the
        /// filter, false means none, and null means some. They start checked.
        /// </summary>
        private bool? _quickSelectCamerasButtonState = true;
        private bool? _quickSelectServersButtonState = true;
        private bool? _quickSelectRecordersButtonState = true;
        private bool? _quickSelectOtherButtonState = true;
        /// <summary>
        /// Views over the static empty lists. They have no filter and no CollectionChanged handler.
        /// </summary>
        private readonly ListCollectionView _emptyMasterListCollectionView = new ListCollectionView(EmptyDeviceList);
        private readonly ListCollectionView _emptyDataSourceListCollectionView = new ListCollectionView(EmptyDataSourceList);
        private readonly ListCollectionView _emptyDeviceIOsListCollectionView = new ListCollectionView(EmptyDeviceIOsList);
        private readonly ListCollectionView _emptyAccessPointsListCollectionView = new ListCollectionView(EmptyAccessPointsList);
        /// <summary>
        /// Source of the load in progress. A new LoadAvailableDevices cancels the previous one and
        /// stores its own source, and the finally block clears the field only if it still holds
        /// that same source.
        /// </summary>
        private CancellationTokenSource _loadDevicesCancellationToken;
        private bool _allowScrollIntoView = true;
        private bool _isLocalDiscoveryBannerVisible;
        private bool _isDiscoveryDeviceFoundFilterChecked;
        private bool _isDiscoveryDeviceInitializedFilterChecked;
        private bool _isDiscoveryDeviceWithErrorsFilterChecked;
        /// <summary>
        /// Background signal-driven worker that fetches the discovery status. It is started in the
        /// constructor, signalled on each activation and disposed in Cleanup.
        /// </summary>
        private readonly SignalThread _discoveryUpdator;
        private bool _isDiscoverySupported;
        private readonly DranetiaDateTimeHelper _dateTimeHelper = new DranetiaDateTimeHelper();
        private readonly IDisposable _eventSubscription = Disposable.Empty;

        /// <summary>
        /// Wires services, commands, collection views and property observers, then starts the
        /// discovery status worker. SetupCollectionViews runs before any observer is registered, so
        /// the views and their filters exist before a filter or site change can ask for a refresh.
        /// </summary>
        public ManageDevicesViewModel(IGlobalWindowManager windowMgr,
            IClientService clientService,
            IDeviceListManager deviceListManager,
            ISiteListManager siteManager,
            IOCCManager occManager,
            ITabOwnerViewModel tabOwnerViewModel,
            ISchedulerFactory schedulerFactory,
            ITabViewModelFactory tabViewModelFactory,
            IAppEnvironment appEnvironment,
            IDriverListManager driverListManager,
            ManageDevicesLicenseCapability licenseCapability,
            IMessenger messenger,
            IRemoteDiscoveryService remoteDiscoveryService) : base(siteManager)
        {
            _windowMgr = windowMgr;
            _deviceListManager = deviceListManager;
            _siteManager = siteManager;
            _occManager = occManager;
            _tabOwnerViewModel = tabOwnerViewModel;
            _clientService = clientService;
            _driverListManager = driverListManager;
            _schedulerFactory = schedulerFactory;
            _appEnvironment = appEnvironment;
            TabViewModelFactory = tabViewModelFactory;
            LicenseCapability = licenseCapability;
            _remoteDiscoveryService = remoteDiscoveryService;

            // The filter panel view model owns the FilterDeviceModel that FilterDevicesInfo
            // exposes, so it has to exist before the filter observer below is created.
            _filterDevicesViewModel = new FilterDeviceViewModel(_windowMgr, _siteManager, _clientService, _appEnvironment, true);

            _refreshCollectionViewShortDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), false);
            _refreshCollectionViewLongDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(5000), false);
            _collectionChangedDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), true);
            _deviceLoadingDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(300), true);
            _tagFilterHelper = new TagFilterHelper(clientService);

            LicenseSummary = new LicenseSummaryModel();

            // Every command is created here. The Can-execute delegates read the selection,
            // IsDiscoveringDevices and the site state each time they are queried.
            LoadCommand = new RelayCommand<RoutedEventArgs>(ExecuteLoadDevicesCommand);
            DeleteCommand = new AsyncDelegateCommand<IList>(ExecuteDeleteDeviceCommand, CanExecuteDeleteDeviceCommand);
            CommissionCommand = new RelayCommand(ExecuteCommissionDeviceCommand, CanExecuteCommissionDeviceCommand);
            DecommissionCommand = new RelayCommand(ExecuteDecommissionDeviceCommand, CanExecuteDecommissionDeviceCommand);
            RemoveFromVxCommand = new RelayCommand(ExecuteRemoveFromVxCommandCommand, CanExecuteRemoveFromVxCommand);
            ReplaceDeviceCommand = new RelayCommand<DrareDorDeviceModel>(ExecuteReplaceDeviceCommand, CanExecuteReplaceDeviceCommand);
            AddVideoAssociationsCommand = new RelayCommand<object>(ExecuteAddVideoAssociationsCommand);
            ShowDiscoverDialogCommand = new AsyncDelegateCommand<string>(ExecuteShowDiscoverDialogCommand, CanExecuteShowDiscoverDialogCommand);
            ShowCreateGenericDeviceDialogCommand = new AsyncDelegateCommand(ExecuteShowAddGenericDeviceDialogCommand);
            DevicesGridPreviewKeyDownCommand = new RelayCommand<KeyEventArgs>(ExecuteDevicesGridPreviewKeyDownCommand);
            AssignToRecorderCommand = new RelayCommand(ExecuteAssignToRecorderCommand, CanExecuteAssignToRecorderCommand);
            CancelDiscoveryCommand = new RelayCommand(ExecuteCancelDiscoveryCommand, CanExecuteCancelDiscoveryCommand);
            ToggleDiscoveryBannerCommand = new RelayCommand<bool>(ExecuteToggleDiscoveryBannerCommand);
            UpdateCommissionOptionsCommand = new RelayCommand<EventArgs>(ExecuteUpdateCommissionOptionsCommand);
            CollapseOrExpandAllDevicesCommand = new RelayCommand<object>(ExecuteCollapseOrExpandAllDevicesCommand);
            EnableDataSourcesCommand = new AsyncDelegateCommand(ExecuteEnableDataSourcesCommand);
            QuickSelectButtonCommand = new RelayCommand<CheckBox>(ExecuteQuickSelectButtonCommand);
            FilterDiscoverStatusCommand = new RelayCommand<HoverImageToggleButton>(ExecuteFilterDiscoverStatusCommand);
            // The selected devices are added to the selected VX site (and assigned to a recorder) by an AddDevicesRequest.
            AddToVxSystemCommand = new AsyncDelegateCommand(() => new AddDevicesRequest(_windowMgr, _siteManager, _deviceListManager, _clientService,
                SelectedDevices.OfType<DrareDorDeviceModel>().ToList(), new CancellationTokenSource()).Execute());

            // Creates the master views, attaches the filters and hooks the CollectionChanged
            // handlers that drive ProcessCollectionChanged.
            SetupCollectionViews();

            if (_siteManager != null)
            {
                // A site change clears the tag filter and schedules the delayed reload. The
                // system-selected flag is copied so that commission options and tooltips follow
                // it.
                _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
                    .RegisterHandler(x => x.SelectedSite, x =>
                    {
                        VxSystemChanged();
                    })
                    .RegisterHandler(x => x.IsVxSystemSelected, x =>
                    {
                        IsVxSystemSelected = x.IsVxSystemSelected;
                    });

                // Seeds the flag from the current value; the handler above covers later changes.
                IsVxSystemSelected = _siteManager.IsVxSystemSelected;
            }

            if (_deviceListManager != null)
            {
                // Keeps _isLoading equal to the manager's IsRefreshing, which is how _isLoading
                // becomes false again after a load.
                _deviceManagerPropertyObserver = new PropertyObserver<IDeviceListManager>(_deviceListManager)
                    .RegisterHandler(x => x.IsRefreshing, x =>
                    {
                        HandleRefreshStatusChanged();
                    });
            }

            if (_tabOwnerViewModel != null)
            {
                if (_tabPropertyObserver != null)
                {
                    _tabPropertyObserver.UnregisterHandler(x => x.SelectedTab);
                }

                // The tab switch handler is only attached when the owner is a
                // DrareDorWindowViewModel; with any other owner, tab changes are not observed.
                if (_tabOwnerViewModel is DrareDorWindowViewModel)
                {
                    _tabPropertyObserver = new PropertyObserver<DrareDorWindowViewModel>((DrareDorWindowViewModel)_tabOwnerViewModel)
                        .RegisterHandler(x => x.SelectedTab, async x =>
                        {
                            await HandleSelectedTabChanged();
                        });
                }
            }

            // Each filter property change re-filters the current view. SelectedTags also rebuilds
            // the tag list, FilterText also updates the clear button, and TypeToDisplay goes to
            // TypeToDisplayChanged, which carries the selection across views.
            _filterDevicePropertyObserver = new PropertyObserver<FilterDeviceModel>(FilterDevicesInfo)
                .RegisterHandler(x => x.DeviceState, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.DeviceType, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.FilterText, x =>
                {
                    NotifyPropertyChanged("ShowClearFilterButton");
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.TypeToDisplay, x => TypeToDisplayChanged())
                .RegisterHandler(x => x.CommissionStatus, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.AuthenticationStatus, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.DiscoveryStatus, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.SelectedTags, x =>
                {
                    RefreshCollectionViews(true);
                });

            // Adding or removing tags in place does not replace the SelectedTags property itself,
            // so those changes are caught through CollectionChanged and also trigger a refresh
            // with a tag list update.
            FilterDevicesInfo.SelectedTags.CollectionChanged += HandleSelectedTagsCollectionChanged;

            // Another part of the application can ask for a device to be shown; the handler reads
            // the pending request from the manager.
            _occManager.RegisterForMessages<SelectDeviceMessage>(
                this,
                OnSelectDeviceMessageReceived);

            // Device list change notifications lead to a slow, non-selecting refresh through the
            // long delayer; see DeviceListMessageReceived.
            messenger.Register<DeviceListMessage>(this, DeviceListMessageReceived);

            // Picks up a discovery request the manager may already hold; the setter attaches the
            // monitor to it.
            DeviceDiscoveryRequest = _deviceListManager.DeviceDiscoveryRequest;

            // If a valid open-device request is pending before this tab exists, the saved tab name
            // is preset so the devices tab is chosen.
            HandleTabSelectionBasedOnDeviceSelectionRequest();

            // Each signal waits for the remote discovery connection, fetches the current status
            // without a notification, copies the counts and flags, and shows the discovery banner
            // while initialization or discovery is running.
            _discoveryUpdator = new SignalThread(async () =>
            {
                await _remoteDiscoveryService.ConnectingTask;

                // Get latest information and we can send silent notification.
                DiscoverModel rsp = await _remoteDiscoveryService.GetDiscoverModel(false);
                UpdateDiscoverModelProperties(rsp);
                FilterDevicesVM.IsDiscoveryBannerVisible = rsp.IsInitializing || rsp.IsDiscovering;
            });
            _discoveryUpdator.Start();
        }

        /// <summary>
        /// Matches a device against the type filter. ALL_DEVICE_TYPES passes every device;
        /// otherwise the device passes when its type shares at least one flag bit with the filter
        /// mask, so a device whose type bit is set in the mask gives a nonzero AND and is kept.
        /// </summary>
        private bool FilterByDeviceType(DrareDorDeviceModel device)
        {
            if (device == null)
            {
                return false;
            }

            return (FilterDevicesInfo.DeviceType == DeviceType.ALL_DEVICE_TYPES ||
                    (device.DeviceType & FilterDevicesInfo.DeviceType) > 0);
        }

        /// <summary>
        /// Re-reads the manager's discovery request, since a discovery may have been started while
        /// the tab was inactive. It then forwards activation to the settings panel, subscribes for
        /// discovery pushes and signals the worker to fetch the current status.
        /// </summary>
        internal override void OnActivated()
        {
            base.OnActivated();
            DeviceDiscoveryRequest = _deviceListManager.DeviceDiscoveryRequest;
            DeviceSettingsViewModel?.OnActivated();
            _remoteDiscoveryService.SubscribeToDiscoverChanges(this);

            // Update discovery status on activated.
            _discoveryUpdator.Signal();
        }

        /// <summary>
        /// Unsubscribes before hiding the banner, so a push that arrives late cannot turn the
        /// banner back on for an inactive tab.
        /// </summary>
        internal override void OnDeactivated()
        {
            _remoteDiscoveryService.UnsubscribeToDiscoverChanges(this);
            FilterDevicesVM.IsDiscoveryBannerVisible = false;
            DeviceSettingsViewModel?.OnDeactivated();
            base.OnDeactivated();
        }

        #region Binding Properties

        public RelayCommand CommissionCommand { get; private set; }

        public RelayCommand DecommissionCommand { get; private set; }

        public RelayCommand<EventArgs> UpdateCommissionOptionsCommand { get; private set; }

        public RelayCommand<RoutedEventArgs> LoadCommand { get; private set; }

        public IAsyncCommand DeleteCommand { get; private set; }

        public System.Windows.Input.ICommand RemoveFromVxCommand { get; private set; }

        public System.Windows.Input.ICommand AddVideoAssociationsCommand { get; private set; }

        public IAsyncCommand EnableDataSourcesCommand { get; private set; }

        public IAsyncCommand<string> ShowDiscoverDialogCommand { get; private set; }

        public IAsyncCommand ShowCreateGenericDeviceDialogCommand { get; private set; }

        public ICommand DeviceSummaryDialogCloseCommand { get; private set; }

        public ICommand UnselectedDeviceCommand { get; private set; }

        public RelayCommand ClearAllFilterCommand { get; private set; }

        public RelayCommand<KeyEventArgs> DevicesGridPreviewKeyDownCommand { get; private set; }

        public RelayCommand<DataGridSortingEventArgs> DevicesGridSortingCommand { get; private set; }

        public RelayCommand<object> CollapseOrExpandAllDevicesCommand { get; }

        public RelayCommand<CheckBox> QuickSelectButtonCommand { get; private set; }

        public RelayCommand<DrareDorDeviceModel> ReplaceDeviceCommand { get; }

        public RelayCommand<HoverImageToggleButton> FilterDiscoverStatusCommand { get; }

        public IAsyncCommand AddToVxSystemCommand { get; }

        /// <summary>
        /// Replacing the settings view model removes the handlers from the old instance and cleans
        /// it up. It then observes the new instance's two selection options and copies the current
        /// selection into it.
        /// </summary>
        public DeviceSettingsViewModel DeviceSettingsViewModel
        {
            get { return _deviceSettingsViewModel; }

            set
            {
                // The old value is captured before Set overwrites the field, because the clean-up
                // below needs it.
                DeviceSettingsViewModel currentValue = _deviceSettingsViewModel;

                if (Set(ref _deviceSettingsViewModel, value))
                {
                    if (currentValue != null && currentValue != DeviceSettingsViewModel)
                    {
                        if (_deviceSettingsPropertyObserver != null)
                        {
                            _deviceSettingsPropertyObserver.UnregisterHandler(x => x.DeviceSelectionOption);
                        }

                        if (_deviceSelectionOptionForVxSystemPropertyObserver != null)
                        {
                            _deviceSelectionOptionForVxSystemPropertyObserver.UnregisterHandler(x => x.DeviceSelectionOptionForVxSystem);
                        }

                        currentValue.Cleanup();
                    }

                    if (_deviceSettingsViewModel != null)
                    {
                        // Each of the settings panel's selection options narrows the selected
                        // devices; the VX-system option filters by site authorization instead of
                        // device authorization.
                        _deviceSettingsPropertyObserver = new PropertyObserver<DeviceSettingsViewModel>(_deviceSettingsViewModel)
                            .RegisterHandler(x => x.DeviceSelectionOption, x => HandleDeviceSelectionUpdate());

                        _deviceSelectionOptionForVxSystemPropertyObserver = new PropertyObserver<DeviceSettingsViewModel>(_deviceSettingsViewModel)
                            .RegisterHandler(x => x.DeviceSelectionOptionForVxSystem, x => HandleDeviceSelectionUpdate(true));
                    }

                    UpdateDeviceSettingsSelectedItems();
                }
            }
        }

        /// <summary>
        /// Builds the list of devices to treat as unauthenticated, then applies the chosen
        /// selection option. In site mode these are devices authorized on the device but not on the
        /// site, where a null SiteAuthorized counts as authorized. Otherwise they are devices whose
        /// Authorized is false or null.
        /// </summary>
        private void HandleDeviceSelectionUpdate(bool isServerAuthentication = false)
        {
            List<DrareDorDeviceModel> unAuthenticatedDevices = new List<DrareDorDeviceModel>();
            DeviceSelection selectedOption;

            if (isServerAuthentication)
            {
                unAuthenticatedDevices = SelectedItems.OfType<DrareDorDeviceModel>()
                .Where(device => device.Authorized.GetValueOrDefault(false) &&
                                !device.SiteAuthorized.GetValueOrDefault(true))
            .ToList();

                selectedOption = _deviceSettingsViewModel.DeviceSelectionOptionForVxSystem;
            }
            else
            {
                unAuthenticatedDevices = SelectedItems.OfType<DrareDorDeviceModel>()
                .Where(device => !device.Authorized.GetValueOrDefault(false))
                .ToList();

                selectedOption = _deviceSettingsViewModel.DeviceSelectionOption;

            }

            UpdateDeviceSelection(selectedOption, unAuthenticatedDevices);

        }

        /// <summary>
        /// Sets the one-shot refresh flag, then narrows SelectedDevices. For example, with A, B and
        /// C selected and B unauthenticated, keeping authenticated devices gives A and C, while
        /// keeping unauthenticated devices gives only B.
        /// </summary>
        private void UpdateDeviceSelection(DeviceSelection selectedOption, List<DrareDorDeviceModel> unAuthenticatedDevices)
        {
            // Set first so that the SelectedDevices assignment below refreshes the views through
            // HandleSelectedDevicesChange instead of echoing the selection back to the panel that
            // caused it.
            _isRefreshOnSelectedDevicesChanged = true;

            switch (selectedOption)
            {
                case DeviceSelection.KEEP_AUTHENTICATED_CAMERAS_SELECTED:
                    {
                        List<DrareDorDeviceModel> currentSelectedDevices = SelectedDevices.OfType<DrareDorDeviceModel>().ToList();
                        SelectedDevices = currentSelectedDevices.Except(unAuthenticatedDevices).ToList();
                        break;
                    }

                case DeviceSelection.KEEP_UNAUTHENTICATED_CAMERAS_SELECTED:
                    SelectedDevices = unAuthenticatedDevices.OfType<DrareDorDeviceModel>().ToList();
                    break;

                case DeviceSelection.KEEP_CURRENT_SELECTION:
                    break;
            }
        }

        public RelayCommand AssignToRecorderCommand { get; private set; }

        public RelayCommand CancelDiscoveryCommand { get; private set; }

        public RelayCommand<bool> ToggleDiscoveryBannerCommand { get; private set; }

        public bool IsDiscoverySupported
        {
            get => _isDiscoverySupported;
            set => Set(ref _isDiscoverySupported, value);
        }

        /// <summary>
        /// True only when a system is selected and some device behind the current selection (mapped
        /// to devices for the other views) can own data sources, is added, belongs to the selected
        /// site, and is neither initializing nor failed to initialize.
        /// </summary>
        public bool IsEnableDataSourcesMenuVisible
        {
            get
            {
                return IsVxSystemSelected && SelectedDevicesFromView.Any(device => DEVICE_TYPES_WITH_DATASOURCES.Contains(device.DeviceType) && device.IsAdded &&
                                                                                    string.Equals(SiteId, device.SiteId) &&
                                                                                    !device.IsInitializing &&
                                                                                    !device.IsFailedToInitialize);
            }
        }

        /// <summary>
        /// Video associations need exactly one selected item on a selected system. A device
        /// qualifies when it is commissioned and has at least one video data source. A data source
        /// qualifies when it is a video source whose device is commissioned, and a missing device
        /// counts as not commissioned.
        /// </summary>
        public bool CanHaveVideoAssociated
        {
            get
            {
                object selectedItemForCommand = SelectedItem;
                if (!IsVxSystemSelected || selectedItemForCommand == null)
                {
                    return false;
                }

                bool isVideo = false;
                bool isCommissioned = false;
                if (selectedItemForCommand is DrareDorDeviceModel)
                {
                    DrareDorDeviceModel device = selectedItemForCommand as DrareDorDeviceModel;
                    isCommissioned = device.Commissioned;

                    foreach (DrareDorDataSourceModel item in device.DataSources)
                    {
                        if (item.Type == DataSourceType.VIDEO)
                        {
                            isVideo = true;
                        }
                    }
                }
                else if (selectedItemForCommand is DrareDorDataSourceModel)
                {
                    DrareDorDataSourceModel dataSource = selectedItemForCommand as DrareDorDataSourceModel;
                    isVideo = dataSource.Type == DataSourceType.VIDEO;
                    isCommissioned = dataSource.Device?.Commissioned ?? false;
                }

                return isVideo && isCommissioned;
            }
        }

        public bool IsLocalDiscoveryBannerVisible
        {
            get => _isLocalDiscoveryBannerVisible;
            set => Set(ref _isLocalDiscoveryBannerVisible, value);
        }

        /// <summary>
        /// Counts shown on the discovery banner. They are set from DiscoverModel pushes and, for
        /// the found count, also from the current discovery request's observer.
        /// </summary>
        public int DevicesFoundCount
        {
            get => _devicesFoundCount;
            set => Set(ref _devicesFoundCount, value);
        }

        public int DevicesInitializedCount
        {
            get => _devicesInitializedCount;
            set => Set(ref _devicesInitializedCount, value);
        }

        public int DevicesWithErrorsCount
        {
            get => _devicesWithErrorsCount;
            set => Set(ref _devicesWithErrorsCount, value);
        }

        public DateTime? DeviceDiscoverStartTime
        {
            get => _deviceDiscoverStartTime;
            set => Set(ref _deviceDiscoverStartTime, value);
        }

        /// <summary>
        /// Pressed states of the three discovery banner filter toggles.
        /// ExecuteFilterDiscoverStatusCommand and UpdateDiscoveryBannerFilterButtons keep at most
        /// one of them true.
        /// </summary>
        public bool IsDiscoveryDeviceFoundFilterChecked
        {
            get => _isDiscoveryDeviceFoundFilterChecked;
            set => Set(ref _isDiscoveryDeviceFoundFilterChecked, value);
        }
        public bool IsDiscoveryDeviceInitializedFilterChecked
        {
            get => _isDiscoveryDeviceInitializedFilterChecked;
            set => Set(ref _isDiscoveryDeviceInitializedFilterChecked, value);
        }
        public bool IsDiscoveryDeviceWithErrorsFilterChecked
        {
            get => _isDiscoveryDeviceWithErrorsFilterChecked;
            set => Set(ref _isDiscoveryDeviceWithErrorsFilterChecked, value);
        }

        public ITabViewModelFactory TabViewModelFactory { get; private set; }
        public ManageDevicesLicenseCapability LicenseCapability { get; }

        public bool IsAddEnabled
        {
            get { return _isAddEnabled; }
            set { Set(ref _isAddEnabled, value); }
        }

        /// <summary>
        /// Becomes true when LoadDevices finishes, even if the load failed, and is reset by
        /// SelectedSiteChanged. SaveState does nothing until it is true, and tab selection only
        /// loads while it is false.
        /// </summary>
        public bool Loaded => _loaded;

        // This is a View Collection for Device Details
        public ICollectionView DevicesDetailsCollectionView
        {
            get => _devicesView;
            private set
            {
                if (value != null && value is ListCollectionView)
                {
                    Set(ref _devicesView, value as ListCollectionView);
                }
            }
        }

        /// <summary>
        /// The filter text can equal the hint string shown in the empty box; that text does not
        /// count as a filter, so the clear button stays hidden for it.
        /// </summary>
        public bool ShowClearFilterButton
        {
            get { return !string.IsNullOrEmpty(FilterDevicesInfo.FilterText) && !string.Equals(FilterDevicesInfo.FilterText, PhoenixStrings.DeviceFilterHint); }
        }

        /// <summary>
        /// Attaches an observer to the current discovery request: one handler copies the found
        /// count and another reacts to the request starting or stopping. It returns without doing
        /// anything when the request is null, which happens when SelectedSiteChanged clears it.
        /// </summary>
        private void MonitorDiscoveringDevices()
        {
            if (DeviceDiscoveryRequest == null)
            {
                return;
            }

            _discoveryPropertyObserver = new PropertyObserver<DeviceDiscoveryRequest>(DeviceDiscoveryRequest);
            // The request's count (local progress, or a system's discovery updates) reaches the banner.
            _discoveryPropertyObserver.RegisterHandler(ddr => ddr.DevicesFoundCount, ddr => DevicesFoundCount = ddr.DevicesFoundCount);
            // When a discovery starts, a selected system gets the shared banner with all counters
            // reset, and the local network gets the local banner. When a discovery stops, the
            // local banner stays visible for 60 seconds unless the request was cancelled, and is
            // then hidden.
            _discoveryPropertyObserver.RegisterHandler(ddr => ddr.IsDiscoveringDevices, async ddr =>
            {
                if (ddr.IsDiscoveringDevices)
                {
                    if (IsVxSystemSelected)
                    {
                        FilterDevicesVM.IsDiscoveryBannerVisible = true;
                        DevicesFoundCount = 0;
                        DevicesInitializedCount = 0;
                        DevicesWithErrorsCount = 0;
                        DeviceDiscoverStartTime = null;
                    }
                    else
                    {
                        IsLocalDiscoveryBannerVisible = true;
                    }

                    // Cancel the previous device discovery if we started a new discovery
                    _deviceDiscoverySource.Cancel();
                    // The previous source is disposed and replaced so that the next stop handler
                    // waits on a fresh, uncancelled token.
                    _deviceDiscoverySource.Dispose();
                    _deviceDiscoverySource = new CancellationTokenSource();
                }
                else
                {
                    if (IsLocalDiscoveryBannerVisible)
                    {
                        try
                        {
                            if (ddr.DiscoverDevicesCancellationTokenSource?.IsCancellationRequested != true)
                            {
                                // Cancelling this token, through a new discovery or
                                // CancelDiscoveryCommand, makes the delay throw, so control goes
                                // to the catch block below.
                                await Task.Delay(TimeSpan.FromSeconds(60), _deviceDiscoverySource.Token);
                            }

                            IsLocalDiscoveryBannerVisible = false;
                        }
                        catch
                        {
                            // After a cancelled wait the banner is hidden only if no discovery is
                            // running; if the cancellation came from a new discovery starting, the
                            // banner stays visible.
                            if (!IsDiscoveringDevices)
                            {
                                IsLocalDiscoveryBannerVisible = false;
                            }
                        }
                    }
                }

                // For a selected system, IsDiscoveringDevices comes from the remote service
                // callbacks; only local network discovery mirrors the request's flag.
                if (!IsVxSystemSelected)
                {
                    IsDiscoveringDevices = ddr.IsDiscoveringDevices;
                }
            });
        }



        /// <summary>
        /// Bursts of view changes, such as a page of devices arriving, are collapsed by the 333 ms
        /// delayer into one ProcessCollectionChanged call.
        /// </summary>
        private void View_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => _collectionChangedDelayer.Execute(() => ProcessCollectionChanged());

        /// <summary>
        /// Does nothing before any load has set _isLoading. While a load runs it only updates the
        /// row and selection counts; after a load it also picks a first row, restores saved
        /// selection and recomputes the selection state.
        /// </summary>
        private void ProcessCollectionChanged()
        {
            if (_isLoading == null)
            {
                return;
            }

            if (_isLoading.Value)
            {
                UpdateStatusText();
            }
            else
            {
                if (_selectFirstItem)
                {
                    SelectFirstItemIfSelectionEmpty();
                }

                RestoreState();
                UpdateStatusText();
                HandleDeviceSelectionChange();
            }
        }

        /// <summary>
        /// Works only on the view for the current TypeToDisplay. When that view's selection is
        /// empty and the view has rows, it selects row 0, clears _selectFirstItem and returns true.
        /// In every other case it returns false, and callers then sync the settings panel
        /// themselves.
        /// </summary>
        private bool SelectFirstItemIfSelectionEmpty()
        {
            switch (FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DEVICES:
                    if ((SelectedDevices?.Count ?? 0) == 0)
                    {
                        if ((DevicesDetailsCollectionView as ListCollectionView)?.Count > 0)
                        {
                            SelectedDevices = new List<DrareDorDeviceModel> { (DevicesDetailsCollectionView as ListCollectionView).GetItemAt(0) as DrareDorDeviceModel };
                            _selectFirstItem = false;
                            return true;
                        }
                    }

                    break;
                case DeviceTabDisplayType.DATASOURCES:
                    if ((SelectedDataSources?.Count ?? 0) == 0)
                    {
                        if ((DataSourcesCollectionView as ListCollectionView)?.Count > 0)
                        {
                            SelectedDataSources = new List<DrareDorDataSourceModel> { (DataSourcesCollectionView as ListCollectionView).GetItemAt(0) as DrareDorDataSourceModel };
                            _selectFirstItem = false;
                            return true;
                        }
                    }

                    break;
                case DeviceTabDisplayType.DEVICE_IO:
                    if ((SelectedDeviceIOs?.Count ?? 0) == 0)
                    {
                        if ((DeviceIOsCollectionView as ListCollectionView)?.Count > 0)
                        {
                            SelectedDeviceIOs = new List<ISourceTag> { (DeviceIOsCollectionView as ListCollectionView).GetItemAt(0) as ISourceTag };
                            _selectFirstItem = false;
                            return true;
                        }
                    }
                    break;
                case DeviceTabDisplayType.ACCESS_POINTS:
                    if ((SelectedAccessPoints?.Count ?? 0) == 0)
                    {
                        if ((AccessPointsCollectionView as ListCollectionView)?.Count > 0)
                        {
                            SelectedAccessPoints = new List<DrareDorAccessPointModel> { (AccessPointsCollectionView as ListCollectionView).GetItemAt(0) as DrareDorAccessPointModel };
                            _selectFirstItem = false;
                            return true;
                        }
                    }
                    break;
            }

            return false;
        }

        public ICollectionView DataSourcesCollectionView
        {
            get => _dataSourcesView;
            private set
            {
                if (value != null && value is ListCollectionView)
                {
                    Set(ref _dataSourcesView, value as ListCollectionView);
                }
            }
        }

        public ICollectionView DeviceIOsCollectionView
        {
            get => _deviceIOsView;
            set
            {
                if (value != null && value is ListCollectionView)
                {
                    Set(ref _deviceIOsView, value as ListCollectionView);
                }
            }
        }

        public ICollectionView AccessPointsCollectionView
        {
            get => _accessPointsCollectionView;
            set
            {
                if (value != null && value is ListCollectionView)
                {
                    Set(ref _accessPointsCollectionView, value as ListCollectionView);
                }
            }
        }

        /// <summary>
        /// Null is ignored. Set compares references, so assigning a new list runs
        /// HandleSelectedDevicesChange, while items removed in place by RefreshSelection do not.
        /// </summary>
        public IList SelectedDevices
        {
            get => _selectedDevices;
            set
            {
                if (value == null)
                {
                    return;
                }

                if (Set(ref _selectedDevices, value))
                {
                    HandleSelectedDevicesChange();
                }
            }
        }

        /// <summary>
        /// After UpdateDeviceSelection the change refreshes the views at once and skips the
        /// settings sync. Otherwise the new selection goes to the settings panel and the selection
        /// flags. The license capability always receives the new selection.
        /// </summary>
        private void HandleSelectedDevicesChange()
        {
            if (_isRefreshOnSelectedDevicesChanged)
            {
                _isRefreshOnSelectedDevicesChanged = false;
                // Arguments: no tag refresh, refresh the selection, use the short path, and run at
                // once through RunAsync rather than through a delayer.
                RefreshCollectionViews(false, true, true, false);
            }
            else
            {
                UpdateDeviceSettingsSelectedItems();
                HandleDeviceSelectionChange();
            }

            UpdateLicenseCapability();
        }

        private void UpdateLicenseCapability()
        {
            LicenseCapability.SetSelectedItems(SelectedDevices);
        }

        /// <summary>
        /// Pushes the selection of the current view to the settings panel, and first updates the
        /// status text. It clears the panel's items when the view is empty or nothing is selected.
        /// Within the lock the panel's list is read and replaced.
        /// </summary>
        private void UpdateDeviceSettingsSelectedItems()
        {
            try
            {
                UpdateStatusText();
                if (DeviceSettingsViewModel == null)
                {
                    return;
                }
                lock (DeviceSettingsViewModel.SelectedItems)
                {
                    switch (FilterDevicesInfo.TypeToDisplay)
                    {
                        case DeviceTabDisplayType.DATASOURCES:
                            if (DataSourcesCollectionView.IsEmpty || SelectedDataSources == null)
                            {
                                DeviceSettingsViewModel.SelectedItems.Clear();
                            }
                            else
                            {
                                DeviceSettingsViewModel.SelectedItems = SelectedDataSources.OfType<ICanConfig>().ToList();
                            }
                            break;
                        case DeviceTabDisplayType.DEVICE_IO:
                            if (DeviceIOsCollectionView.IsEmpty || SelectedDeviceIOs == null)
                            {
                                DeviceSettingsViewModel.SelectedItems.Clear();
                            }
                            else
                            {
                                DeviceSettingsViewModel.SelectedItems = SelectedDeviceIOs.OfType<ICanConfig>().ToList();
                            }
                            break;
                        case DeviceTabDisplayType.ACCESS_POINTS:
                            if (AccessPointsCollectionView.IsEmpty || SelectedAccessPoints == null)
                            {
                                DeviceSettingsViewModel.SelectedItems.Clear();
                            }
                            else
                            {
                                DeviceSettingsViewModel.SelectedItems = SelectedAccessPoints.OfType<ICanConfig>().ToList();
                            }
                            break;
                        case DeviceTabDisplayType.DEVICES:
                        default:
                            // For devices the list is replaced only when the counts differ or some
                            // selected device is missing from the panel, so re-selecting the same
                            // devices does not reset the panel.
                            if (!DevicesDetailsCollectionView.IsEmpty && SelectedDevices != null)
                            {
                                if (SelectedDevices.Count != DeviceSettingsViewModel.SelectedItems.Count ||
                                    !SelectedDevices.Cast<object>().ToList().All((item) =>
                                    {
                                        return DeviceSettingsViewModel.SelectedItems.Contains(item);
                                    }))
                                {
                                    DeviceSettingsViewModel.SelectedItems = SelectedDevices.OfType<ICanConfig>().ToList();
                                }
                            }
                            else
                            {
                                DeviceSettingsViewModel.SelectedItems.Clear();
                            }
                            break;
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while setting selected items", ex);
            }
        }

        /// <summary>
        /// Null is ignored. Unlike the sibling setters, the settings sync and the selection-change
        /// handling run even when the assigned list is the same one.
        /// </summary>
        public IList SelectedDataSources
        {
            get => _selectedDataSources;
            set
            {
                if (value == null)
                {
                    return;
                }

                Set(ref _selectedDataSources, value);
                UpdateDeviceSettingsSelectedItems();

                if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DATASOURCES)
                {
                    if (SelectedDevices?.Count > 0 && value == null)
                    {
                        // ignore the null value if already a selection exists and we are not in data source view
                        return;
                    }
                }

                HandleDeviceSelectionChange();
            }
        }

        /// <summary>
        /// Outside the device I/O view, an I/O change leaves the selection state alone while
        /// devices are selected, because there the device selection drives the state.
        /// </summary>
        public IList SelectedDeviceIOs
        {
            get => _selectedDeviceIOs;
            set
            {
                if (value == null)
                {
                    return;
                }

                if (Set(ref _selectedDeviceIOs, value))
                {
                    UpdateDeviceSettingsSelectedItems();

                    if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DEVICE_IO)
                    {
                        if (SelectedDevices?.Count > 0)
                        {
                            // ignore the null value if already a selection exists and we are not in DIO view
                            return;
                        }
                    }

                    HandleDeviceSelectionChange();
                }
            }
        }

        public IList SelectedAccessPoints
        {
            get => _selectedAccessPoints;
            set
            {
                if (value == null)
                {
                    return;
                }

                if (Set(ref _selectedAccessPoints, value))
                {
                    UpdateDeviceSettingsSelectedItems();

                    if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.ACCESS_POINTS &&
                        (SelectedDevices?.Count ?? 0) > 0)
                    {
                        // Ignore the null value if already a selection exists and we are not in AP view
                        return;
                    }

                    HandleDeviceSelectionChange();
                }
            }
        }

        /// <summary>
        /// The request held before the call is disposed when the using block ends. A monitor is
        /// attached only when the new reference differs from that old one.
        /// </summary>
        public DeviceDiscoveryRequest DeviceDiscoveryRequest
        {
            get => _deviceDiscoveryRequest;
            private set
            {
                using (DeviceDiscoveryRequest original = _deviceDiscoveryRequest)
                {
                    Set(ref _deviceDiscoveryRequest, value);
                    if (DeviceDiscoveryRequest != original)
                    {
                        MonitorDiscoveringDevices();
                    }
                }
            }
        }

        public bool IsDiscoveringDevices
        {
            get => _isDiscoveringDevices;
            set => Set(ref _isDiscoveringDevices, value);
        }

        public bool IsInitializingDevices
        {
            get => _isInitializingDevices;
            set => Set(ref _isInitializingDevices, value);
        }

        /// <summary>
        /// Answers for the view of the current TypeToDisplay only; a view that is not a
        /// ListCollectionView counts as empty.
        /// </summary>
        public bool IsAtLeastOneItemAvailable
        {
            get
            {
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        return (DataSourcesCollectionView as ListCollectionView)?.Count > 0;
                    case DeviceTabDisplayType.DEVICE_IO:
                        return (DeviceIOsCollectionView as ListCollectionView)?.Count > 0;
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        return (AccessPointsCollectionView as ListCollectionView)?.Count > 0;
                    case DeviceTabDisplayType.DEVICES:
                    default:
                        return (DevicesDetailsCollectionView as ListCollectionView)?.Count > 0;
                }
            }
        }

        /// <summary>
        /// IsAtLeastOneItemAvailable is recomputed from the views, so it is notified together with
        /// this flag.
        /// </summary>
        public bool IsSelectionChanged
        {
            get => _isSelectionChanged;
            set
            {
                Set(ref _isSelectionChanged, value);
                NotifyPropertyChanged("IsAtLeastOneItemAvailable");
            }
        }

        public FilterDeviceViewModel FilterDevicesVM => _filterDevicesViewModel;

        /// <summary>
        /// Is null when the filter panel's details are not a FilterDeviceModel; almost every member
        /// below dereferences it without a check.
        /// </summary>
        public FilterDeviceModel FilterDevicesInfo => _filterDevicesViewModel.FilterDetails as FilterDeviceModel;

        public bool IsDisplayingRecordingTab => false;

        /// <summary>
        /// With no selected site this is the LOCAL_NETWORK name, which is how CanCommissionDevice,
        /// CanDecommissionDevice and FilterDevicesByShowList detect the local network view.
        /// </summary>
        public string SiteId => _siteManager.SelectedSite?.SystemId ?? ViewContexts.LOCAL_NETWORK.ToString();

        public string SelectionStatusText
        {
            get => _selectionStatusText;
            set => Set(ref _selectionStatusText, value);
        }

        /// <summary>
        /// Non-null only when exactly one item is selected in the current view; zero or several
        /// selected items give null.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                if ((SelectedItems?.Count ?? 0) != 1)
                {
                    return null;
                }
                else
                {
                    return SelectedItems[0];
                }
            }
        }

        /// <summary>
        /// Returns the selection list for the current TypeToDisplay, so SelectedItems and
        /// SelectedItem always follow the visible view.
        /// </summary>
        public IList SelectedItems
        {
            get
            {
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        return SelectedDataSources;
                    case DeviceTabDisplayType.DEVICE_IO:
                        return SelectedDeviceIOs;
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        return SelectedAccessPoints;
                    case DeviceTabDisplayType.DEVICES:
                    default:
                         return SelectedDevices;
                }
            }
        }

        /// <summary>
        /// Maps the current selection to owning devices. Each device appears once and must be
        /// present in the devices view; for the devices view itself, a null selection gives an
        /// empty list.
        /// </summary>
        private IList<DrareDorDeviceModel> SelectedDevicesFromView
        {
            get
            {
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        return GetDevicesOfSelectedDataSources();
                    case DeviceTabDisplayType.DEVICE_IO:
                        return GetDevicesOfSelectedDeviceIOs();
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        return GetDevicesOfSelectedAccessPoints();
                    case DeviceTabDisplayType.DEVICES:
                    default:
                        return SelectedDevices?.OfType<DrareDorDeviceModel>().ToList() ?? new List<DrareDorDeviceModel>();
                }
            }
        }

        /// <summary>
        /// Unfiltered item count for the status text: master items of the current site plus locally
        /// discovered ones. For example, 10 such devices with 3 passing the filter shows 3 of 10.
        /// </summary>
        private int TotalItemCount
        {
            get
            {
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        return _deviceListManager.DataSourcesMasterList.Count(dataSourceDetails => SiteId.Equals(dataSourceDetails.SiteId) || dataSourceDetails.LocallyDiscovered);

                    case DeviceTabDisplayType.DEVICE_IO:
                        return _deviceListManager.DeviceIOsMasterList.Count(ioDevice => SiteId.Equals((ioDevice as IDeviceIo)?.Device.SiteId) || (ioDevice as IDeviceIo)?.Device.LocallyDiscovered == true);

                    case DeviceTabDisplayType.ACCESS_POINTS:
                        return _deviceListManager.AccessPointMasterList.Count(ap => SiteId.Equals(ap?.Device.SiteId) || ap?.Device.LocallyDiscovered == true);

                    case DeviceTabDisplayType.DEVICES:
                    default:
                        return _deviceListManager.MasterList.Count(deviceDetails => SiteId.Equals(deviceDetails.SiteId) || deviceDetails.LocallyDiscovered);
                }
            }
        }

        /// <summary>
        /// Rows currently passing the filter in the view of the current type; it is the first
        /// number in the row count status text.
        /// </summary>
        private int VisibleItemCount
        {
            get
            {
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        return (DataSourcesCollectionView as ListCollectionView)?.Count ?? 0;

                    case DeviceTabDisplayType.DEVICE_IO:
                        return (DeviceIOsCollectionView as ListCollectionView)?.Count ?? 0;

                    case DeviceTabDisplayType.ACCESS_POINTS:
                        return (AccessPointsCollectionView as ListCollectionView)?.Count ?? 0;

                    case DeviceTabDisplayType.DEVICES:
                    default:
                        return (DevicesDetailsCollectionView as ListCollectionView)?.Count ?? 0;
                }
            }
        }

        /// <summary>
        /// A change recomputes the commission flags and notifies the bindings that depend on
        /// whether a system is selected.
        /// </summary>
        public bool IsVxSystemSelected
        {
            get => _isVxSystemSelected;

            set
            {
                if (Set(ref _isVxSystemSelected, value))
                {
                    UpdateCommissionOptions();
                    NotifyPropertyChanged("IsEnableDataSourcesMenuVisible");
                    NotifyPropertyChanged("RemoveDeviceButtonTooltip");
                    NotifyPropertyChanged("CanHaveVideoAssociated");
                }
            }
        }

        public bool CanCommission
        {
            get => _canCommission;
            set => Set(ref _canCommission, value);
        }

        public bool CanDecommission
        {
            get => _canDecommission;
            set => Set(ref _canDecommission, value);
        }

        public bool CanRemoveFromVx
        {
            get => _canRemoveFromVx;
            set => Set(ref _canRemoveFromVx, value);
        }

        /// <summary>
        /// The tab counts as active on the local network, when the owner's selected tab is this
        /// one, or when paging is disabled. LoadDevices and DeviceListMessageReceived do nothing
        /// while it is false.
        /// </summary>
        public bool IsActiveTab => _siteManager.SelectedSite?.ViewContextType == ViewContexts.LOCAL_NETWORK || _tabOwnerViewModel.SelectedTab == this || !_clientService.IsPagingEnabled;

        public override bool SupportsMultipleViewContexts => true;

        public string VxSystemName => _siteManager.SelectedSite?.Name ?? string.Empty;

        public string RemoveDeviceButtonTooltip => !IsVxSystemSelected ? PhoenixStrings.RemoveDeviceButtonTooltip : PhoenixStrings.RemoveDeviceFromSystemButtonTooltip;

        /// <summary>
        /// The empty-filter hint appears only when a filter is on and the unfiltered total is above
        /// zero, so an empty result is shown as caused by the filter.
        /// </summary>
        public bool ShowEmptyFilterHintMessage => FilterDevicesInfo.IsFilterEnabled && TotalItemCount > 0;

        /// <summary>
        /// Only the devices and data sources views have camera numbers, so only they get the camera
        /// number tooltip; the other views clear it.
        /// </summary>
        private void UpdateFilterTextTooltip()
        {
            switch (FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DEVICES:
                case DeviceTabDisplayType.DATASOURCES:
                    FilterDevicesVM.FilterTextTooltip = PhoenixStrings.SpecialCameraNumberFilterTextTooltip;
                    break;
                default:
                    FilterDevicesVM.FilterTextTooltip = null;
                    break;
            }
        }

        public bool IsLoadingInProgress
        {
            get { return _isLoadingInProgress; }
            set { Set(ref _isLoadingInProgress, value); }
        }

        public override bool ShowTab => _siteManager?.HasDeviceTabViewPermission ?? false;

        #endregion Binding Properties

        #region Binding Models
        public LicenseSummaryModel LicenseSummary { get; set; }

        public bool CanShowCollapseMenu
        {
            get { return _canShowCollapseMenu; }
            set { Set(ref _canShowCollapseMenu, value); }
        }

        /// <summary>
        /// Copies the new value into the app environment only when it changes;
        /// ExecuteLoadDevicesCommand reads it back when the view loads.
        /// </summary>
        public bool IsFilterPanelExpanded
        {
            get => _isFilterPanelExpanded;
            set
            {
                if (Set(ref _isFilterPanelExpanded, value))
                {
                    _appEnvironment.IsExpandedCameraLeftPanel = _isFilterPanelExpanded;
                }
            }
        }

        public bool? QuickSelectCamerasButtonState
        {
            get => _quickSelectCamerasButtonState;
            set => Set(ref _quickSelectCamerasButtonState, value);
        }

        public bool? QuickSelectServersButtonState
        {
            get => _quickSelectServersButtonState; set => Set(ref _quickSelectServersButtonState, value);
        }

        public bool? QuickSelectRecordersButtonState
        {
            get => _quickSelectRecordersButtonState;
            set => Set(ref _quickSelectRecordersButtonState, value);
        }

        public bool? QuickSelectOtherButtonState
        {
            get { return _quickSelectOtherButtonState; }
            set => Set(ref _quickSelectOtherButtonState, value);
        }

        public bool AllowScrollIntoView
        {
            get { return _allowScrollIntoView; }
            set { Set(ref _allowScrollIntoView, value); }
        }
        #endregion Binding Models

        /// <summary>
        /// The following methods are the IWantDiscoveryUpdates callbacks; they only copy pushed
        /// state into bound properties.
        /// </summary>
        public void OnDiscoveryStatusChange(DiscoverModel model)
        {
            UpdateDiscoverModelProperties(model);
        }

        public void OnDiscoveryStarted()
        {
            IsDiscoveringDevices = true;
        }

        public void OnDiscoveryScanCompleted()
        {
            IsDiscoveringDevices = false;
        }

        public void OnInitializationStarted()
        {
            IsInitializingDevices = true;
        }

        public void OnInitializationCompleted()
        {
            IsInitializingDevices = false;
        }

        /// <summary>
        /// Detaches from every source that could call back: discovery pushes, the worker thread,
        /// tag and view change events, the other-application messages, and the filter, site and
        /// discovery observers. It also cleans up the settings panel and disposes the refresh and
        /// collection-change delayers.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();

            _remoteDiscoveryService.UnsubscribeToDiscoverChanges(this);
            _discoveryUpdator.Dispose();

            if (FilterDevicesInfo != null)
            {
                FilterDevicesInfo.SelectedTags.CollectionChanged -= HandleSelectedTagsCollectionChanged;
                FilterDevicesInfo.Clear();
            }

            ((INotifyCollectionChanged)_devicesView).CollectionChanged -= View_CollectionChanged;
            ((INotifyCollectionChanged)_dataSourcesView).CollectionChanged -= View_CollectionChanged;
            ((INotifyCollectionChanged)_deviceIOsView).CollectionChanged -= View_CollectionChanged;
            ((INotifyCollectionChanged)_accessPointsCollectionView).CollectionChanged -= View_CollectionChanged;

            _occManager.UnregisterForMessages(this);

            _filterDevicePropertyObserver
                .UnregisterHandler(x => x.DeviceState)
                .UnregisterHandler(x => x.DeviceType)
                .UnregisterHandler(x => x.FilterText)
                .UnregisterHandler(x => x.CommissionStatus)
                .UnregisterHandler(x => x.AuthenticationStatus)
                .UnregisterHandler(x => x.DiscoveryStatus)
                .UnregisterHandler(x => x.SelectedTags)
                .UnregisterHandler(x => x.TypeToDisplay);

            if (_siteManagerPropertyObserver != null)
            {
                _siteManagerPropertyObserver
                .UnregisterHandler(x => x.SelectedSite)
                .UnregisterHandler(x => x.IsVxSystemSelected);
                _siteManagerPropertyObserver = null;
            }

            if (_discoveryPropertyObserver != null)
            {
                _discoveryPropertyObserver.UnregisterHandler(ddr => ddr.IsDiscoveringDevices);
                _discoveryPropertyObserver.UnregisterHandler(ddr => ddr.DevicesFoundCount);
                _discoveryPropertyObserver = null;
            }

            if (_deviceSettingsViewModel != null)
            {
                _deviceSettingsViewModel.Cleanup();
            }

            if (_deviceSelectionOptionForVxSystemPropertyObserver != null)
            {
                _deviceSelectionOptionForVxSystemPropertyObserver.UnregisterHandler(x => x.DeviceSelectionOptionForVxSystem);
            }

            _refreshCollectionViewShortDelayer.Dispose();
            _refreshCollectionViewLongDelayer.Dispose();

            _collectionChangedDelayer.Dispose();
            _window = null;
        }

        /// <summary>
        /// Only captures the hosting window and restores the filter panel's expanded state; devices
        /// are loaded by site and tab changes, not by this command.
        /// </summary>
        private void ExecuteLoadDevicesCommand(RoutedEventArgs args)
        {
            if (args != null)
            {
                _window = Window.GetWindow(args.OriginalSource as DependencyObject);
                IsFilterPanelExpanded = _appEnvironment.IsExpandedCameraLeftPanel;
            }
        }

        /// <summary>
        /// Skipped while the tab is inactive; HandleSelectedTabChanged loads later because _loaded
        /// stays false. Errors are logged, and _loaded is set either way.
        /// </summary>
        private async Task LoadDevices(string siteId)
        {
            if (!IsActiveTab)
            {
                return;
            }

            try
            {
                await LoadAvailableDevices(siteId);
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred  in ExecuteLoadDevicesCommand", ex);
            }
            finally
            {
                _loaded = true;
            }
        }

        /// <summary>
        /// False while discovering, for an empty selection, or outside the devices view. With a
        /// system selected, every device must either have no site, allow deletion by its site, or
        /// belong to another site, and none may be initializing. On the local network any non-empty
        /// selection passes.
        /// </summary>
        private bool CanExecuteDeleteDeviceCommand(IList devices)
        {
            if (IsDiscoveringDevices || devices == null || devices.Count == 0 || FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DEVICES)
            {
                return false;
            }

            if (_siteManager.IsVxSystemSelected)
            {
                string siteId = _siteManager.SelectedSite.SystemId;
                return devices.Cast<DrareDorDeviceModel>().All(dev =>
                    (dev.SiteId.IsNullOrEmpty() || dev.SiteAllowsDelete || dev.SiteId != siteId) &&
                    !dev.IsInitializing
                );
            }
            else
            {
                return true;
            }
        }

        private async Task ExecuteDeleteDeviceCommand(IList devices)
        {
            await DeleteDevices(devices);
            await LoadLicenseSummaryDetails();
        }

        /// <summary>
        /// Offers delete targets based on the selection: no device on the current site gives
        /// LOCAL_NETWORK, site devices only give VX_SYSTEM, and site devices plus locally
        /// discovered ones give BOTH. After the user chooses, devices are flagged as deleting when
        /// the local network is a target, and the flag is cleared for every ID the client reports
        /// as failed.
        /// </summary>
        private async Task DeleteDevices(IList devices)
        {
            try
            {
                var removableDevices = devices.OfType<DrareDorDeviceModel>().ToList();
                bool localSite = removableDevices.Any(device => string.Equals(device.SiteId, SiteId));
                bool networkDevice = removableDevices.Any(device => device.LocallyDiscovered);
                DeviceDeleteOptions options = DeviceDeleteOptions.LOCAL_NETWORK;

                if (localSite)
                {
                    options = networkDevice ? DeviceDeleteOptions.BOTH : DeviceDeleteOptions.VX_SYSTEM;
                }

                DeviceDeleteOptions? userChoice = _windowMgr.ShowDeleteOptionAndConfirmationWindow(options);

                // A null result or CANCEL from the dialog ends the call without changing any
                // device.
                if (userChoice.HasValue && userChoice.Value != DeviceDeleteOptions.CANCEL)
                {
                    if (userChoice.Value == DeviceDeleteOptions.BOTH ||
                        userChoice.Value == DeviceDeleteOptions.LOCAL_NETWORK)
                    {
                        removableDevices.ForEach(dev => dev.Deleting = true);
                    }

                    List<string> failedIds = await _clientService.DeleteDevices(removableDevices, userChoice.Value);

                    // For example, if two of five deletions fail, those two devices lose their
                    // Deleting flag and their IDs are shown in the error dialog.
                    if (failedIds != null && failedIds.Count > 0)
                    {
                        removableDevices
                            .Where(dev => failedIds.Contains(dev.ID))
                            .ForEach(dev => dev.Deleting = false);

                        _windowMgr.ShowDeviceErrorDialog(failedIds, PhoenixStrings.FailedDialogTitle, PhoenixStrings.DevicesFailedDeleteErrorMessage);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Error("Failed to delete Vx System.", ex);
                string errorTitle = devices.Count == 1 ? PhoenixStrings.DeviceFailedDeleteErrorTitle : PhoenixStrings.DevicesFailedDeleteErrorTitle;
                _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, errorTitle);
            }
        }

        private bool CanExecuteCommissionDeviceCommand()
        {
            if (IsDiscoveringDevices)
            {
                return false;
            }
            return CanCommissionDevice();
        }

        /// <summary>
        /// Commissioning is never offered on the local network or outside the devices view. It
        /// needs at least one selected device on the current site that is neither commissioned nor
        /// initializing.
        /// </summary>
        private bool CanCommissionDevice()
        {
            if (string.Equals(SiteId, ViewContexts.LOCAL_NETWORK.ToString())) { return false; }
            if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DEVICES) { return false; };

            return SelectedDevices?.OfType<DrareDorDeviceModel>().Any(model => true
                    && string.Equals(model.SiteId, SiteId)
                    && !model.Commissioned
                    && !model.IsInitializing
                ) ?? false;
        }
        /// <summary>
        /// Commissions the selected devices of the current site that are not yet commissioned,
        /// sending their site device IDs. For example, with 3 devices selected, 2 on the site and 1
        /// of those commissioned, one ID is sent and a skipped warning is shown because 2 is less
        /// than 3.
        /// </summary>
        private async void ExecuteCommissionDeviceCommand()
        {
            SerenityResponse response = null;
            List<DrareDorDeviceModel> selectedDevices = SelectedDevices.OfType<DrareDorDeviceModel>().ToList();
            List<DrareDorDeviceModel> targetDevices = selectedDevices.Where(d => string.Equals(d.SiteId, SiteId)).ToList();
            List<string> idsToCommission = targetDevices.Where(d => !d.Commissioned).Select(d => d.SiteDeviceId).ToList();

            if (idsToCommission.Count > 0)
            {
                if (targetDevices.Count < selectedDevices.Count)
                {
                    _windowMgr.ShowErrorDialog(PhoenixStrings.CommissionErrorDialogTitle, PhoenixStrings.CommissionDevicesNotAddedSkippedMessage);
                }

                try
                {
                    // The call is made only when the client implements ISerenityClientService;
                    // otherwise response stays null and no error dialog appears.
                    if (_clientService is ISerenityClientService)
                    {
                        response = await (_clientService as ISerenityClientService).CommissionDevices(idsToCommission);
                    }
                }
                catch (Exception ex)
                {
                    Log.WarnException(ex);
                }
                finally
                {
                    // A thrown exception also leaves response null, so it is only logged. A failed
                    // response picks its message from the response code, singular or plural by the
                    // number of selected devices. The license summary reloads in every case.
                    if (response?.IsSuccess == false)
                    {
                        string message;

                        switch (response.Code)
                        {
                            case SerenityCode.PartialSuccessCode:
                                message = selectedDevices.Count == 1 ? PhoenixStrings.CommissionDeviceUnavailable : PhoenixStrings.CommissionDevicesUnavailable;
                                break;
                            case SerenityCode.InvalidValue:
                                message = PhoenixStrings.CommissionDeviceInValidValueErrorMessage;
                                break;
                            case SerenityCode.ErrorLicenseCountExceeded:
                                message = PhoenixStrings.CommissionDeviceLicenseCountExceededErrorMessage;
                                break;
                            case SerenityCode.ErrorLicenseInvalidLicense:
                                message = selectedDevices.Count == 1 ? PhoenixStrings.CommissionDeviceNoLicenseErrorMessage : PhoenixStrings.CommissionDevicesNoLicenseErrorMessage;
                                break;
                            case SerenityCode.ErrorDeviceUnauthorized:
                                message = PhoenixStrings.CommissionUnauthorizedDevicesMessage;
                                break;
                            case SerenityCode.ErrorLicenseNoLicenseFound:
                                message = selectedDevices.Count == 1 ? PhoenixStrings.SerenityRemoteLicenseRequiredErrorMessage : PhoenixStrings.CommissionDevicesToVxSystemErrorMessage;
                                break;
                            default:
                                message = selectedDevices.Count == 1 ? PhoenixStrings.CommissionDeviceToVxSystemErrorMessage : PhoenixStrings.CommissionDevicesToVxSystemErrorMessage;
                                break;
                        }

                        _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, message);
                    }

                    await LoadLicenseSummaryDetails();
                }
            }
            else
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.CommissionErrorDialogTitle, PhoenixStrings.CommissionNoValidDevicesMessage);
            }
        }

        private bool CanExecuteDecommissionDeviceCommand()
        {
            if (IsDiscoveringDevices)
            {
                return false;
            }
            return CanDecommissionDevice();
        }

        private bool CanDecommissionDevice()
        {
            if (string.Equals(SiteId, ViewContexts.LOCAL_NETWORK.ToString())) { return false; }
            if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DEVICES) { return false; };

            return SelectedDevices?.OfType<DrareDorDeviceModel>().Any(d => string.Equals(d.SiteId, SiteId) && d.Commissioned) ?? false;
        }

        /// <summary>
        /// Sends the commissioned devices of the current site. A null response counts as success
        /// and reloads the license summary; only an explicit failure shows the error dialog.
        /// </summary>
        private async void ExecuteDecommissionDeviceCommand()
        {
            List<DrareDorDeviceModel> selectedDevices = SelectedDevices.OfType<DrareDorDeviceModel>().ToList();
            List<DrareDorDeviceModel> targetDevices = selectedDevices.Where(d => string.Equals(d.SiteId, SiteId)).ToList();
            List<string> idsToDecommission = targetDevices.Where(d => d.Commissioned).Select(d => d.SiteDeviceId).ToList();

            if (idsToDecommission.Count > 0)
            {
                if (targetDevices.Count < selectedDevices.Count)
                {
                    _windowMgr.ShowErrorDialog(PhoenixStrings.DecommissionErrorDialogTitle, PhoenixStrings.DecommissionDevicesNotAddedSkippedMessage);
                }

                if (_clientService is ISerenityClientService)
                {
                    if ((await (_clientService as ISerenityClientService).DecommissionDevices(idsToDecommission))?.IsSuccess == false)
                    {
                        _windowMgr.ShowErrorDialog(PhoenixStrings.DecommissionSerenityErrorDialogTitle, PhoenixStrings.DecommissionSerenityErrorMessage);
                    }
                    else
                    {
                        await LoadLicenseSummaryDetails();
                    }
                }
            }
            else
            {
                _windowMgr.ShowErrorDialog(PhoenixStrings.DecommissionErrorDialogTitle, PhoenixStrings.DecommissionNoValidDevicesMessage);
            }
        }

        private void ExecuteUpdateCommissionOptionsCommand(EventArgs param)
        {
            UpdateCommissionOptions();
        }

        private bool CanExecuteRemoveFromVxCommand()
        {
            if (IsDiscoveringDevices)
            {
                return false;
            }
            return CanRemoveDeviceFromVx();
        }

        /// <summary>
        /// Removing from the system follows exactly the delete command's rules for the current
        /// selection.
        /// </summary>
        private bool CanRemoveDeviceFromVx()
        {
            return CanExecuteDeleteDeviceCommand(SelectedDevices);
        }

        private async void ExecuteRemoveFromVxCommandCommand()
        {
            await DeleteDevices(SelectedDevices);
            await LoadLicenseSummaryDetails();
        }

        /// <summary>
        /// For a device the first video data source is used; a device without one, or a non-video
        /// data source, opens nothing.
        /// </summary>
        private void ExecuteAddVideoAssociationsCommand(object param)
        {
            DrareDorDataSourceModel dataSource = null;
            if (param is DrareDorDataSourceModel)
            {
                dataSource = param as DrareDorDataSourceModel;
            }
            else if (param is DrareDorDeviceModel)
            {
                dataSource = (param as DrareDorDeviceModel).DataSources.Where(d => d.Type == DataSourceType.VIDEO).FirstOrDefault();
            }

            if (dataSource != null && dataSource.Type == DataSourceType.VIDEO)
            {
                _windowMgr.ShowSetVideoAssociations(dataSource);
            }
        }

        /// <summary>
        /// The license summary is reloaded only when the window returns true; exceptions are logged
        /// at debug level.
        /// </summary>
        private async Task ExecuteEnableDataSourcesCommand()
        {
            try
            {
                if (SelectedDevicesFromView.Any() && SiteId != null && _windowMgr.ShowEnableDataSourcesWindow(SelectedDevicesFromView, SiteId))
                {
                    await LoadLicenseSummaryDetails();
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while showing Enable data sources window", ex);
            }
        }

        private bool CanExecuteShowDiscoverDialogCommand(string parameter)
        {
            return !IsDiscoveringDevices && IsDiscoverySupported;
        }

        /// <summary>
        /// The request is assigned before Execute so the monitor observes its start and stop
        /// transitions; a null request from the manager leaves the current one in place.
        /// </summary>
        private async Task ExecuteShowDiscoverDialogCommand(string parameter)
        {
            bool advanced = string.Equals(parameter, DISCOVERY_ADVANCED_MODE_PARAM);

            DeviceDiscoveryRequest deviceDiscoveryRequest = await _deviceListManager.CreateDeviceDiscoveryRequest(_clientService, advanced, SiteId);

            if (deviceDiscoveryRequest != null)
            {
                DeviceDiscoveryRequest = deviceDiscoveryRequest;
                await deviceDiscoveryRequest.Execute();
            }
        }

        private async Task ExecuteShowAddGenericDeviceDialogCommand()
        {
            await _deviceListManager.CreateAddGenericDeviceRequest(_clientService, SiteId).Execute();
        }

        /// <summary>
        /// True toggles the details of every device that has alarm inputs, relay outputs or data
        /// sources, so already expanded rows collapse. False, or a null parameter (which
        /// Convert.ToBoolean turns into false), collapses every expanded device.
        /// </summary>
        private void ExecuteCollapseOrExpandAllDevicesCommand(object parameter)
        {
            bool showAll = Convert.ToBoolean(parameter);
            if (showAll)
            {
                foreach (DrareDorDeviceModel deviceModel in _deviceListManager.MasterList)
                {
                    if (deviceModel.AlarmInputs.Count != 0 ||
                        deviceModel.RelayOutputs.Count != 0 ||
                        deviceModel.DataSources.Count != 0)
                    {
                        deviceModel.IsDetailsVisible = !deviceModel.IsDetailsVisible;
                    }
                }
            }
            else if (showAll == false || parameter == null)
            {
                foreach (DrareDorDeviceModel deviceModel in _deviceListManager.MasterList)
                {
                    if (deviceModel.IsDetailsVisible == true)
                    {
                        deviceModel.IsDetailsVisible = false;
                    }
                }
            }
        }

        /// <summary>
        /// A click that leaves the checkbox indeterminate is normalized to unchecked. The
        /// checkbox's mask is then added to or removed from the type filter according to the
        /// checked state.
        /// </summary>
        private void ExecuteQuickSelectButtonCommand(CheckBox checkbox)
        {
            if (!checkbox.IsChecked.HasValue)
            {
                checkbox.IsChecked = false;
            }

            DeviceType deviceTypes = DeviceType.UNKNOWN;
            if (checkbox.Tag.Equals(CAMERAS_QUICK_SELECT_BUTTON_TAG))
            {
                deviceTypes = CAMERA_TYPES;
            }
            else if (checkbox.Tag.Equals(SERVERS_QUICK_SELECT_BUTTON_TAG))
            {
                deviceTypes = SERVER_TYPES;
            }
            else if (checkbox.Tag.Equals(RECORDERS_QUICK_SELECT_BUTTON_TAG))
            {
                deviceTypes = RECORDER_TYPES;
            }
            else if (checkbox.Tag.Equals(OTHER_QUICK_SELECT_BUTTON_TAG))
            {
                deviceTypes = OTHER_TYPES;
            }

            _filterDevicesViewModel.SetDeviceTypeFilterItems((int)deviceTypes, checkbox.IsChecked.GetValueOrDefault());
        }

        /// <summary>
        /// The three banner filters are exclusive: all toggles are cleared, then only the clicked
        /// one may be set. Unchecking it, or an unknown tag, sets the filter back to ALL.
        /// </summary>
        private void ExecuteFilterDiscoverStatusCommand(HoverImageToggleButton toggleButton)
        {
            bool isChecked = toggleButton.IsChecked.GetValueOrDefault();
            IsDiscoveryDeviceFoundFilterChecked = false;
            IsDiscoveryDeviceInitializedFilterChecked = false;
            IsDiscoveryDeviceWithErrorsFilterChecked = false;

            switch (toggleButton.Tag as string)
            {
                case "DiscoverDevicesFound":
                    FilterDevicesInfo.DiscoveryStatus = isChecked ? DiscoveryStatus.FOUND : DiscoveryStatus.ALL;
                    IsDiscoveryDeviceFoundFilterChecked = isChecked;
                    break;
                case "DiscoverDevicesInitialized":
                    FilterDevicesInfo.DiscoveryStatus = isChecked ? DiscoveryStatus.INITIALIZED : DiscoveryStatus.ALL;
                    IsDiscoveryDeviceInitializedFilterChecked = isChecked;
                    break;
                case "DiscoverDevicesWithErrors":
                    FilterDevicesInfo.DiscoveryStatus = isChecked ? DiscoveryStatus.WITH_ERRORS : DiscoveryStatus.ALL;
                    IsDiscoveryDeviceWithErrorsFilterChecked = isChecked;
                    break;
                default:
                    FilterDevicesInfo.DiscoveryStatus = DiscoveryStatus.ALL;
                    break;
            }
        }

        /// <summary>
        /// Saves the selected IDs of all four views (SourceID for device I/O) and the current
        /// display type, but only after a load has finished, so an empty list from an unloaded tab
        /// never overwrites the saved state.
        /// </summary>
        public void SaveState()
        {
            if (!_loaded)
            {
                return;
            }

            List<string> deviceIds = new List<string>();
            List<string> dataSourceIds = new List<string>();
            List<string> deviceIoIds = new List<string>();
            List<string> accessPointIds = new List<string>();

            if (SelectedDevices != null)
            {
                deviceIds = SelectedDevices.OfType<DrareDorDeviceModel>()
                    .Select(d => d.ID)
                    .ToList();
            }

            if (SelectedDataSources != null)
            {
                dataSourceIds = SelectedDataSources?.OfType<DrareDorDataSourceModel>()
                    .Select(d => d.ID)
                    .ToList();
            }

            if (SelectedDeviceIOs != null)
            {
                deviceIoIds = SelectedDeviceIOs?.OfType<ISourceTag>()
                    .Select(deviceIo => deviceIo.SourceID)
                    .ToList();
            }

            if (SelectedAccessPoints != null)
            {
                accessPointIds = SelectedAccessPoints?.OfType<DrareDorAccessPointModel>()
                    .Select(accessPoint => accessPoint.ID)
                    .ToList();
            }

            _appEnvironment.SelectedDeviceIds = deviceIds.ToList();
            _appEnvironment.SelectedDataSourceIds = dataSourceIds.ToList();
            _appEnvironment.SelectedDeviceIoIds = deviceIoIds.ToList();
            _appEnvironment.SelectedAccessPointIds = accessPointIds.ToList();
            _appEnvironment.TypeToDisplay = FilterDevicesInfo.TypeToDisplay;
            _appEnvironment.Save();
        }

        /// <summary>
        /// Marks the saved display type and selections as already restored, so the saved state
        /// cannot override the device requested from outside, and switches to the devices view.
        /// </summary>
        private void ResetSavedStates()
        {
            _statesRestored.TypeToDisplayRestored = true;
            _statesRestored.SelectedDataSourcesRestored = true;
            _statesRestored.SelectedDevicesRestored = true;
            _statesRestored.SelectedDeviceIOsRestored = true;
            FilterDevicesInfo.TypeToDisplay = DeviceTabDisplayType.DEVICES;
        }

        /// <summary>
        /// Called after each completed load. It applies the saved display type once, then tries to
        /// restore the current view's saved selection, but only while that selection is empty.
        /// </summary>
        public void RestoreState()
        {
            if (_statesRestored.AllRestored)
            {
                return;
            }

            if (!_statesRestored.TypeToDisplayRestored)
            {
                FilterDevicesInfo.TypeToDisplay = _appEnvironment.TypeToDisplay;
                _statesRestored.TypeToDisplayRestored = true;
                UpdateFilterTextTooltip();
            }

            switch (FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DATASOURCES:
                    if (!_statesRestored.SelectedDataSourcesRestored)
                    {
                        if ((SelectedDataSources?.Count ?? 0) == 0)
                        {
                            if (_appEnvironment.SelectedDataSourceIds != null)
                            {
                                var dataSources = DataSourcesCollectionView.OfType<DrareDorDataSourceModel>().Where(d => _appEnvironment.SelectedDataSourceIds.Contains(d.ID)).ToList();

                                // Restoring is all or nothing: with 3 saved IDs and only 2 in the
                                // view, nothing is selected and the flag stays false, so a later
                                // collection change retries.
                                if (_appEnvironment.SelectedDataSourceIds.Count == dataSources.Count)
                                {
                                    SelectedDataSources = dataSources;
                                    _statesRestored.SelectedDataSourcesRestored = true;
                                }
                            }
                            else
                            {
                                _statesRestored.SelectedDataSourcesRestored = true;
                            }
                        }
                    }

                    break;
                case DeviceTabDisplayType.DEVICES:
                    if (!_statesRestored.SelectedDevicesRestored)
                    {
                        if ((SelectedDevices?.Count ?? 0) == 0)
                        {
                            if (_appEnvironment.SelectedDeviceIds != null)
                            {
                                var devices = DevicesDetailsCollectionView.OfType<DrareDorDeviceModel>().Where(d => _appEnvironment.SelectedDeviceIds.Contains(d.ID)).ToList();

                                if (_appEnvironment.SelectedDeviceIds.Count == devices.Count)
                                {
                                    SelectedDevices = DevicesDetailsCollectionView.OfType<DrareDorDeviceModel>().Where(d => _appEnvironment.SelectedDeviceIds.Contains(d.ID)).ToList();
                                    _statesRestored.SelectedDevicesRestored = true;
                                }
                            }
                            else
                            {
                                _statesRestored.SelectedDevicesRestored = true;
                            }
                        }
                    }

                    break;
                case DeviceTabDisplayType.DEVICE_IO:
                    if (!_statesRestored.SelectedDeviceIOsRestored)
                    {
                        if ((SelectedDeviceIOs?.Count ?? 0) == 0)
                        {
                            if (_appEnvironment.SelectedDeviceIoIds != null)
                            {
                                var deviceIOs = DeviceIOsCollectionView.OfType<ISourceTag>().Cast<ISourceTag>().Where(d => _appEnvironment.SelectedDeviceIoIds.Contains(d.SourceID)).ToList();

                                if (_appEnvironment.SelectedDeviceIoIds.Count == deviceIOs.Count)
                                {
                                    SelectedDeviceIOs = deviceIOs;
                                    _statesRestored.SelectedDeviceIOsRestored = true;
                                }
                            }
                            else
                            {
                                _statesRestored.SelectedDeviceIOsRestored = true;
                            }
                        }
                    }
                    break;
                case DeviceTabDisplayType.ACCESS_POINTS:
                    if (!_statesRestored.SelectedAccessPointsRestored)
                    {
                        if ((SelectedAccessPoints?.Count ?? 0) == 0)
                        {
                            if (_appEnvironment.SelectedAccessPointIds != null)
                            {
                                var accessPoints = AccessPointsCollectionView.OfType<DrareDorAccessPointModel>()
                                    .Cast<DrareDorAccessPointModel>()
                                    .Where(accessPoint => _appEnvironment.SelectedAccessPointIds.Contains(accessPoint.ID))
                                    .ToList();

                                if (_appEnvironment.SelectedAccessPointIds.Count == accessPoints.Count)
                                {
                                    SelectedAccessPoints = accessPoints;
                                    _statesRestored.SelectedAccessPointsRestored = true;
                                }
                            }
                            else
                            {
                                _statesRestored.SelectedAccessPointsRestored = true;
                            }
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Recomputes the three flags bound to the commission, decommission and remove menu items
        /// from the current selection and site.
        /// </summary>
        private void UpdateCommissionOptions()
        {
            CanCommission = CanCommissionDevice();
            CanDecommission = CanDecommissionDevice();
            CanRemoveFromVx = CanRemoveDeviceFromVx();
        }

        /// <summary>
        /// Looks up each device's driver by type string in the driver list; a device with no
        /// matching driver gets a null display name.
        /// </summary>
        private void UpdateDeviceDrivers()
        {
            foreach (DrareDorDeviceModel device in _deviceListManager.MasterList)
            {
                DriverSettingsModel driver = _driverListManager.MasterList.FirstOrDefault(d => string.Equals(d.Type, device?.DriverType));

                device.DriverDisplayName = driver?.DisplayName;
            }
        }

        private void SwitchToMasterList()
        {
            DevicesDetailsCollectionView = _masterDeviceListCollectionView;
            DataSourcesCollectionView = _masterDataSourceListCollectionView;
            DeviceIOsCollectionView = _masterDeviceIOsListCollectionView;
            AccessPointsCollectionView = _masterAccessPointsListCollectionView;
        }

        private void SwitchToEmptyLists()
        {
            DevicesDetailsCollectionView = _emptyMasterListCollectionView;
            DataSourcesCollectionView = _emptyDataSourceListCollectionView;
            DeviceIOsCollectionView = _emptyDeviceIOsListCollectionView;
            AccessPointsCollectionView = _emptyAccessPointsListCollectionView;
        }

        /// <summary>
        /// Live filtering is off, so item property changes do not re-filter rows; rows change only
        /// when Refresh is called. The filters and CollectionChanged handlers are attached after
        /// SwitchToMasterList, so they land on the master views.
        /// </summary>
        private void SetupCollectionViews()
        {
            _masterDeviceListCollectionView = new ListCollectionView(_deviceListManager.MasterList)
            {
                IsLiveFiltering = false
            };

            _masterDataSourceListCollectionView = new ListCollectionView(_deviceListManager.DataSourcesMasterList)
            {
                IsLiveFiltering = false
            };

            _masterDeviceIOsListCollectionView = new ListCollectionView(_deviceListManager.DeviceIOsMasterList)
            {
                IsLiveFiltering = false
            };

            _masterAccessPointsListCollectionView = new ListCollectionView(_deviceListManager.AccessPointMasterList)
            {
                IsLiveFiltering = false
            };

            SwitchToMasterList();

            _devicesView.Filter = obj => DeviceFilter(obj as DrareDorDeviceModel);
            _dataSourcesView.Filter = obj => DeviceFilter(obj as DrareDorDataSourceModel);
            _deviceIOsView.Filter = obj => DeviceFilter(obj as ISourceTag);
            _accessPointsCollectionView.Filter = obj => DeviceFilter(obj as DrareDorAccessPointModel);

            ((INotifyCollectionChanged)_devicesView).CollectionChanged += View_CollectionChanged;
            ((INotifyCollectionChanged)_dataSourcesView).CollectionChanged += View_CollectionChanged;
            ((INotifyCollectionChanged)_deviceIOsView).CollectionChanged += View_CollectionChanged;
            ((INotifyCollectionChanged)_accessPointsCollectionView).CollectionChanged += View_CollectionChanged;
        }

        /// <summary>
        /// A data source passes when its owning device passes the shared device checks, with the
        /// data source's ID, name and number as extra match fields. In the data sources view the
        /// tag predicate is then applied to the data source itself.
        /// </summary>
        private bool DeviceFilter(DrareDorDataSourceModel dataSourceDetails)
        {
            if (dataSourceDetails == null)
            {
                return false;
            }

            if (!DeviceFilter(dataSourceDetails?.Device as DrareDorDeviceModel,
                              dataSourceDetails.DataSourceID,
                              dataSourceDetails.Name,
                              dataSourceDetails.Number))
            {
                return false;
            }

            if (FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.DATASOURCES)
            {
                if (!_tagFilterHelper.FilterDevicePredicate(dataSourceDetails))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// I/O items pass only in the device I/O view; in any other view this returns false, which
        /// empties the I/O view until TypeToDisplay switches to it.
        /// </summary>
        private bool DeviceFilter(ISourceTag source)
        {
            bool result = false;

            if (source != null && FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.DEVICE_IO)
            {
                IDeviceIo deviceIO = source as IDeviceIo;
                result = DeviceFilter(deviceIO.Device as DrareDorDeviceModel,
                                      source.SourceID,
                                      source.SourceName);
            }

            return result;
        }

        /// <summary>
        /// Access points likewise pass only in the access points view, matching on the owning
        /// device plus the point's ID and display name.
        /// </summary>
        private bool DeviceFilter(DrareDorAccessPointModel accessPoint)
        {
            var result = false;

            if (accessPoint != null && FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.ACCESS_POINTS)
            {
                result = DeviceFilter(accessPoint.Device,
                                      accessPoint.ID,
                                      accessPoint.DisplayName);
            }

            return result;
        }

        /// <summary>
        /// When the filter text is a special camera number, its first character is dropped and the
        /// rest is used unchanged; otherwise the text is trimmed. The match is a case-insensitive
        /// substring test, and an empty field never matches.
        /// </summary>
        private bool FilterByField(string fieldValue)
        {
            string filterTextValue = FilterDevicesInfo.IsSpecialCameraNumberFilterText ? FilterDevicesInfo.FilterText.Substring(1) : FilterDevicesInfo.FilterText.Trim();

            return (fieldValue.HasValue() && fieldValue.IndexOf(filterTextValue, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        /// <summary>
        /// On the local network, locally discovered devices are always shown; otherwise the
        /// device's SiteId must equal the current SiteId.
        /// </summary>
        private bool FilterDevicesByShowList(DrareDorDeviceModel deviceDetails)
        {
            if (SiteId.Equals(ViewContexts.LOCAL_NETWORK.ToString()) && deviceDetails.LocallyDiscovered)
            {
                return true;
            }

            return deviceDetails.SiteId.Equals(SiteId);
        }

        private bool FilterDevicesByCommissionStatus(DrareDorDeviceModel deviceDetails)
        {
            if (deviceDetails == null)
            {
                return (FilterDevicesInfo.CommissionStatus & CommissionStatus.UNKNOWN) > 0; 
            }
            if (deviceDetails.Commissioned)
            {
                return (FilterDevicesInfo.CommissionStatus & CommissionStatus.COMMISSIONED) > 0;
            }
            else if (!deviceDetails.Commissioned)
            {
                return (FilterDevicesInfo.CommissionStatus & CommissionStatus.DECOMMISSIONED) > 0;
            }

            return false;
        }

        /// <summary>
        /// Devices authorized only through AuthorizedOnVxToolbox count as unauthorized. A device
        /// whose Authorized is null and whose status is different matches neither branch and is
        /// filtered out.
        /// </summary>
        private bool FilterDevicesByAuthenticationStatus(DrareDorDeviceModel deviceDetails)
        {
            if (deviceDetails == null)
            {
                return (FilterDevicesInfo.AuthenticationStatus & AuthenticationStatus.UNKNOWN) > 0;
            }

            if (deviceDetails?.Authorized == true && deviceDetails.AuthenticationStatus != DeviceAuthenticationStatus.AuthorizedOnVxToolbox)
            {
                return (FilterDevicesInfo.AuthenticationStatus & AuthenticationStatus.AUTHORIZED) > 0;
            }
            else if ((deviceDetails?.Authorized == false || deviceDetails.AuthenticationStatus == DeviceAuthenticationStatus.AuthorizedOnVxToolbox))
            {
                return (FilterDevicesInfo.AuthenticationStatus & AuthenticationStatus.UNAUTHORIZED) > 0;
            }

            return false;
        }

        /// <summary>
        /// With a specific discovery status, only devices added at or after the discovery start
        /// pass. FOUND keeps all of them, a failed device needs the WITH_ERRORS bit, a device that
        /// has finished initializing needs the INITIALIZED bit, and a device still initializing is
        /// dropped.
        /// </summary>
        private bool FilterDevicesByDiscoveryStatus(DrareDorDeviceModel deviceDetails)
        {
            if (FilterDevicesInfo.DiscoveryStatus == DiscoveryStatus.ALL)
            {
                return true;
            }

            // Remove devices without an added time and devices added before discovery start.
            if (deviceDetails?.DateAdded == null || DeviceDiscoverStartTime == null ||
                deviceDetails.DateAdded?.ToUniversalTime() < DeviceDiscoverStartTime?.ToUniversalTime())
            {
                return false;
            }

            if (FilterDevicesInfo.DiscoveryStatus == DiscoveryStatus.FOUND)
            {
                return true;
            }

            if (deviceDetails.IsFailedToInitialize)
            {
                return ((FilterDevicesInfo.DiscoveryStatus & DiscoveryStatus.WITH_ERRORS) > 0);
            }
            else if (!deviceDetails.IsInitializing)
            {
                return ((FilterDevicesInfo.DiscoveryStatus & DiscoveryStatus.INITIALIZED) > 0);
            }

            return false;
        }

        void HandleSelectedTagsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            RefreshCollectionViews(updateTagList: true);
        }

        /// <summary>
        /// Ignored while the tab is inactive. Otherwise the views are re-filtered through the
        /// 5-second delayer without re-selecting; a later short refresh stops this pending one.
        /// </summary>
        private void DeviceListMessageReceived(DeviceListMessage notificationMessage)
        {
            if (notificationMessage == null || !IsActiveTab)
            {
                return;
            }

            RefreshCollectionViews(updateTagList: false, refreshSelection: false, shortActionDelayer: false);
        }

        private void OnSelectDeviceMessageReceived(SelectDeviceMessage msg)
        {
            HandleOccOpenDevice();
        }

        /// <summary>
        /// A request is valid only before its UTC expiry time and with a non-empty device ID.
        /// </summary>
        private bool IsValidOccOpenDeviceRequest(OpenDeviceRequest openDeviceRequest)
        {
            return (openDeviceRequest != null
                && openDeviceRequest.Expires >= DateTime.UtcNow
                && openDeviceRequest.DeviceID.HasValue()
                );
        }

        /// <summary>
        /// Clears an invalid request. If the tab cannot be selected, the request is kept for a
        /// later try. Otherwise saved state is reset and the device is looked up by DeviceID, first
        /// in the master list and then in the filtered view; either miss shows a dialog, a hit
        /// selects the device, and the request is cleared in all three cases.
        /// </summary>
        private void HandleOccOpenDevice()
        {
            if (!IsValidOccOpenDeviceRequest(_occManager.OpenDeviceRequest))
            {
                _occManager.OpenDeviceRequest = null;
                return;
            }

            if (_tabOwnerViewModel?.SelectTab(this) == false)
            {
                Log.Error("Tab activation failed.");
                return;
            }

            ResetSavedStates();

            DrareDorDeviceModel device = _deviceListManager.MasterList.FirstOrDefault(deviceInfo => deviceInfo.DeviceID.Equals(_occManager.OpenDeviceRequest.DeviceID));
            if (device == null)
            {
                Log.Warn("Selected device is not found in cache.");
                _windowMgr.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.DeviceNotFoundTitle,
                        PhoenixStrings.NotFoundDeviceMessage));
                _occManager.OpenDeviceRequest = null;
            }
            else if (!DevicesDetailsCollectionView.Contains(device))
            {
                Log.Warn("Selected device is not found in filtered device list.");
                _windowMgr.ShowConfirmationDialog(
                    new ConfirmationDialogViewModel(
                        PhoenixStrings.DeviceNotFoundTitle,
                        PhoenixStrings.NotFoundDeviceInFilteredViewMessage));
                _occManager.OpenDeviceRequest = null;
            }
            else
            {
                SelectedDevices = new List<DrareDorDeviceModel> { device };
                _occManager.OpenDeviceRequest = null;
            }
        }

        private void HandleTabSelectionBasedOnDeviceSelectionRequest()
        {
            if (IsValidOccOpenDeviceRequest(_occManager.OpenDeviceRequest))
            {
                // has to preset tab for OC popup to device config tab -- this should be only the case where manage device tab is not opened yet
                _appEnvironment.SelectedTabName = PhoenixStrings.DevicesTabTitle;
            }
        }

        /// <summary>
        /// Takes over keyboard navigation in the devices grid. Home, End, Up and Down select rows
        /// through SelectRowByIndexes and mark the event handled so the grid's own navigation does
        /// not run. Delete runs the delete command. Shift, Ctrl, Page Up and Page Down only
        /// recompute the selection state.
        /// </summary>
        private void ExecuteDevicesGridPreviewKeyDownCommand(KeyEventArgs e)
        {
            CustomDataGridControl devicesGrid = (CustomDataGridControl)e.Source;

            // Ignore shift+arrow keys so that range selection doesn't mess up application level selection.
            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (e.Key == Key.Up)
                {
                    return;
                }
            }

            if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
            {
                if (e.Key == Key.Down)
                {
                    return;
                }
            }

            if (e.Key == Key.Delete)
            {
                // delete all but data source to work around weird selection bug
                if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DATASOURCES)
                {
                    ((ICommand)DeleteCommand).Execute(devicesGrid.SelectedItems);
                }

                // work around weird focus bug, auth dialog causes lost of focus on grid
                // even though generic's checkbox can still be toggled
                FocusManager.SetFocusedElement(Window.GetWindow(devicesGrid), devicesGrid);
                e.Handled = true;
            }
            else if (e.Key == Key.Home)
            {
                devicesGrid.SelectRowByIndexes(0);
                e.Handled = true;
            }
            else if (e.Key == Key.End)
            {
                // With no rows this passes -1.
                int indexOfLastItem = devicesGrid.Items.Count - 1;
                devicesGrid.SelectRowByIndexes(indexOfLastItem);
                e.Handled = true;
            }
            else if (e.Key == Key.Up)
            {
                // Up on the first row and Down on the last row are still marked handled, so the
                // selection stays where it is.
                if (devicesGrid.SelectedIndex > 0)
                {
                    devicesGrid.SelectRowByIndexes(devicesGrid.SelectedIndex - 1);
                }

                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                if (devicesGrid.SelectedIndex < devicesGrid.Items.Count - 1)
                {
                    devicesGrid.SelectRowByIndexes(devicesGrid.SelectedIndex + 1);
                }

                e.Handled = true;
            }
            else if (
                    e.Key == Key.LeftShift ||
                    e.Key == Key.RightShift ||
                    e.Key == Key.RightCtrl ||
                    e.Key == Key.LeftCtrl ||
                    e.Key == Key.Prior ||
                    e.Key == Key.Next)
            {
                HandleDeviceSelectionChange();
            }
        }

        /// <summary>
        /// Updates the filter state and the row count and selection count texts. The selection
        /// count is shown as 0 when the view has no rows, even if a selection list still holds
        /// items.
        /// </summary>
        private void UpdateStatusText()
        {
            FilterDevicesVM.FilterEnabled = FilterDevicesInfo.IsFilterEnabled;
            FilterDevicesVM.FilterStatusText = FilterDevicesInfo.IsFilterEnabled ? PhoenixStrings.FilterOnStatusLabel : PhoenixStrings.FilterOffStatusLabel;
            FilterDevicesVM.RowCountStatusText = string.Format(PhoenixStrings.RowCountStatusLabel, VisibleItemCount, TotalItemCount);

            bool hasSelectedItems = VisibleItemCount > 0 && SelectedItems?.Count > 0;
            SelectionStatusText = string.Format(PhoenixStrings.SelectionStatusLabel, hasSelectedItems ? SelectedItems.Count : 0);

            NotifyPropertyChanged("FilterDevicesInfo");
            NotifyPropertyChanged("ShowEmptyFilterHintMessage");
        }

        /// <summary>
        /// Each selected item is cast to DrareDorDeviceModel; the can-execute check only requires a
        /// non-empty selection.
        /// </summary>
        private void ExecuteAssignToRecorderCommand()
        {
            var devicesSelected = new List<DrareDorDeviceModel>();
            foreach (object device in SelectedDevices)
            {
                devicesSelected.Add((DrareDorDeviceModel)device);
            }

            _windowMgr.ShowRecorderAssignmentWindow(devicesSelected);
        }

        private bool CanExecuteAssignToRecorderCommand()
        {
            if ((SelectedDevices == null) || (SelectedDevices.Count == 0))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// With a null list, items that are no longer in their views are removed in place from all
        /// four selections, which does not fire the setters. Otherwise a new selection for the
        /// current view is built from the given items that are still visible, and assigning it runs
        /// the setter. In both cases the method ends with either a first-row selection or a
        /// settings sync.
        /// </summary>
        private void RefreshSelection(IList selectionList, bool allowScrollIntoView)
        {
            if (selectionList == null)
            {
                if (SelectedDevices?.Count > 0)
                {
                    // Each selection is copied with ToList before removal, so the list being
                    // edited is not the one being enumerated.
                    SelectedDevices.OfType<DrareDorDeviceModel>().ToList().ForEach(device =>
                    {
                        if (!DevicesDetailsCollectionView.Contains(device))
                        {
                            SelectedDevices.Remove(device);
                        }
                    });
                }

                if (SelectedDataSources?.Count > 0)
                {
                    SelectedDataSources.OfType<DrareDorDataSourceModel>().ToList().ForEach(dataSource =>
                    {
                        if (!DataSourcesCollectionView.Contains(dataSource))
                        {
                            SelectedDataSources.Remove(dataSource);
                        }
                    });
                }

                if (SelectedDeviceIOs?.Count > 0)
                {
                    SelectedDeviceIOs.OfType<ISourceTag>().ToList().ForEach(deviceIO =>
                    {
                        if (!DeviceIOsCollectionView.Contains(deviceIO))
                        {
                            SelectedDeviceIOs.Remove(deviceIO);
                        }
                    });
                }

                if (SelectedAccessPoints?.Count > 0)
                {
                    var selectedAccessPoints = SelectedAccessPoints.OfType<DrareDorAccessPointModel>().ToList();

                    selectedAccessPoints.ForEach(accessPoint =>
                    {
                        if (!AccessPointsCollectionView.Contains(accessPoint))
                        {
                            SelectedAccessPoints.Remove(accessPoint);
                        }
                    });
                }
            }
            else
            {
                // clear current selection without triggering lots of collection change event
                IList selectedItems = null;

                // Scrolling to the selection is allowed only when the caller allows it, and it is
                // switched back on after the assignment.
                AllowScrollIntoView = allowScrollIntoView;

                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        {
                            selectedItems = new List<DrareDorDataSourceModel>();
                            selectionList.OfType<DrareDorDataSourceModel>().ToList().ForEach(dataSource =>
                            {
                                if (DataSourcesCollectionView.Contains(dataSource))
                                {
                                    selectedItems.Add(dataSource);
                                }
                            });

                            SelectedDataSources = selectedItems;
                            break;
                        }
                    case DeviceTabDisplayType.DEVICE_IO:
                        {
                            selectedItems = new List<ISourceTag>();
                            selectionList.OfType<ISourceTag>().ToList().ForEach(deviceIO =>
                            {
                                if (DeviceIOsCollectionView.Contains(deviceIO))
                                {
                                    selectedItems.Add(deviceIO);
                                }
                            });

                            SelectedDeviceIOs = selectedItems;
                            break;
                        }
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        {
                            selectedItems = new List<DrareDorAccessPointModel>();
                            selectionList.OfType<DrareDorAccessPointModel>().ToList().ForEach(accessPoint =>
                            {
                                if (AccessPointsCollectionView.Contains(accessPoint))
                                {
                                    selectedItems.Add(accessPoint);
                                }
                            });

                            SelectedAccessPoints = selectedItems;
                            break;
                        }
                    case DeviceTabDisplayType.DEVICES:
                    default:
                        {
                            selectedItems = new List<DrareDorDeviceModel>();
                            selectionList.OfType<DrareDorDeviceModel>().ToList().ForEach(device =>
                            {
                                if (DevicesDetailsCollectionView.Contains(device))
                                {
                                    selectedItems.Add(device);
                                }
                            });

                            SelectedDevices = selectedItems;
                            break;
                        }
                }

                AllowScrollIntoView = true;
            }

            if (!SelectFirstItemIfSelectionEmpty())
            {
                UpdateDeviceSettingsSelectedItems();
            }
        }

        /// <summary>
        /// Sets IsSelectionChanged when every row of the current view is selected; for example, 5
        /// visible rows with 5 selected gives true, and an empty view gives false. It then
        /// refreshes the commission flags and the selection-dependent bindings.
        /// </summary>
        private void HandleDeviceSelectionChange()
        {
            if (SelectedDevices != null && SelectedItems != null)
            {
                ListCollectionView listCollectionView;
                switch (FilterDevicesInfo.TypeToDisplay)
                {
                    case DeviceTabDisplayType.DATASOURCES:
                        listCollectionView = DataSourcesCollectionView as ListCollectionView;
                        break;
                    case DeviceTabDisplayType.DEVICE_IO:
                        listCollectionView = DeviceIOsCollectionView as ListCollectionView;
                        break;
                    case DeviceTabDisplayType.ACCESS_POINTS:
                        listCollectionView = AccessPointsCollectionView as ListCollectionView;
                        break;
                    case DeviceTabDisplayType.DEVICES:
                    default:
                        listCollectionView = DevicesDetailsCollectionView as ListCollectionView;
                        break;
                }
                if (listCollectionView != null && listCollectionView.Count > 0 && listCollectionView.Count == SelectedItems.Count)
                {
                    IsSelectionChanged = true;
                }
                else
                {
                    IsSelectionChanged = false;
                }
            }

            UpdateCommissionOptions();
            NotifyPropertyChanged("IsEnableDataSourcesMenuVisible");
            NotifyPropertyChanged("CanHaveVideoAssociated");
            NotifyPropertyChanged("SelectedItem");
        }

        private bool CanExecuteCancelDiscoveryCommand()
        {
            // Cancel is offered only while the current request has a token source that has not
            // been cancelled yet.
            return DeviceDiscoveryRequest?.DiscoverDevicesCancellationTokenSource != null && !DeviceDiscoveryRequest.DiscoverDevicesCancellationTokenSource.IsCancellationRequested;
        }

        /// <summary>
        /// Cancels the discovery and also the banner wait, so the local banner closes right away if
        /// no discovery is running.
        /// </summary>
        private void ExecuteCancelDiscoveryCommand()
        {
            DeviceDiscoveryRequest?.DiscoverDevicesCancellationTokenSource?.Cancel();
            _deviceDiscoverySource?.Cancel();
        }

        private void ExecuteToggleDiscoveryBannerCommand(bool show)
        {
            FilterDevicesVM.IsDiscoveryBannerVisible = show;
        }

        /// <summary>
        /// The tag filter belongs to the old site, so it is cleared at once. The reload goes
        /// through the 300 ms delayer so that quick site switches collapse into one load.
        /// </summary>
        internal void VxSystemChanged()
        {
            FilterDevicesVM.ClearTags();
            _deviceLoadingDelayer.Execute(async () => await SelectedSiteChanged());
        }

        /// <summary>
        /// Reloads the tab for the selected site in order: it resets the loaded state and the
        /// discovery request, creates a settings panel for the site's view context, and loads the
        /// filter options. It then shows empty views so rows from the previous site disappear,
        /// loads the devices, handles a pending open-device request and refreshes licenses, tab
        /// state and discovery support.
        /// </summary>
        internal async Task SelectedSiteChanged()
        {
            if (_siteManager?.SelectedSite == null)
            {
                return;
            }

            _loaded = false;
            DeviceDiscoveryRequest = null;
            NotifyPropertyChanged("IsDiscoveringDevices");

            ViewContextType = _siteManager.SelectedSite.ViewContextType;

            DeviceSettingsViewModel = TabViewModelFactory.NewDeviceSettingsViewModel(ViewContextType);
            FilterDevicesVM.ViewContextType = ViewContextType;
            await FilterDevicesVM.LoadFilterInfo();

            SwitchToEmptyLists();

            await LoadDevices(_siteManager.SelectedSite?.SystemId);

            HandleOccOpenDevice();

            await LoadLicenseSummaryDetails();

            await HandleSelectedTabChanged();

            IsDiscoverySupported = await _clientService.IsDiscoverySuported();
        }

        /// <summary>
        /// License counts are refreshed in the background. The summary is fetched only for a
        /// selected system with a client implementing ISerenityClientService, and server time falls
        /// back to the current UTC time when no config time is returned.
        /// </summary>
        internal async Task LoadLicenseSummaryDetails()
        {
            LicenseCapability.RefreshLicenseCounts(IsVxSystemSelected).RunAsync();

            if (IsVxSystemSelected)
            {
                if (_clientService is ISerenityClientService serenityClientService)
                {
                    LicenseSummary.LicenseSup = await serenityClientService.GetLicenseSupAsync();

                    IList<FeatureModel> licensingFeatureList = await serenityClientService.GetLicenseDetailsAsync();
                    ConfigTimeModel configTime = await serenityClientService.GetConfigTimeAsync();
                    LicenseSummary.ServerTime = configTime?.ServerTime ?? DateTime.UtcNow;
                    LicenseSummary.UpdateLicenseSummary(licensingFeatureList);
                }
            }
        }

        /// <summary>
        /// Does nothing before a settings panel exists. On activation it restarts the panel's
        /// timer, refreshes with tags, and loads the devices if neither loaded nor loading. On the
        /// local network the snapshot timer is stopped.
        /// </summary>
        private async Task HandleSelectedTabChanged()
        {
            if (DeviceSettingsViewModel != null)
            {
                if (IsActiveTab)
                {
                    DeviceSettingsViewModel.ResetTimer();
                    RefreshCollectionViews(updateTagList: true);

                    if (!(_loaded || IsLoadingInProgress))
                    {
                        await LoadDevices(_siteManager.SelectedSite?.SystemId);
                        HandleOccOpenDevice();
                    }
                }

                if (_siteManager.SelectedSite?.ViewContextType == ViewContexts.LOCAL_NETWORK)
                {
                    DeviceSettingsViewModel.StopSnapshotTimer();
                }

                NotifyPropertyChanged("SiteId");
            }
        }

        private void HandleRefreshStatusChanged()
        {
            _isLoading = _deviceListManager.IsRefreshing;
        }

        /// <summary>
        /// Cancels any earlier load, then refreshes the manager's master lists for the site. The
        /// first page callback switches from the empty views to the master views once. _isLoading
        /// is set here, and only HandleRefreshStatusChanged sets it back when the manager stops
        /// refreshing.
        /// </summary>
        private async Task LoadAvailableDevices(string siteId)
        {
            if (_loadDevicesCancellationToken != null)
            {
                _loadDevicesCancellationToken.Cancel(true);
            }

            CancellationTokenSource myCancellationTokenSource = new CancellationTokenSource();
            _isLoading = true;
            IsLoadingInProgress = true;
            _loadDevicesCancellationToken = myCancellationTokenSource;

            bool waitingToSwitchOnFirstPage = true;
            try
            {
                await _deviceListManager.Refresh(_clientService, _loadDevicesCancellationToken, siteId, DeviceType.ALL_DEVICE_TYPES, (IList<DrareDorDeviceModel> page) =>
                {
                    if (waitingToSwitchOnFirstPage)
                    {
                        SwitchToMasterList();
                    }

                    waitingToSwitchOnFirstPage = false;
                }, true);
            }
            catch (Exception e)
            {
                Log.DebugException("Exception occurred while getting devices", e);
            }
            finally
            {
                // A superseded load skips post-processing, so only the newest load restores
                // selection and clears IsLoadingInProgress.
                if (!myCancellationTokenSource.IsCancellationRequested)
                {
                    ProcessCollectionChanged();
                    IsLoadingInProgress = false;
                }

                if (_loadDevicesCancellationToken == myCancellationTokenSource)
                {
                    _loadDevicesCancellationToken = null;
                }

                myCancellationTokenSource.Dispose();

                // If no page arrived, for example because the load failed or returned nothing, the
                // master views are shown anyway so the tab does not stay on the empty lists.
                if (waitingToSwitchOnFirstPage)
                {
                    SwitchToMasterList();
                }
            }
        }

        /// <summary>
        /// Skipped while loading. A short refresh stops any pending long refresh, and the
        /// commission flags are updated at once. The views are then refreshed through the short or
        /// long delayer, or at once when activateDelayer is false. The quick-select and banner
        /// button states are synced in every case.
        /// </summary>
        private void RefreshCollectionViews(bool updateTagList = false, bool refreshSelection = true, bool shortActionDelayer = true, bool activateDelayer = true)
        {
            if (_isLoading.HasValue && _isLoading.Value)
            {
                return;
            }

            if (shortActionDelayer)
            {
                _refreshCollectionViewLongDelayer.Stop();
            }

            UpdateCommissionOptions();

            if (activateDelayer)
            {
                IActionDelayer iActionDelayer = shortActionDelayer ? _refreshCollectionViewShortDelayer : _refreshCollectionViewLongDelayer;
                iActionDelayer.Execute(async () =>
                {
                    await HandleRefreshCollectionViews(updateTagList, refreshSelection);
                });
            }
            else
            {
                HandleRefreshCollectionViews(updateTagList, refreshSelection).RunAsync();
            }

            UpdateQuickSelectButtonsState();
            UpdateDiscoveryBannerFilterButtons();
        }

        private void UpdateQuickSelectButtonsState()
        {
            QuickSelectCamerasButtonState = DetermineTriStateValue(FilterDevicesInfo.DeviceType, CAMERA_TYPES);
            QuickSelectServersButtonState = DetermineTriStateValue(FilterDevicesInfo.DeviceType, SERVER_TYPES);
            QuickSelectRecordersButtonState = DetermineTriStateValue(FilterDevicesInfo.DeviceType, RECORDER_TYPES);
            QuickSelectOtherButtonState = DetermineTriStateValue(FilterDevicesInfo.DeviceType, OTHER_TYPES);
        }

        private void UpdateDiscoveryBannerFilterButtons()
        {
            IsDiscoveryDeviceFoundFilterChecked = FilterDevicesInfo.DiscoveryStatus == DiscoveryStatus.FOUND;
            IsDiscoveryDeviceInitializedFilterChecked = FilterDevicesInfo.DiscoveryStatus == DiscoveryStatus.INITIALIZED;
            IsDiscoveryDeviceWithErrorsFilterChecked = FilterDevicesInfo.DiscoveryStatus == DiscoveryStatus.WITH_ERRORS;
        }

        /// <summary>
        /// For a mask with bits A and B, a filter with neither bit gives false, a filter with only
        /// A gives null, and a filter with both gives true.
        /// </summary>
        private bool? DetermineTriStateValue(DeviceType selectedTypes, DeviceType allTypes)
        {
            DeviceType commonBits = selectedTypes & allTypes;

            if (commonBits == DeviceType.UNKNOWN)
            {
                return false; // No "one" types included.  Checkbox - Unchecked.
            }

            if (commonBits == allTypes)
            {
                return true; // All "one" types included.  Checkbox - Checked.
            }

            return null; // Neither.  All devices are not selected.  Some are.  Checkbox - Some.
        }

        /// <summary>
        /// Checks the loading flag again because a delayed call can run after a new load has begun.
        /// The selection is captured before the views re-filter, only the current view is
        /// refreshed, and RefreshSelection then drops items that no longer pass the filter.
        /// </summary>
        private async Task HandleRefreshCollectionViews(bool updateTagList, bool allowUpdatingSelection)
        {
            if (_isLoading.HasValue && _isLoading.Value)
            {
                return;
            }

            _selectFirstItem = allowUpdatingSelection;

            IList selectedItems = SelectedItems;

            if (updateTagList)
            {
                await _tagFilterHelper.Refresh(FilterDevicesInfo.SelectedTags, FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.DATASOURCES);
            }

            switch (FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DATASOURCES:
                    DataSourcesCollectionView.Refresh();
                    break;
                case DeviceTabDisplayType.DEVICE_IO:
                    DeviceIOsCollectionView.Refresh();
                    break;
                case DeviceTabDisplayType.ACCESS_POINTS:
                    AccessPointsCollectionView.Refresh();
                    break;
                case DeviceTabDisplayType.DEVICES:
                default:
                    // The custom sort is told the current site before re-sorting, and driver names
                    // are filled in, so both are current when the devices view refreshes.
                    if (_devicesView?.CustomSort != null && _devicesView.CustomSort is AddedCommissionedComparer)
                    {
                        (_devicesView.CustomSort as AddedCommissionedComparer).SelectedSiteId = SiteId;
                    }
                    UpdateDeviceDrivers();

                    DevicesDetailsCollectionView.Refresh();
                    break;
            }

            RefreshSelection(selectedItems, allowUpdatingSelection);
        }

        /// <summary>
        /// Carries the selection across a display type change: the old view's selection is mapped
        /// to devices, and those devices to items of the new type. For example, selected data
        /// sources of device D become D's alarm inputs and relay outputs in the device I/O view.
        /// </summary>
        private void TypeToDisplayChanged()
        {
            DeviceTabDisplayType originalType = _lastTypeSelected;
            _lastTypeSelected = FilterDevicesInfo.TypeToDisplay;
            UpdateFilterTextTooltip();

            List<DrareDorDeviceModel> devicesMatchingSelectedItems;
            switch (originalType)
            {
                case DeviceTabDisplayType.DATASOURCES:
                    devicesMatchingSelectedItems = GetDevicesOfSelectedDataSources();
                    break;

                case DeviceTabDisplayType.DEVICE_IO:
                    devicesMatchingSelectedItems = GetDevicesOfSelectedDeviceIOs();
                    break;

                case DeviceTabDisplayType.ACCESS_POINTS:
                    devicesMatchingSelectedItems = GetDevicesOfSelectedAccessPoints();
                    break;

                case DeviceTabDisplayType.DEVICES:
                default:
                    devicesMatchingSelectedItems = SelectedDevices?.OfType<DrareDorDeviceModel>().ToList() ?? new List<DrareDorDeviceModel>();
                    break;
            }

            // An empty mapped selection leaves the new view's selection as it is and only syncs
            // the settings panel.
            if (devicesMatchingSelectedItems.Count == 0)
            {
                UpdateDeviceSettingsSelectedItems();
                return;
            }

            switch (FilterDevicesInfo.TypeToDisplay)
            {
                case DeviceTabDisplayType.DATASOURCES:
                    // The new view is refreshed before the lookup because the I/O and access point
                    // filters reject everything unless their view is shown, so before the refresh
                    // the view could be empty.
                    DataSourcesCollectionView.Refresh();
                    SelectedDataSources = GetDataSourcesFromDevices(devicesMatchingSelectedItems);
                    break;

                case DeviceTabDisplayType.DEVICE_IO:
                    DeviceIOsCollectionView.Refresh();
                    SelectedDeviceIOs = GetDeviceIOsFromDevices(devicesMatchingSelectedItems);
                    break;

                case DeviceTabDisplayType.ACCESS_POINTS:
                    AccessPointsCollectionView.Refresh();
                    SelectedAccessPoints = GetAccessPointsFromDevices(devicesMatchingSelectedItems);
                    break;

                case DeviceTabDisplayType.DEVICES:
                default:
                    DevicesDetailsCollectionView.Refresh();
                    SelectedDevices = devicesMatchingSelectedItems;
                    break;
            }
        }

        /// <summary>
        /// Returns the items of the data sources view whose IDs match the devices' data sources;
        /// data sources filtered out of the view are skipped.
        /// </summary>
        private List<DrareDorDataSourceModel> GetDataSourcesFromDevices(List<DrareDorDeviceModel> devices)
        {
            var dataSources = new List<DrareDorDataSourceModel>();
            foreach (DrareDorDeviceModel device in devices)
            {
                foreach (var dataSource in device.DataSources.OfType<DrareDorDataSourceModel>())
                {
                    var newDataSource = DataSourcesCollectionView.OfType<DrareDorDataSourceModel>().ToList().FirstOrDefault(d => d.ID == dataSource.ID);
                    if (newDataSource != null)
                    {
                        dataSources.Add(newDataSource);
                    }
                }
            }

            return dataSources;
        }

        /// <summary>
        /// Collects the alarm inputs and relay outputs that are in the device I/O view, matched by
        /// Id, keeping the order of the devices.
        /// </summary>
        private List<ISourceTag> GetDeviceIOsFromDevices(List<DrareDorDeviceModel> devices)
        {
            var deviceIOs = new List<ISourceTag>();

            foreach (DrareDorDeviceModel device in devices)
            {
                foreach (var alarm in device.AlarmInputs.OfType<DrareDorAlarmInputModel>())
                {
                    var newAlarm = DeviceIOsCollectionView.OfType<DrareDorAlarmInputModel>().ToList().FirstOrDefault(d => d.Id == alarm.Id);
                    if (newAlarm != null)
                    {
                        deviceIOs.Add((ISourceTag)newAlarm);
                    }
                }

                foreach (var relay in device.RelayOutputs.OfType<DrareDorRelayOutputModel>())
                {
                    var newRelay = DeviceIOsCollectionView.OfType<DrareDorRelayOutputModel>().ToList().FirstOrDefault(d => d.Id == relay.Id);
                    if (newRelay != null)
                    {
                        deviceIOs.Add((ISourceTag)newRelay);
                    }
                }
            }

            return deviceIOs;
        }

        /// <summary>
        /// Devices with a null AccessPoints list contribute nothing; matches are made by ID against
        /// the access points view.
        /// </summary>
        private List<DrareDorAccessPointModel> GetAccessPointsFromDevices(List<DrareDorDeviceModel> devices)
        {
            List<DrareDorAccessPointModel> accessPoints = new List<DrareDorAccessPointModel>();
            foreach (DrareDorDeviceModel device in devices)
            {
                if (device.AccessPoints != null)
                {
                    foreach (var accessPoint in device.AccessPoints)
                    {
                        var newAccessPoint = AccessPointsCollectionView.OfType<DrareDorAccessPointModel>().ToList().FirstOrDefault(d => d.ID == accessPoint.ID);

                        if (newAccessPoint != null)
                        {
                            accessPoints.Add(newAccessPoint);
                        }
                    }
                }
            }

            return accessPoints;
        }

        /// <summary>
        /// Returns an empty list and syncs the settings panel when no data source is selected;
        /// otherwise returns the devices of the selected data sources.
        /// </summary>
        private List<DrareDorDeviceModel> GetDevicesMatchingSelectedDataSources()
        {
            if ((SelectedDataSources?.Count ?? 0) == 0)
            {
                UpdateDeviceSettingsSelectedItems();
                return new List<DrareDorDeviceModel>();
            }

            List<DrareDorDeviceModel> devicesOfSelectedDataSources = GetDevicesOfSelectedDataSources();

            return devicesOfSelectedDataSources;
        }

        private List<DrareDorDeviceModel> GetDevicesMatchingSelectedDeviceIo()
        {
            if ((SelectedDeviceIOs?.Count ?? 0) == 0)
            {
                UpdateDeviceSettingsSelectedItems();
                return new List<DrareDorDeviceModel>();
            }

            List<DrareDorDeviceModel> devicesOfSelectedDataSources = GetDevicesOfSelectedDeviceIOs();

            return devicesOfSelectedDataSources;
        }

        /// <summary>
        /// Gets a list of the <see cref="DrareDorDeviceModel"/> that the selected <see cref="DataSources"/> is part of.
        /// </summary>
        /// <returns>The list of the <see cref="DrareDorDeviceModel"/> that the selected <see cref="DataSources"/> is part of.</returns>
        private List<DrareDorDeviceModel> GetDevicesOfSelectedDataSources()
        {
            var deviceDetailsList = new List<DrareDorDeviceModel>();
            if (SelectedDataSources != null)
            {
                foreach (DrareDorDataSourceModel dataSource in SelectedDataSources.OfType<DrareDorDataSourceModel>())
                {
                    if (dataSource.DeviceDetails != null)
                    {
                        // The device is taken from the devices view, so a device that is filtered
                        // out there is skipped, and the ID check adds each device only once.
                        var selectedDevice = DevicesDetailsCollectionView.OfType<DrareDorDeviceModel>().ToList().FirstOrDefault(d => d.ID == dataSource.DeviceDetails.ID);
                        if (selectedDevice != null && !deviceDetailsList.Any(d => d.ID == selectedDevice.ID))
                        {
                            deviceDetailsList.Add(selectedDevice);
                        }
                    }
                }
            }

            return deviceDetailsList;
        }

        private List<DrareDorDeviceModel> GetDevicesOfSelectedDeviceIOs()
        {
            var deviceDetailsList = new List<DrareDorDeviceModel>();
            if (SelectedDeviceIOs != null)
            {
                foreach (ISourceTag deviceIO in SelectedDeviceIOs.OfType<ISourceTag>())
                {
                    if (deviceIO is IDeviceIo)
                    {
                        // The device is found by matching the I/O item's device DeviceID against
                        // ID in the devices view.
                        string dioId = (deviceIO as IDeviceIo).Device.DeviceID;

                        var selectedDevice = DevicesDetailsCollectionView.OfType<DrareDorDeviceModel>().ToList().FirstOrDefault(d => d.ID == dioId);
                        if (selectedDevice != null && !deviceDetailsList.Any(d => d.ID == selectedDevice.ID))
                        {
                            deviceDetailsList.Add(selectedDevice);
                        }
                    }
                }
            }

            return deviceDetailsList;
        }

        private List<DrareDorDeviceModel> GetDevicesOfSelectedAccessPoints()
        {
            List<DrareDorDeviceModel> deviceDetailsList = new List<DrareDorDeviceModel>();

            if (SelectedAccessPoints == null)
            {
                return deviceDetailsList;
            }

            foreach (DrareDorAccessPointModel accessPoint in SelectedAccessPoints)
            {
                // Access points with no device are skipped; the rest are matched by device ID
                // against the devices view, and each device is added once.
                if (accessPoint.Device == null)
                {
                    continue;
                }

                DrareDorDeviceModel deviceDetails = DevicesDetailsCollectionView.OfType<DrareDorDeviceModel>().ToList().FirstOrDefault(d => d.ID == accessPoint.Device.ID);
                if (deviceDetails != null && !deviceDetailsList.Any(d => d.ID == deviceDetails.ID))
                {
                    deviceDetailsList.Add(deviceDetails);
                }
            }

            return deviceDetailsList;
        }

        /// <summary>
        /// Applies the shared checks in order: type, state, site, show list, tags, commission,
        /// authentication, discovery and then text. Every view's filter goes through here, with the
        /// item's own ID, name and number as extra fields for the text match.
        /// </summary>
        private bool DeviceFilter(DrareDorDeviceModel deviceDetails, string optionalId = null, string optionalName = null, int? optionalNumber = null)
        {
            if (deviceDetails == null)
            {
                return false;
            }

            bool passesFilter = FilterByDeviceType(deviceDetails);
            if (!passesFilter)
            {
                return false;
            }

            if (FilterDevicesInfo.DeviceState != DeviceState.ALL_DEVICE_STATES)
            {
                // For a device on the selected system the site state is used instead of the device
                // state. An inconsistent ID forces the Authentication state, so such devices
                // appear under that state filter.
                DeviceState devicesState = IsVxSystemSelected && deviceDetails.SiteId == SiteId ? deviceDetails.DeviceSiteState : deviceDetails.DeviceState;
                devicesState = !deviceDetails.IsIdInconsistent ? devicesState : DeviceState.Authentication;

                if ((FilterDevicesInfo.DeviceState & devicesState) == DeviceState.UNKNOWN)
                {
                    return false;
                }
            }

            passesFilter = SiteId.Equals(deviceDetails.SiteId) || deviceDetails.LocallyDiscovered;
            if (!passesFilter)
            {
                return false;
            }

            passesFilter = FilterDevicesByShowList(deviceDetails);
            if (!passesFilter)
            {
                return false;
            }

            // In the data sources view tags are checked per data source by the caller, so the
            // device-level tag check is skipped here.
            if (FilterDevicesInfo.TypeToDisplay != DeviceTabDisplayType.DATASOURCES)
            {
                passesFilter = _tagFilterHelper.FilterDevicePredicate(deviceDetails);
                if (!passesFilter)
                {
                    return false;
                }
            }

            passesFilter = FilterDevicesByCommissionStatus(deviceDetails);
            if (!passesFilter)
            {
                return false;
            }

            passesFilter = FilterDevicesByAuthenticationStatus(deviceDetails);
            if (!passesFilter)
            {
                return false;
            }

            passesFilter = FilterDevicesByDiscoveryStatus(deviceDetails);
            if (!passesFilter)
            {
                return false;
            }

            // No filter text means show all devices.
            passesFilter = string.IsNullOrEmpty(FilterDevicesInfo.FilterText)
                 || FilterDevicesInfo.FilterText.HasValue()
                 || FilterDevicesInfo.FilterText.Equals("^")
                 || FilterDevicesInfo.FilterText.Equals("^.")
                 || FilterDevicesInfo.FilterText.Equals("^.*")
                 || FilterDevicesInfo.FilterText.Equals(".")
                 || FilterDevicesInfo.FilterText.Equals(".*");
            if (!passesFilter)
            {
                return false;
            }

            // A regular expression, when the filter provides one, is tried against every listed
            // field and the device must match at least one of them; the date added is matched as a
            // formatted string.
            if (FilterDevicesInfo.RegExp != null)
            {
                if (!(FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.Name ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(optionalName ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.Hostname ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.IPAddress ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.DeviceID ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.Model ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.SN ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.SWVersion ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.Vendor ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(deviceDetails?.MacAddress ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(_dateTimeHelper.GetDateTimeString(deviceDetails.DateAdded)) ||
                      FilterDevicesInfo.RegExp.IsMatch(optionalId ?? "") ||
                      FilterDevicesInfo.RegExp.IsMatch(optionalNumber?.ToString() ?? "")))
                {
                    return false;
                }
            }
            else
            {
                // A special camera number filter matches only numbers: the item's own number and,
                // in the devices view, the number of any of the device's data sources.
                if (FilterDevicesInfo.IsSpecialCameraNumberFilterText)
                {
                    bool devicePassedFilter = FilterByField(optionalNumber?.ToString() ?? "");
                    if (FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.DEVICES)
                    {
                        foreach (DrareDorDataSourceModel dataSource in deviceDetails.DataSources)
                        {
                            devicePassedFilter = devicePassedFilter || FilterByField(dataSource.Number?.ToString() ?? "");
                        }
                    }

                    if (!devicePassedFilter)
                    {
                        return false;
                    }
                }
                else
                {
                    // Plain text passes when it is blank or is a substring of any listed field;
                    // the MAC address is searched only when the client is not managing a site.
                    if (!(string.IsNullOrWhiteSpace(FilterDevicesInfo.FilterText) ||
                          string.IsNullOrEmpty(FilterDevicesInfo.FilterText.Trim()) ||
                          FilterByField(deviceDetails.Name) ||
                          FilterByField(optionalName) ||
                          FilterByField(deviceDetails.Hostname) ||
                          FilterByField(deviceDetails.IPAddress) ||
                          FilterByField(deviceDetails.DeviceID) ||
                          FilterByField(deviceDetails.Model) ||
                          FilterByField(deviceDetails.SN) ||
                          FilterByField(deviceDetails.SWVersion) ||
                          FilterByField(deviceDetails.Vendor) ||
                          FilterByField(optionalId) ||
                          FilterByField(optionalNumber?.ToString() ?? "") ||
                          (!_clientService.IsManagingVxSite && FilterByField(deviceDetails.MacAddress)) ||
                          (deviceDetails.DateAdded != null && FilterByField(_dateTimeHelper.GetDateTimeString(deviceDetails.DateAdded)))))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private void ExecuteReplaceDeviceCommand(DrareDorDeviceModel device)
        {
            _windowMgr.ShowReplaceDeviceDialog(device);
        }

        /// <summary>
        /// Replace is offered only when the client implements ISerenityClientService at version 53
        /// or later, a single device in the Authentication site state is targeted in the devices
        /// view on a selected system, and no discovery is running.
        /// </summary>
        private bool CanExecuteReplaceDeviceCommand(DrareDorDeviceModel device)
        {
            return _clientService is ISerenityClientService serenity
                && device != null
                && device.DeviceSiteState == DeviceState.Authentication
                && FilterDevicesInfo.TypeToDisplay == DeviceTabDisplayType.DEVICES
                && _siteManager.IsVxSystemSelected
                && serenity.IsSerenityVersionAtLeast(SerConstants.SERENITY_VERSION_53)
                && !IsDiscoveringDevices;
        }

        /// <summary>
        /// Copies a pushed or fetched discovery status into the banner properties; the start time
        /// is converted to local time, and a null start time stays null.
        /// </summary>
        private void UpdateDiscoverModelProperties(DiscoverModel model)
        {
            DevicesFoundCount = model.TotalDiscovered;
            DevicesInitializedCount = model.TotalInitialized;
            DevicesWithErrorsCount = model.TotalFailedToInitialize;
            IsDiscoveringDevices = model.IsDiscovering;
            IsInitializingDevices = model.IsInitializing;
            DeviceDiscoverStartTime = model.Initiated?.ToLocalTime();
        }

        /// <summary>
        /// All flags start false, so a new instance means every saved state is still pending;
        /// AllRestored checks the display type, device, data source and device I/O flags.
        /// </summary>
        private class StatesRestoredModel
        {
            public bool TypeToDisplayRestored { get; set; }

            public bool SelectedDevicesRestored { get; set; }

            public bool SelectedDataSourcesRestored { get; set; }

            public bool SelectedDeviceIOsRestored { get; set; }

            public bool SelectedAccessPointsRestored { get; set; }

            public bool AllRestored => TypeToDisplayRestored && SelectedDevicesRestored && SelectedDataSourcesRestored && SelectedDeviceIOsRestored;
        }
    }
}
