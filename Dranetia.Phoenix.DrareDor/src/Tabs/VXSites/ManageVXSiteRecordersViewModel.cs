/*
 * Drives a tab that lists a VX site's commissioned recorders and shows every commissioned data
 * source as a checkable row, marked when it is assigned to the selected recorder. It sends assign
 * and unassign requests through the client service and edits the selected recorder's storage
 * configuration. Site and tab changes, seen through property observers, lead either to ReloadView,
 * which loads recorders, then data sources, then the assigned list, or to ClearView, which empties
 * them. Selecting a recorder bumps a token under _lock, and ExecuteSelectedRecorderChanged then
 * waits for the busy flags to clear before loading that recorder's assignments and configuration.
 * Filter and tag changes re-run the view filter or reload the data source list, and each
 * assignment change updates rows up front before reloading the assigned list.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using Dranetia.Phoenix.Common;
using Dranetia.Phoenix.Common.Commands;
using Dranetia.Phoenix.Common.Dialogs;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Interfaces;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.Common.Windows;
using Dranetia.Phoenix.DrareDor.Collections;
using Dranetia.Phoenix.DrareDor.MainWindow;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices;
using Dranetia.Serenity.Utils;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Data;

namespace Dranetia.Phoenix.DrareDor.Tabs.VXSites
{
    public class ManageVXSiteRecordersViewModel : TabViewModelBase
    {
        /// <summary>
        /// Used in two ways: as the lowest backfill interval in minutes when a loaded gap filler
        /// interval rounds down to zero, and as the starting value when the pruning threshold or
        /// retention limit is switched on while its value is 0.
        /// </summary>
        private const int MINIMUM_GAP_FILLER_INTERVAL = 1;
        /// <summary>
        /// Converts between the minute value bound to the backfill picker and GapFillerInterval,
        /// which the configuration holds in seconds. For example, 5 minutes is stored as 300 and a
        /// stored 600 is shown as 10.
        /// </summary>
        private const int SECONDS_PER_MINUTE = 60;
        /// <summary>
        /// Written into the configuration at save time when IsPruningThresholdSet is off, so an
        /// unchecked option is sent as 0 whatever the slider last showed.
        /// </summary>
        public const int DEFAULT_PRUNING_THRESHOLD = 0;
        /// <summary>
        /// Written into the configuration at save time when IsRetentionLimitSet is off; as the
        /// comment above MaxPruningThreshold notes, the recorder reads 0 as no limit.
        /// </summary>
        public const int DEFAULT_RETENTION_LIMIT = 0;

        #region Public Properties
        #region Commands
        /// <summary>
        /// Its can-execute check needs the selected site to be in the VX site context and this tab
        /// to be the selected one. Loading is driven by the site and tab observers wired in the
        /// constructor.
        /// </summary>
        public RelayCommand LoadCommand { get; private set; }
        /// <summary>
        /// Takes the data source model from the assigned list and removes it from whichever
        /// recorder is selected when the command runs.
        /// </summary>
        public RelayCommand<DrareDorDataSourceModel> UnassignDeviceCommand { get; private set; }
        /// <summary>
        /// Receives the row whose checkbox changed. The row's IsSelected is read as the requested
        /// state: true assigns, false unassigns.
        /// </summary>
        public RelayCommand<SelectionItem<DrareDorDataSourceModel>> AssignUnassignDeviceCommand { get; private set; }
        /// <summary>
        /// The parameter picks the bulk action: true assigns every shown, editable, unchecked row,
        /// and false removes every shown, editable, checked row, each after a Yes/No confirmation.
        /// </summary>
        public RelayCommand<bool> AssignUnassignDevicesCommand { get; private set; }
        public RelayCommand EditRecorderConfigurationCommand { get; private set; }
        public RelayCommand ClearAllDataSourceFilterCommand { get; private set; }
        public RelayCommand OpenVxSiteInBrowserCommand { get; private set; }

        /// <summary>
        /// Both commands take the configuration window as ICloseable so they can close it
        /// themselves. Save leaves the window open when the server rejects the change.
        /// </summary>
        public IAsyncCommand SetRecorderConfigurationCommand { get; private set; }
        public IAsyncCommand CancelConfigVxStorageCommand { get; private set; }
        #endregion
        /// <summary>
        /// Evaluated against the connected server's version on every read rather than cached.
        /// </summary>
        public bool IsMaxBitrateConfigurable
        {
            get { return _serClient.IsSerenityVersionAtLeast(Serenity.Resources.SerConstants.SERENITY_VERSION_54); }
        }

        /// <summary>
        /// Like IsMaxBitrateConfigurable, this is re-evaluated on each read from the server version
        /// check.
        /// </summary>
        public bool IsPruningThresholdSupported
        {
            get { return _serClient.IsSerenityVersionAtLeast(Serenity.Resources.SerConstants.SERENITY_VERSION_58); }
        }

        /// <summary>
        /// Mirrors the max bitrate check, so advanced options appear on exactly the same server
        /// versions as the bitrate setting.
        /// </summary>
        public bool IsAdvancedOptionsConfigurable
        {
            get { return IsMaxBitrateConfigurable; }
        }

        public List<string> FeatureToggles
        {
            get { return _appEnvironment.FeatureToggles; }
        }

        private bool _isSelectedStorageReadonly;
        /// <summary>
        /// Starts as the VX Pro result in OnActivated, then is overwritten for each recorder by the
        /// read-only query in GetAllDeviceConfigDetails.
        /// </summary>
        public bool IsSelectedStorageReadOnly
        {
            get { return _isSelectedStorageReadonly; }
            set { Set(ref _isSelectedStorageReadonly, value); }
        }

        private bool _isSystemVxPro;
        public bool IsSystemVxPro
        {
            get
            {
                return _isSystemVxPro;
            }
            set
            {
                Set(() => IsSystemVxPro, ref _isSystemVxPro, value);
            }
        }
      
        public bool IsDiscoveringDevices
        {
            get { return false; }
        }

        public bool IsDisplayingRecordingTab
        {
            get { return true; }
        }

        /// <summary>
        /// Prefers Name and falls back to DisplayName when Name is blank, giving an empty string
        /// when no recorder is selected. For example, Name "  " with DisplayName "Rec-2" yields
        /// "Rec-2". The SelectedDevice setter raises this property.
        /// </summary>
        public string AssignedToDeviceHeader
        {
            get
            {
                String result = String.Empty;
                DrareDorDataStorageModel item = SelectedDevice;

                if(item != null)
                {
                    if(!String.IsNullOrWhiteSpace(item.Name))
                    {
                        result = item.Name;
                    }
                    else
                    {
                        result = item.DisplayName;
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Null until the first LoadDataStorages call, which replaces it with a new view over
        /// _recorders on every load, so bindings are notified through "DevicesView".
        /// </summary>
        public ICollectionView DevicesView { get { return _dataStoragesView; } }

        public DrareDorDataStorageModel SelectedDevice
        {
            get
            {
                return _selectedDevice;
            }
            // Raising CanUpdate, IsAllDataSourcesAssignedEnabled and AssignedToDeviceHeader keeps
            // controls in step at once. Loading the new recorder's assignments happens later,
            // through the SelectedDevice observer registered in the constructor.
            set
            {
                if (Set(ref _selectedDevice, value))
                {
                    NotifyPropertyChanged("CanUpdate");
                    NotifyPropertyChanged("IsAllDataSourcesAssignedEnabled");
                    NotifyPropertyChanged("AssignedToDeviceHeader");
                }
            }
        }

        /// <summary>
        /// Holds the models the server reports as assigned to the selected recorder. Rows are
        /// checked by comparing their ID against this list in UpdateSelection, and
        /// LoadAssignedDataSources syncs it in place.
        /// </summary>
        public ObservableCollection<DrareDorDataSourceModel> AssignedDataSources
        {
            get { return _assignedDataSources; }
            set { Set(ref _assignedDataSources, value); }
        }

        /// <summary>
        /// One selection row per commissioned data source from the last load. LoadDataSourcesList
        /// and ClearView clear and refill this same instance, which keeps DataSourcesView, built
        /// over it on first read, pointing at the live rows.
        /// </summary>
        public ObservableCollection<SelectionItem<DrareDorDataSourceModel>> DataSourcesList
        {
            get { return _dataSourcesList; }
            set { Set(ref _dataSourcesList, value); }
        }

        /// <summary>
        /// Created lazily over the current list on first access and sorted by the element's Name.
        /// Its Filter predicate is installed by ApplyDataSourceFilter, and Refresh re-runs it.
        /// </summary>
        public CollectionView DataSourcesView
        {
            get
            {
                if(_dataSourcesView == null)
                {
                    _dataSourcesView = new ListCollectionView(_dataSourcesList);
                    _dataSourcesView.SortDescriptions.Add(new SortDescription("Element.Name", ListSortDirection.Ascending));
                }

                return _dataSourcesView;
            }
        }

        /// <summary>
        /// Snapshot of the rows that pass the current filter, in list order rather than sorted
        /// order. List.FindAll needs a predicate, so this relies on ApplyDataSourceFilter having
        /// set the view's Filter.
        /// </summary>
        public IEnumerable<SelectionItem<DrareDorDataSourceModel>> ShownDataSources
        {
            get { return _dataSourcesList.ToList().FindAll(DataSourcesView.Filter); }
        }

        private string _selectionText;
        public string SelectionText
        {
            get { return _selectionText; }
            set { Set(ref _selectionText, value); }
        }

        private FilterDataSourceViewModel _filterDataSourceViewModel;
        public FilterDataSourceViewModel FilterDataSourceInfo
        {
            get
            {
                return _filterDataSourceViewModel;
            }
            set
            {
                Set(() => FilterDataSourceInfo, ref _filterDataSourceViewModel, value);
            }
        }

        private string _filterStatusText;
        public string FilterStatusText
        {
            get { return _filterStatusText; }
            set { Set(ref _filterStatusText, value); }
        }

        private string _rowCountStatusText;
        public string RowCountStatusText
        {
            get { return _rowCountStatusText; }
            set { Set(ref _rowCountStatusText, value); }
        }

        private string _selectionStatusText;
        public string SelectionStatusText
        {
            get { return _selectionStatusText; }
            set { Set(ref _selectionStatusText, value); }
        }

        private bool _isLoadingDevices;
        /// <summary>
        /// Bound while LoadDataStorages runs and cleared in its finally block even when the fetch
        /// throws.
        /// </summary>
        public bool IsLoadingDevices
        {
            get { return _isLoadingDevices; }
            set { Set(ref _isLoadingDevices, value); }
        }

        private bool _isLoadingAssignedDataSources;
        public bool IsLoadingAssignedDataSources
        {
            get { return _isLoadingAssignedDataSources; }
            // While SelectedTagsChanged is running, every change is ignored, so the flag keeps its
            // value from before the tag reload. AcquireSelectedRecorderChangedLock checks
            // _isFilteringDataSourcesByTags separately to cover that window.
            set
            {
                if (_isLoadingAssignedDataSources != value && !_isFilteringDataSourcesByTags)
                {
                    _isLoadingAssignedDataSources = value;

                    NotifyPropertyChanged("IsLoadingAssignedDataSources");
                    NotifyPropertyChanged("IsAllDataSourcesAssignedEnabled");
                }
            }
        }

        /// <summary>
        /// Acts as the claim flag for recorder switching. AcquireSelectedRecorderChangedLock sets
        /// it inside _lock, and ExecuteSelectedRecorderChanged clears it in its finally block.
        /// </summary>
        public bool IsProcessingSelectedRecorderChanged
        {
            get { return _isProcessingSelectedRecorderChanged; }
            set { Set(ref _isProcessingSelectedRecorderChanged, value); }
        }

        private bool _isLoadingDataSources;
        /// <summary>
        /// LoadDataSourcesList and RefreshCollectionViews each remember its prior value and restore
        /// that rather than forcing false, so a refresh that overlaps a load does not clear the
        /// load's indicator.
        /// </summary>
        public bool IsLoadingDataSources
        {
            get { return _isLoadingDataSources; }
            set { Set(ref _isLoadingDataSources, value); }
        }

        /// <summary>
        /// True for the whole of SelectedTagsChanged; it blocks changes to
        /// IsLoadingAssignedDataSources and holds back recorder switches until the tag reload ends.
        /// </summary>
        private bool _isFilteringDataSourcesByTags;

        /// <summary>
        /// Delegates to CanUpdateDataStorage, so no recorder, a failover recorder or an UNDEFINED
        /// storage type all make the selection read-only.
        /// </summary>
        public bool CanUpdate { get { return CanUpdateDataStorage(SelectedDevice); } }

        /// <summary>
        /// Computed by RefreshFilterAndSelectionStatus and flipped back by
        /// ExecuteAssignUnassignDevicesCommand when the user declines the confirmation.
        /// </summary>
        public bool IsAllDataSourcesAssigned
        {
            get { return _isAllDataSourcesAssigned; }
            set { Set(ref _isAllDataSourcesAssigned, value); }
        }

        /// <summary>
        /// Requires an updatable recorder, at least one row passing the filter and no assignment
        /// load in progress. The SelectedDevice, IsLoadingAssignedDataSources and status refresh
        /// code raise it because it has no backing field.
        /// </summary>
        public bool IsAllDataSourcesAssignedEnabled
        {
            get { return CanUpdate && DataSourcesView.Count != 0 && !IsLoadingAssignedDataSources; }
        }

        public bool ShowEmptyView
        {
            get { return _showEmptyView; }
            set { Set(ref _showEmptyView, value); }
        }

        public string SiteIPAddress
        {
            get { return _siteManager.SelectedSite?.Address ?? string.Empty; }
        }

        /// <summary>
        /// Hidden when there is no site manager as well as when the recorder view permission is
        /// missing.
        /// </summary>
        public override bool ShowTab => _siteManager?.HasRecorderTabViewPermission ?? false;

        // The maximum value the pruning theshold can be set to is the value
        // of the retention limit field, but only if that value is greater than
        // 0.  This is because that's how the recorder interprets a value of 0
        // for the retention limit field, as no retention limit.  Therefore, if
        // there is no retention limit set and the retention limit is 0, use a 
        // value (9999) for this max that is greater than will ever be reached, 
        // since it will be displayed in a slider.
        public int MaxPruningThreshold
        {
            // The cap also depends on IsRetentionLimitSet. For example, RetentionLimit 30 with the
            // flag on gives 30, while the same 30 with the flag off gives 9999.
            get { return IsRetentionLimitGreaterThanZero ? RetentionLimit : 9999; }
        }

        private bool IsRetentionLimitGreaterThanZero
        {
            get { return IsRetentionLimitSet && RetentionLimit > 0;  }
        }

        public int RetentionLimit
        {
            // Reads 0 when no configuration is loaded, for example right after LoadDataStorages
            // nulls it.
            get { return ConfigVxStorage?.RetentionLimit ?? 0; }
            // Does nothing without a loaded configuration. It raises MaxPruningThreshold because
            // the slider cap follows this value.
            set
            {
                ConfigVxStorageModel config = ConfigVxStorage;
                if (config != null)
                {
                    config.RetentionLimit = value;
                    NotifyPropertyChanged("RetentionLimit");
                    NotifyPropertyChanged("MaxPruningThreshold");
                }
            }
        }

        public int PruningThreshold
        {
            get { return ConfigVxStorage?.PruningThreshold ?? 0; }
            // Clamps to the retention limit only while that limit is active. For example, with a
            // limit of 20, setting 35 stores 20; with the limit unchecked, 35 is stored as is.
            set
            {
                ConfigVxStorageModel config = ConfigVxStorage;
                if(config != null)
                {
                    if (IsRetentionLimitGreaterThanZero && value > RetentionLimit)
                    {
                        value = RetentionLimit;
                    }

                    config.PruningThreshold = value;
                    NotifyPropertyChanged("PruningThreshold");
                }
            }
        }

        public bool IsPruningThresholdSet
        {
            get { return _isPruningThresholdSet; }
            // Switching on with a threshold of 0 first seeds the minimum of 1, so an enabled
            // option never starts at "no threshold". Switching off leaves the value alone; it is
            // zeroed only at save time.
            set
            {
                if (value && PruningThreshold == 0)
                {
                    PruningThreshold = MINIMUM_GAP_FILLER_INTERVAL;
                }

                Set(ref _isPruningThresholdSet, value);
            }
        }

        public bool IsRetentionLimitSet
        {
            get { return _isRetentionLimitSet; }
            // The value is seeded before the flag flips, and MaxPruningThreshold is raised only
            // after the flag changes, because the cap reads both. Turning the flag off leaves
            // RetentionLimit as it was until save zeroes it.
            set
            {
                if(value && RetentionLimit == 0)
                {
                    RetentionLimit = MINIMUM_GAP_FILLER_INTERVAL;
                }

                if (Set(ref _isRetentionLimitSet, value))
                {
                    NotifyPropertyChanged("MaxPruningThreshold");
                }
            }
        }

        public ConfigVxStorageModel ConfigVxStorage
        {
            get { return _configVxStorageModel; }
            // Raises the three numeric properties that read through the model.
            // GetAllDeviceConfigDetails writes the field directly and raises "ConfigVxStorage"
            // itself once the model is filled in.
            set
            {
                if (Set(ref _configVxStorageModel, value))
                {
                    NotifyPropertyChanged("RetentionLimit");
                    NotifyPropertyChanged("PruningThreshold");
                    NotifyPropertyChanged("MaxPruningThreshold");
                }
            }
        }

        /// <summary>
        /// True while a save is in flight; it disables the save command and holds back recorder
        /// switches in AcquireSelectedRecorderChangedLock.
        /// </summary>
        public bool IsVxStorageConfigurationProcess
        {
            get { return _isVxStorageConfigurationProcess; }
            set { Set(ref _isVxStorageConfigurationProcess, value); }
        }

        /// <summary>
        /// Set for the duration of GetAllDeviceConfigDetails, including when it throws.
        /// </summary>
        public bool IsLoadingRecorderConfiguration
        {
            get { return _isLoadingRecorderConfiguration; }
            set { Set(ref _isLoadingRecorderConfiguration, value); }
        }

        /// <summary>
        /// Holds minutes; a change writes seconds into the configuration, for example 4 becomes
        /// 240. A changed value needs ConfigVxStorage to be loaded. GetAllDeviceConfigDetails sets
        /// the field directly, so loading never writes back into the model.
        /// </summary>
        public int SelectedBackfillInterval
        {
            get { return _selectedBackfillInterval; }
            set
            {
                if (Set(ref _selectedBackfillInterval, value))
                {
                    ConfigVxStorage.GapFillerInterval = _selectedBackfillInterval * SECONDS_PER_MINUTE;
                }
            }
        }

        /// <summary>
        /// Choices for the backfill picker, in minutes, since the selected value is multiplied by
        /// SECONDS_PER_MINUTE.
        /// </summary>
        public List<int> BackfillIntervals
        {
            get { return _backfillIntervals; }
        }

        public List<int> BackfillAttempts
        {
            get { return _backfillAttempts; }
        }

        public List<int> MaxOutboundBitrates
        {
            get { return _maxOutboundBitrates; }
        }

        public int SelectedTabIndex
        {
            get { return _selectedTabIndex; }
            set { Set(ref _selectedTabIndex, value); }
        }

        private List<VideoStreamSourceType> _firstStreamAvailableSourceTypes = new List<VideoStreamSourceType>();
        /// <summary>
        /// Recomputed by UpdateAvailableVideoStreamSources and never offers the type already chosen
        /// for the second stream.
        /// </summary>
        public List<VideoStreamSourceType> FirstStreamAvailableSourceTypes
        {
            get { return _firstStreamAvailableSourceTypes; }
            set { Set(ref _firstStreamAvailableSourceTypes, value); }
        }

        private List<VideoStreamSourceType> _secondStreamAvailableSourceTypes = new List<VideoStreamSourceType>();
        /// <summary>
        /// Recomputed together with the first list. It always starts with None and leaves out the
        /// type chosen for the first stream.
        /// </summary>
        public List<VideoStreamSourceType> SecondStreamAvailableSourceTypes
        {
            get { return _secondStreamAvailableSourceTypes; }
            set { Set(ref _secondStreamAvailableSourceTypes, value); }
        }

        public bool IsVxSystemSelected { get { return _siteManager.IsVxSystemSelected; } }

        /// <summary>
        /// Reads straight through to the selected site, so it assumes a site is selected.
        /// </summary>
        public string SiteId { get { return _siteManager.SelectedSite.Id; } }
        #endregion
        #region Constructor(s)/Initialization
        /// <summary>
        /// Builds commands, two action delayers and the property observers that drive loading. The
        /// observers and the SelectedTags subscription are created here, and Cleanup removes them
        /// again.
        /// </summary>
        public ManageVXSiteRecordersViewModel(IGlobalWindowManager windowMgr,
                                              ISerenityClientService serClient,
                                              IDeviceListManager deviceListManager,
                                              ISiteListManager siteManager,
                                              ITabOwnerViewModel tabOwnerViewModel,
                                              IDispatcher dispatcher,
                                              ISchedulerFactory schedulerFactory,
                                              IAppEnvironment appEnvironment)
            : base(siteManager)
        {
            _serClient = serClient;
            _siteManager = siteManager;
            _windowMgr = windowMgr;
            _tabOwnerViewModel = tabOwnerViewModel;
            _dispatcher = dispatcher;
            _schedulerFactory = schedulerFactory;
            _appEnvironment = appEnvironment;
            _filterDataSourceViewModel = new FilterDataSourceViewModel(_serClient, _windowMgr, _siteManager);
            LoadCommand = new RelayCommand(ExecuteLoadDevicesCommand, CanExecuteLoadDevicesCommand);
            UnassignDeviceCommand = new RelayCommand<DrareDorDataSourceModel>(ExecuteUnassignDataSourceCommand);
            AssignUnassignDeviceCommand = new RelayCommand<SelectionItem<DrareDorDataSourceModel>>(ExecuteAssignUnassignDataSourceCommand);
            AssignUnassignDevicesCommand = new RelayCommand<bool>(ExecuteAssignUnassignDevicesCommand);
            ClearAllDataSourceFilterCommand = new RelayCommand(ExecuteClearAllDataSourceFilterCommand, CanExecuteClearAllDataSourceFilterCommand);

            OpenVxSiteInBrowserCommand = new RelayCommand(ExecuteOpenVxSiteInBrowserCommand);
            EditRecorderConfigurationCommand = new RelayCommand(ExecuteEditRecorderConfigurationCommand);
            // Filter refreshes and recorder switches go through these delayers, each configured
            // with a 333 ms interval, instead of running inline from property change handlers.
            _refreshCollectionViewDelayer = _schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), true, true);
            _updateSelectedDeviceDelayer = schedulerFactory.GetActionDelayer(TimeSpan.FromMilliseconds(333), true, true);

            if (_siteManager != null)
            {
                _siteManagerPropertyObserver?.UnregisterHandler(x => x.SelectedSite);
                // The observers only attach when the injected objects are the concrete
                // SiteListManager and DrareDorWindowViewModel types. With other implementations,
                // site and tab changes are not observed here.
                if (_siteManager is SiteListManager listManager)
                {
                    _siteManagerPropertyObserver = new PropertyObserver<SiteListManager>(listManager)
                        .RegisterHandler(x => x.SelectedSite, async x => await HandleViewContextTypeChanged());
                }
            }

            if (_tabOwnerViewModel != null)
            {
                _tabPropertyObserver?.UnregisterHandler(x => x.SelectedTab);
                if (_tabOwnerViewModel is DrareDorWindowViewModel viewModel)
                {
                    _tabPropertyObserver = new PropertyObserver<DrareDorWindowViewModel>(viewModel)
                        .RegisterHandler(x => x.SelectedTab, async x => await HandleSelectedTabChanged());
                }
            }
            // Each of the three filter inputs triggers RefreshCollectionViews, which re-runs the
            // existing Filter predicate; the predicate reads the filter values when it runs.
            _filterDataSourceViewModelPropertyObserver = new PropertyObserver<FilterDataSourceViewModel>(FilterDataSourceInfo)
                .RegisterHandler(x => x.SelectedDataSourceType, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.FilterText, x =>
                {
                    RefreshCollectionViews();
                })
                .RegisterHandler(x => x.IsAssignedDataSourcesVisible, x =>
                {
                    RefreshCollectionViews();
                });

            // Each selection takes a new token under _lock together with the recorder it refers
            // to, so a queued request can later tell whether a newer selection has replaced it.
            // For example, selecting A (token 5) and then B (token 6) before A's work starts makes
            // A's request find 5 ≠ 6 and give up.
            _manageVXSiteRecordersViewModelPropertyObserver = new PropertyObserver<ManageVXSiteRecordersViewModel>(this)
                .RegisterHandler(vm => vm.SelectedDevice, vm =>
                {
                    DrareDorDataStorageModel selectedDevice;
                    ulong lockToken;

                    lock (_lock)
                    {
                        lockToken = ++_lockToken;
                        selectedDevice = vm.SelectedDevice;
                    }

                    _updateSelectedDeviceDelayer.Execute(async () => await ExecuteSelectedRecorderChanged(selectedDevice, lockToken));
                });

            // The tag subscription is made only if SelectedTags exists at construction; a
            // collection assigned later is not watched.
            if(_filterDataSourceViewModel.SelectedTags != null)
            {
                _filterDataSourceViewModel.SelectedTags.CollectionChanged += SelectedTagsChanged;
            }

            // Created here so DataSourcesView, built lazily on first read, wraps this instance.
            DataSourcesList = new ObservableCollection<SelectionItem<DrareDorDataSourceModel>>();

            // The save command's can-execute depends on a loaded configuration and no save in
            // progress.
            SetRecorderConfigurationCommand = new AsyncDelegateCommand<ICloseable>(ExecuteSetRecorderConfigurationCommand, CanExecuteSetRecorderConfigurationCommand);
            CancelConfigVxStorageCommand = new AsyncDelegateCommand<ICloseable>(ExecuteCancelConfigVxStorageCommand);
        }
        #endregion

        /// <summary>
        /// Runs as async void, so the VX Pro query finishes after OnActivated returns. The
        /// read-only flag starts equal to the VX Pro result until a recorder's configuration load
        /// replaces it.
        /// </summary>
        internal override async void OnActivated()
        {
            base.OnActivated();
            IsSystemVxPro = await _serClient.IsSystemVxPro();
            IsSelectedStorageReadOnly = IsSystemVxPro;
        }

        /// <summary>
        /// For example, a RECORDER storage with Failover false is updatable, while the same storage
        /// with Failover true, or any storage with type UNDEFINED, is not.
        /// </summary>
        public bool CanUpdateDataStorage(DrareDorDataStorageModel dataStorageModel)
        {
            return dataStorageModel != null && !dataStorageModel.Failover && dataStorageModel.StorageType != DataStorageType.UNDEFINED;
        }

        #region LoadCommand
        private bool CanExecuteLoadDevicesCommand()
        {
            return _siteManager.SelectedSite.ViewContextType.Equals(ViewContexts.VX_SITE) && _tabOwnerViewModel.SelectedTab == this;
        }

        private void ExecuteLoadDevicesCommand() { }


        /// <summary>
        /// Replaces the recorder list and its view, then selects a recorder through RestoreState.
        /// That selection fires the SelectedDevice observer, which loads assignments and
        /// configuration.
        /// </summary>
        private async Task LoadDataStorages()
        {
            IsLoadingDevices = true;

            try
            {
                // Drops the previous recorder's configuration first; the setter raises
                // RetentionLimit, PruningThreshold and MaxPruningThreshold, which then read 0 and
                // 9999.
                ConfigVxStorage = null;
                var storages = await _serClient.GetAllDataStorages(false, true);
                // Only commissioned recorders are shown.
                _recorders = storages.Where(r => r.Commissioned).ToList();
                ShowEmptyView = (_recorders.Count == 0);

                // A fresh view over the new list. Its custom comparer sets the order that
                // RestoreState's "first recorder" fallback uses.
                _dataStoragesView = new ListCollectionView(_recorders);
                NotifyPropertyChanged("DevicesView");

                if(DevicesView != null && DevicesView is ListCollectionView)
                {
                    (DevicesView as ListCollectionView).CustomSort = new DrareDorDataStorageComparer();
                }

                RestoreState();
            }
            finally
            {
                IsLoadingDevices = false;
            }
        }

        /// <summary>
        /// Rebuilds DataSourcesList from the server, filtered by the selected tags, adding
        /// commissioned sources page by page. A newer call cancels the older one's token so stale
        /// pages stop being added. On an exception the partial list is discarded, and the finally
        /// block restores the loading flag to what it was on entry.
        /// </summary>
        private async Task LoadDataSourcesList()
        {
            try
            {
                // Remembers whether another operation, such as RefreshCollectionViews, already had
                // the loading flag on, so the finally block restores that state instead of forcing
                // false.
                _isLoadDataSourceInProgress = IsLoadingDataSources;

                // Cancels the previous load before the list is cleared, so its page callback stops
                // adding rows into the list being rebuilt.
                if (_loadDataSourceCancellation != null && !_loadDataSourceCancellation.IsCancellationRequested)
                {
                    _loadDataSourceCancellation.Cancel(true);
                    _loadDataSourceCancellation.Dispose();
                }

                // _dataSourceCount holds the unfiltered total and is only refreshed when no tags
                // are selected. With tags selected, the last unfiltered total is kept for the "x
                // of y" row count.
                if (FilterDataSourceInfo.SelectedTags.Count == 0)
                {
                    // Reset only for an unfiltered load; with tags selected, the earlier
                    // unfiltered total is kept as the denominator of the row count.
                    _dataSourceCount = 0;
                }
                if (DataSourcesList == null)
                {
                    DataSourcesList = new ObservableCollection<SelectionItem<DrareDorDataSourceModel>>();
                }
                else
                {
                    DataSourcesList.Clear();
                }
                IsLoadingDataSources = true;
                RefreshFilterAndSelectionStatus();

                // A new token source for this load; ClearView and Cleanup cancel whichever one is
                // current.
                _loadDataSourceCancellation = new CancellationTokenSource();

                // With no recorders nothing is fetched and the list stays empty, giving a row
                // count of 0.
                if (_recorders != null && _recorders.Count > 0)
                {
                    // Captured in a local so the page callback checks this load's token even after
                    // a newer load replaces the field.
                    var cancellationToken = _loadDataSourceCancellation.Token;

                    var dataSources = await _serClient.GetDataSources(cancellationToken, FilterDataSourceInfo.SelectedTags, (page) =>
                        {
                            // Set again on each page so the indicator stays on while pages keep
                            // arriving.
                            IsLoadingDataSources = true;

                            foreach (var dataSource in page)
                            {
                                // You can not rely on reading to the end of the result set from vx device,
                                // over cancel datasource page refreh
                                if (cancellationToken.IsCancellationRequested)
                                    break;

                                if (dataSource.Commissioned)
                                {
                                    DataSourcesList.Add(new SelectionItem<DrareDorDataSourceModel>(dataSource));
                                }
                            }

                            // Store the data source count if all the datasources are loaded, in other
                            // words, if there are no selected tags.
                            if (FilterDataSourceInfo.SelectedTags.Count == 0)
                            {
                                _dataSourceCount = DataSourcesList.Count;
                            }

                            RefreshFilterAndSelectionStatus();
                            NotifyPropertyChanged("DataSourcesView");
                        },
                        type: Dranetia.Serenity.Interfaces.DataSourceType.UNDEFINED);

                    // When paging is off, rows are taken from the returned collection after the
                    // await.
                    if (!_serClient.IsPagingEnabled)
                    {
                        foreach (var dataSource in dataSources)
                        {
                            if (dataSource.Commissioned)
                            {
                                DataSourcesList.Add(new SelectionItem<DrareDorDataSourceModel>(dataSource));
                            }
                        }
                        NotifyPropertyChanged("DataSourcesView");
                    }
                }

                RefreshFilterAndSelectionStatus();
            }
            catch (Exception ex)
            {
                // A failed load leaves no partial rows behind.
                if (DataSourcesList != null)
                    DataSourcesList.Clear();
                Log.DebugException("Error occured while gettind data sources", ex);
            }
            finally
            {
                // Restores the flag captured on entry and resets the capture for the next call.
                IsLoadingDataSources = _isLoadDataSourceInProgress;
                _isLoadDataSourceInProgress = false;

                // Store the data source count if all the datasources are loaded, in other
                // words, if there are no selected tags.
                if (FilterDataSourceInfo is not null)
                {
                    // A null tag collection yields null from ?.Count, which is not 0, so the
                    // stored total is kept.
                    if ((FilterDataSourceInfo.SelectedTags?.Count == 0))
                    {
                        _dataSourceCount = DataSourcesList.Count;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Recomputes the checkbox and editability of rows against AssignedDataSources on a
        /// thread-pool task, with the row changes marshalled to the dispatcher. When a data source
        /// is given, only rows sharing its ParentDeviceID are touched; otherwise every row is.
        /// Passing the token to Task.Run only stops the work if cancellation comes before the task
        /// starts.
        /// </summary>
        private async Task RefreshAssignmentDetail(DrareDorDataStorageModel dataStorageModel, DrareDorDataSourceModel dataSourceModel = null)
        {
            if (dataStorageModel == null || DataSourcesView == null)
            {
                return;
            }
            try
            {
                // Replaced on every call; ClearView and Cleanup cancel only the most recent
                // source.
                _refreshAssignCancellation = new CancellationTokenSource();
                await Task.Run(() =>
                {
                    try
                    {
                        if (dataSourceModel != null && !string.IsNullOrEmpty(dataSourceModel.ParentDeviceID))
                        {
                            IEnumerable<SelectionItem<DrareDorDataSourceModel>> items = DataSourcesList.Where(dataSource =>
                            {
                                return dataSource.Element.ParentDeviceID.Equals(dataSourceModel.ParentDeviceID);
                            });

                            UpdateSelection(dataStorageModel, items, CanUpdateDataStorage(dataStorageModel));
                        }
                        else
                        {
                            UpdateSelection(dataStorageModel, DataSourcesList, CanUpdateDataStorage(dataStorageModel));
                        }
                    }
                    catch (Exception ex)
                    {
                        Log.DebugException("Error occured while refreshing assigned data sources", ex);
                    }
                }, _refreshAssignCancellation.Token);
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occured while refreshing assigned data sources", ex);
            }
            finally
            {
                // Raised even when the refresh failed, so bindings re-read the view.
                NotifyPropertyChanged("DataSourcesView");
            }
        }

        /// <summary>
        /// Applies the single-row overload to each row in the given sequence; a null sequence does
        /// nothing.
        /// </summary>
        private void UpdateSelection(DrareDorDataStorageModel dataStorageModel, IEnumerable<SelectionItem<DrareDorDataSourceModel>> dataSourceList, bool editable)
        {
            if (dataSourceList != null)
            {
                foreach (SelectionItem<DrareDorDataSourceModel> dataSourceInfo in dataSourceList)
                {
                    UpdateSelection(dataStorageModel, dataSourceInfo, editable);
                }
            }
        }

        /// <summary>
        /// Decides the checkbox by ID membership in AssignedDataSources, with an empty or null list
        /// meaning unchecked. The decision is made on the calling thread, and the IsSelected and
        /// editability changes are applied together on the dispatcher.
        /// </summary>
        private void UpdateSelection(DrareDorDataStorageModel dataStorageModel, SelectionItem<DrareDorDataSourceModel> dataSourceInfo, bool editable)
        {
            if (dataSourceInfo != null)
            {
                bool isSelected = true;
                if ((AssignedDataSources == null) || (AssignedDataSources.Count == 0))
                {
                    isSelected = false;
                }
                else
                {
                    isSelected = AssignedDataSources.Any(d => (d.ID == dataSourceInfo.Element.ID));
                }

                _dispatcher.Dispatch(() =>
                {
                    dataSourceInfo.IsSelected = isSelected;

                    EnableDataSources(dataStorageModel, dataSourceInfo, editable);
                });
            }
        }

        #region AssignUnassignDeviceCommand
        /// <summary>
        /// Collapses the sources to one per ParentDeviceID because the single-source overload
        /// already refreshes every row of that device. For example, three sources on device D1 and
        /// one on D2 make two calls, not four.
        /// </summary>
        private async Task LoadAssignedDataSources(DrareDorDataStorageModel dataStorageModel, IEnumerable<DrareDorDataSourceModel> dataSources)
        {
            IEnumerable<DrareDorDataSourceModel> dataSourcesToDisplay = dataSources.GroupBy(ds => ds.ParentDeviceID).Select(g => g.FirstOrDefault());
            foreach (DrareDorDataSourceModel dataSource in dataSourcesToDisplay)
            {
                await LoadAssignedDataSources(dataStorageModel, dataSource);
            }
        }

        /// <summary>
        /// Syncs AssignedDataSources with the server's list for the recorder, then re-marks rows.
        /// When a source is given, every row of its device first gets fresh EmbeddedDataStorages so
        /// the assigned-to column and filter see the new assignment. The finally block always
        /// refreshes the view and status and clears the loading flag.
        /// </summary>
        private async Task LoadAssignedDataSources(DrareDorDataStorageModel dataStorageModel, DrareDorDataSourceModel dataSourceModel = null)
        {
            if (AssignedDataSources == null)
            {
                AssignedDataSources = new ObservableCollection<DrareDorDataSourceModel>();
            }

            IsLoadingAssignedDataSources = true;

            // With no recorders or no recorder selected, the flag is turned back off and nothing
            // is loaded.
            if (_recorders == null || _recorders.Count == 0 || dataStorageModel == null)
            {
                IsLoadingAssignedDataSources = false;
                return;
            }

            try
            {
                if (dataSourceModel != null)
                {
                    // If the request comes from the 'Assigned to' column, get full information of all data source that has the same 'ParentDeviceID'
                    IEnumerable<SelectionItem<DrareDorDataSourceModel>> dataSourcesToUpdate = DataSourcesList.Where(dataSource =>
                    {
                        return dataSource.Element.ParentDeviceID.Equals(dataSourceModel.ParentDeviceID);
                    });

                    if (dataSourcesToUpdate != null)
                    {
                        foreach (var dataSourceDetails in dataSourcesToUpdate)
                        {
                            var result = await _serClient.GetDataSource(dataSourceDetails.Element.DataSourceID);
                            dataSourceDetails.Element.EmbeddedDataStorages = result.EmbeddedDataStorages;
                        }
                    }
                }

                // Get all data source assigned to the current data storage
                IList<DrareDorDataSourceModel> assignedDataSources = await _serClient.GetAssignedDataSources(dataStorageModel.StorageId);
                if ((assignedDataSources == null) || (assignedDataSources.Count == 0))
                {
                    AssignedDataSources.Clear();
                }
                else
                {
                    // Remove all the data sources in the list that's not in the new data source list
                    AssignedDataSources.Where(assignedDataSource =>
                    {
                        return !assignedDataSources.Any(dataSource => dataSource.DataSourceID.Equals(assignedDataSource.DataSourceID));
                    }).ToList().ForEach(dataSource => { AssignedDataSources.Remove(dataSource); });

                    // Add any new data sources to the list
                    assignedDataSources.ToList().ForEach(dataSource =>
                    {
                        if (!AssignedDataSources.Any(assignedDataSource => assignedDataSource.DataSourceID.Equals(dataSource.DataSourceID)))
                        {
                            AssignedDataSources.Insert(0, dataSource);
                        }
                    });
                }

                // Passing the source narrows the re-marking to its device's rows; with no source
                // every row is re-marked.
                await RefreshAssignmentDetail(dataStorageModel, dataSourceModel);
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while loading assigned data source details", ex);
            }
            finally
            {
                NotifyPropertyChanged("AssignedDataSources");
                // Re-runs the filter because EmbeddedDataStorages may have changed, and the filter
                // hides assigned rows unless IsAssignedDataSourcesVisible is set.
                DataSourcesView.Refresh();
                RefreshFilterAndSelectionStatus();
                IsLoadingAssignedDataSources = false;
            }
        }

        /// <summary>
        /// Updates the status bar texts and the header checkbox from the rows passing the filter.
        /// The total prefers the stored unfiltered count, so tag-filtered loads still report
        /// against the full set.
        /// </summary>
        private void RefreshFilterAndSelectionStatus()
        {
            int selectionCount = 0;
            if (DataSourcesView != null)
            {
                // Counts only rows that pass the current filter, so checked rows hidden by the
                // filter are left out of the selection count.
                IEnumerable<DrareDorDataSourceModel> selectedItems = DataSourcesView.OfType<SelectionItem<DrareDorDataSourceModel>>().Where(s => s.IsSelected).Select(s => s.Element);
                if (selectedItems != null)
                {
                    selectionCount = selectedItems.Count();
                }
            }

            int count = DataSourcesView.Count;
            // If the datasources are filtered by a selected tag, then the number of all data sources will be greater than 0
            int totalCount = _dataSourceCount > 0 ? _dataSourceCount : DataSourcesList?.Count ?? 0;

            FilterStatusText = FilterDataSourceInfo.IsFilterEnabled ? PhoenixStrings.FilterOnStatusLabel : PhoenixStrings.FilterOffStatusLabel;
            RowCountStatusText = String.Format(PhoenixStrings.RowCountStatusLabel, count, totalCount);
            SelectionStatusText = String.Format(PhoenixStrings.SelectionStatusLabel, selectionCount);
            // True only when at least one row is visible and every visible row is checked; with 10
            // visible and 4 checked it is false.
            IsAllDataSourcesAssigned = (count != 0 && selectionCount != 0 && count == selectionCount);
            NotifyPropertyChanged("IsAllDataSourcesAssignedEnabled");
            NotifyPropertyChanged("FilterDataSourceInfo");
        }

        /// <summary>
        /// Tears down subscriptions, observers and delayers, cancels in-flight loads and empties
        /// the lists. IsCleanedUp is set before the teardown steps.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            IsCleanedUp = true;
            Messenger.Default.Unregister(this);

            if (_filterDataSourceViewModelPropertyObserver != null)
            {
                _filterDataSourceViewModelPropertyObserver
                    .UnregisterHandler(x => x.SelectedDataSourceType)
                    .UnregisterHandler(x => x.FilterText);
            }

            if (_filterDataSourceViewModel?.SelectedTags != null)
            {
                // Unsubscribing before Clear means any change that Clear makes to SelectedTags
                // does not start a tag reload during cleanup.
                _filterDataSourceViewModel.SelectedTags.CollectionChanged -= SelectedTagsChanged;
                _filterDataSourceViewModel.Clear();
            }

            _siteManagerPropertyObserver?.UnregisterHandler(x => x.SelectedSite);
            _tabPropertyObserver?.UnregisterHandler(x => x.SelectedTab);
            _manageVXSiteRecordersViewModelPropertyObserver?.UnregisterHandler(vm => vm.SelectedDevice);
            _configVxStoragePropertyObserver?.UnregisterHandler(x => x.VideoStreamSource)
                                            .UnregisterHandler(x => x.VideoStreamSource2);

            _refreshCollectionViewDelayer.Dispose();
            _updateSelectedDeviceDelayer.Dispose();

            // Only a source not yet cancelled is cancelled and disposed; ClearView below applies
            // the same check.
            if (_refreshAssignCancellation != null && !_refreshAssignCancellation.IsCancellationRequested)
            {
                _refreshAssignCancellation.Cancel();
                _refreshAssignCancellation.Dispose();
            }

            if (_loadDataSourceCancellation != null && !_loadDataSourceCancellation.IsCancellationRequested)
            {
                _loadDataSourceCancellation.Cancel();
                _loadDataSourceCancellation.Dispose();
            }

            ClearView();
        }

        #endregion

        /// <summary>
        /// A row is shown when it matches the type filter (All or UNDEFINED means any type) and the text
        /// filter, which is a case-insensitive substring match on name, IP, model, number or
        /// assigned recorder names. Already assigned rows also need IsAssignedDataSourcesVisible;
        /// otherwise only rows with no storages are shown.
        /// </summary>
        private void ApplyDataSourceFilter()
        {
            try
            {
                if (DataSourcesView != null)
                {
                    // The predicate reads FilterDataSourceInfo each time it runs, so later filter
                    // changes only need a Refresh, not a new predicate.
                    DataSourcesView.Filter = new Predicate<object>(dataSource =>
                    {
                        var dataSourceModel = (dataSource as SelectionItem<DrareDorDataSourceModel>).Element;
                        bool show = false;

                        if (dataSourceModel != null)
                        {
                            // For example, selected type PSIA_MEDIA keeps only rows whose Type
                            // text equals "PSIA_MEDIA", ignoring case, while UNDEFINED or a type
                            // whose text is "All" keeps every type.
                            if ((FilterDataSourceInfo.SelectedDataSourceType == Dranetia.Serenity.Interfaces.DataSourceType.UNDEFINED) || string.Equals(FilterDataSourceInfo.SelectedDataSourceType.ToString(), "All", StringComparison.OrdinalIgnoreCase) || string.Equals(dataSourceModel.Type.ToString(), FilterDataSourceInfo.SelectedDataSourceType.ToString(), StringComparison.OrdinalIgnoreCase))
                            {
                                if (string.IsNullOrWhiteSpace(FilterDataSourceInfo.FilterText) ||
                                    string.IsNullOrEmpty(FilterDataSourceInfo.FilterText.Trim()) ||
                                    FilterByField(dataSourceModel.Name) ||
                                    FilterByField(dataSourceModel.IPAddress) ||
                                    FilterByField(dataSourceModel.Model) ||
                                    FilterByField(dataSourceModel.Number.ToString()) ||
                                    FilterByField(dataSourceModel.EmbeddedDataStorageNames))
                                    show = true;
                                else
                                    show = false;
                            }
                            else
                                show = false;

                            if (!show)
                                return false;

                            // "Unassigned" here means assigned to no recorder at all, not just to
                            // the selected one, and EmbeddedDataStorages must be non-null for the
                            // check.
                            show = FilterDataSourceInfo.IsAssignedDataSourcesVisible || !dataSourceModel.EmbeddedDataStorages.Any();
                        }
                        return show;
                    });
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred while applyaing filter", ex);
            }
        }

        /// <summary>
        /// Fields for which HasValue is false never match. The filter text is trimmed and compared
        /// case-insensitively in the current culture, so "  cam " matches "Lobby Camera".
        /// </summary>
        private bool FilterByField(string fieldValue)
        {
            return fieldValue.HasValue() && fieldValue.IndexOf(FilterDataSourceInfo.FilterText.Trim(), StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Runs through the delayer. It re-filters the view, updates the status texts, then
        /// re-marks every row for the selected recorder. The loading flag is turned off afterwards
        /// only if this call turned it on, leaving a running LoadDataSourcesList in charge of it.
        /// </summary>
        private void RefreshCollectionViews()
        {
            _refreshCollectionViewDelayer.Execute(async () =>
            {
                bool isAlreadyInProgress = IsLoadingDataSources;
                IsLoadingDataSources = true;
                DataSourcesView.Refresh();
                RefreshFilterAndSelectionStatus();
                await RefreshAssignmentDetail(SelectedDevice);
                if (!isAlreadyInProgress)
                {
                    IsLoadingDataSources = false;
                }
            });
        }

        /// <summary>
        /// After a save, copies the recorder's current name into every row's EmbeddedDataStorages
        /// entry with the same StorageId, so the assigned-to text and the text filter see the new
        /// name.
        /// </summary>
        private void RefreshRecorderDetails(DrareDorDataStorageModel storageModel)
        {
            foreach (SelectionItem<DrareDorDataSourceModel> dataSource in DataSourcesList)
            {
                IEnumerable<DrareDorDataStorageModel> storages = dataSource?.Element?.EmbeddedDataStorages?.Where(storage => storage.StorageId == storageModel.StorageId);
                if (storages != null)
                {
                    foreach (var storage in storages)
                    {
                        storage.Name = storageModel.Name;
                    }
                    NotifyPropertyChanged("EmbeddedDataStorages");
                    NotifyPropertyChanged("EmbeddedDataStorageNames");
                }

            }
        }

        #region UnassignDeviceCommand
        /// <summary>
        /// Async void command handler; it acts on whichever recorder is selected when the command
        /// runs.
        /// </summary>
        private async void ExecuteUnassignDataSourceCommand(DrareDorDataSourceModel dataSourceModel)
        {
            await UnassignDataSource(SelectedDevice, dataSourceModel);
        }
        #endregion

        #region EditRecorderConfigurationCommand
        private void ExecuteEditRecorderConfigurationCommand()
        {
            // Passes this view model to the window, whose save and cancel commands are
            // SetRecorderConfigurationCommand and CancelConfigVxStorageCommand.
            _windowMgr.ShowRecorderConfigurationWindow(this);
        }
        #endregion
        #region AssignUnassignDataSourceCommand
        private void ExecuteAssignUnassignDataSourceCommand(SelectionItem<DrareDorDataSourceModel> dataSourceModel)
        {
            // The selection is read once, so a recorder change while the request runs does not
            // redirect it.
            DrareDorDataStorageModel dataStorageModel = SelectedDevice;
            if ((dataStorageModel == null) || (dataSourceModel == null) || (dataSourceModel.Element == null))
            {
                return;
            }

            if (dataSourceModel.IsSelected)
            {
                // Not awaited here; the busy flag and the later reload report progress instead.
                AssignDataSource(dataStorageModel, dataSourceModel.Element).RunAsync();
            }
            else
            {
                UnassignDataSource(dataStorageModel, dataSourceModel.Element).RunAsync();
            }
        }
        #endregion

        #region AssignUnassignDevicesCommand
        /// <summary>
        /// Asks for confirmation and then runs the bulk assign or unassign for the selected
        /// recorder. A closed dialog (null) counts as No.
        /// </summary>
        private async void ExecuteAssignUnassignDevicesCommand(bool assign)
        {
            DrareDorDataStorageModel dataStorageModel = SelectedDevice;
            string caption = assign ? PhoenixStrings.AssignCamerasToRecorderTitle : PhoenixStrings.RemoveCamerasFromRecorderTitle;
            string message = assign ? PhoenixStrings.AssignCamerasToRecorderMsg : PhoenixStrings.RemoveCamerasFromRecorderMsg;

            bool? result = _windowMgr.ShowConfirmationDialog(new ConfirmationDialogViewModel(caption, message, 
                new DialogButtonDefaultCancel(PhoenixStrings.NoButtonContent, null, null),
                new DialogButtonModel(PhoenixStrings.YesButtonContent, null, null))
            );

            if (result.HasValue && result.Value)
            {
                if (assign)
                {
                    await AssignDataSources(dataStorageModel);
                }
                else
                {
                    await UnassignDataSources(dataStorageModel);
                }
            }
            else
            {
                // On No, the header checkbox has already toggled through its binding, so it is
                // flipped back to its previous value.
                IsAllDataSourcesAssigned = !IsAllDataSourcesAssigned;
            }
        }

        /// <summary>
        /// Removes every visible, editable, checked row that currently lists this recorder. Rows
        /// are unchecked and disabled before the call, and the finally block re-enables them,
        /// rechecking only when the server answered with Success false. The reload then recomputes
        /// each checkbox from the server's assigned list.
        /// </summary>
        private async Task UnassignDataSources(DrareDorDataStorageModel dataStorageModel)
        {
            MapStorageDeviceResponseModel response = null;

            List<DrareDorDataSourceModel> dataSources = ShownDataSources.Where(dataSource => dataSource.Element.IsEditable && dataSource.IsSelected &&
                                                                                               dataSource.Element.EmbeddedDataStorages.Any(stor => stor.ID == dataStorageModel.ID)).Select(d => d.Element).ToList();
            if (!dataSources.Any())
            {
                return;
            }

            try
            {
                IsLoadingAssignedDataSources = true;

                UpdateDataSourceDetails(dataStorageModel, dataSources, false, false);

                response = await _serClient.UnassignDevicesFromDataStorage(dataStorageModel.StorageId, dataSources);
                if (response?.Success != true)
                {
                    // Failed rows are matched through ParentDeviceID, so every shown row of a
                    // failed device appears in the dialog.
                    var items = ShownDataSources.Where(dataSource => response.FailedDeviceIds.Contains(dataSource.Element.ParentDeviceID)).
                        Select(dataSource => dataSource.Element).ToList();
                    // The busy flag is dropped before the error dialog; the reload in the finally
                    // block raises and clears it again.
                    IsLoadingAssignedDataSources = false;
                    _windowMgr.ShowDataSourceErrorDialog(items, PhoenixStrings.FailedDialogTitle, PhoenixStrings.UnassignDatSourceErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while un-assign data sources", ex);
            }
            finally
            {
                // A null response, as when the call threw, counts as not failed, so the rows are
                // left unchecked until the reload re-marks them.
                UpdateDataSourceDetails(dataStorageModel, dataSources, response?.FailedDeviceIds ?? new List<string>(), true, response?.Success == false);
                await LoadAssignedDataSources(dataStorageModel, dataSources);
            }
        }

        /// <summary>
        /// Unassigns one source, choosing the call by storage type: RECORDER uses the
        /// embedded-aware unassign and every other type the plain one. The device's rows are
        /// disabled and unchecked first, then re-enabled, checked again when the call failed or
        /// threw.
        /// </summary>
        private async Task UnassignDataSource(DrareDorDataStorageModel dataStorageModel, DrareDorDataSourceModel dataSourceModel)
        {
            if (dataStorageModel == null || dataSourceModel == null)
            {
                return;
            }

            bool result = false;
            IsLoadingAssignedDataSources = true;

            try
            {
                // This overload updates every row of the source's device, not only the source
                // itself.
                UpdateDataSourceDetails(dataStorageModel, dataSourceModel, false, false);

                if (dataStorageModel.StorageType == DataStorageType.RECORDER)
                {
                    result = await _serClient.UnassignWithEmbeddedDeviceFromDataStorage(dataStorageModel.StorageId, dataSourceModel);
                }
                else
                {
                    result = await _serClient.UnassignDeviceFromDataStorage(dataStorageModel.StorageId, dataSourceModel);
                }

                if (!result)
                {
                    IsLoadingAssignedDataSources = false;
                    _windowMgr.ShowDataSourceErrorDialog(new List<DrareDorDataSourceModel>() { dataSourceModel }, PhoenixStrings.FailedDialogTitle, PhoenixStrings.UnassignDatSourceErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while un-assign data sources", ex);
            }
            finally
            {
                UpdateDataSourceDetails(dataStorageModel, dataSourceModel, true, !result);
                await LoadAssignedDataSources(dataStorageModel, dataSourceModel);
            }
        }

        /// <summary>
        /// Assigns every visible, editable, unchecked row not already on this recorder. Rows are
        /// shown checked and disabled first, then re-enabled, left checked only on success. The
        /// reload afterwards recomputes each checkbox.
        /// </summary>
        private async Task AssignDataSources(DrareDorDataStorageModel dataStorageModel)
        {
            bool success = false;
            List<DrareDorDataSourceModel> dataSourcesToAssign = new List<DrareDorDataSourceModel>();
            List<DrareDorDataSourceModel> dataSources = ShownDataSources.Where(d => (d.Element.IsEditable == true) && !d.IsSelected && !d.Element.EmbeddedDataStorages.Any(stor => stor.ID == dataStorageModel.ID)).Select(d => d.Element).ToList();

            if (!dataSources.Any())
            {
                return;
            }

            try
            {
                IsLoadingAssignedDataSources = true;

                UpdateDataSourceDetails(dataStorageModel, dataSources, false, true);

                // For example, a device with three data sources sends one entry in the request for
                // a non-embedded recorder but all three for an embedded one.
                if (dataStorageModel.StorageType != DataStorageType.RECORDER_EMBEDDED)
                {
                    // Only selecting one of the supported data sources per device will assign all supported data sources for that device
                    // Select only one of the supported data sources in each device to avoid unnecessary assignment API calls
                    dataSourcesToAssign =
                        dataSources.GroupBy(ds => ds.ParentDeviceID).Select(g => g.FirstOrDefault()).ToList();
                }
                else
                {
                    // Embedded recorders do not seem to be affected by this issue, so keep previous assignment behaviour
                    dataSourcesToAssign = dataSources;
                }
                

                SerenityResponse response = await _serClient.AssignDataSourcesToDataStorage(dataStorageModel.StorageId, dataSourcesToAssign);

                success = response.IsSuccess;

                if(!success)
                {
                    IsLoadingAssignedDataSources = false;
                    // The dialog lists every candidate row, not just the de-duplicated entries
                    // that were sent.
                    _windowMgr.ShowDataSourceErrorDialog(dataSources, PhoenixStrings.FailedDialogTitle, PhoenixStrings.AssignDatSourceErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while assign data sources", ex);
            }
            finally
            {
                UpdateDataSourceDetails(dataStorageModel, dataSources, true, success);
                await LoadAssignedDataSources(dataStorageModel, dataSources);
            }
        }

        /// <summary>
        /// Assigns one source; a source without a Device is ignored. Like UnassignDataSource, it
        /// pre-marks all rows of the source's device and re-marks them after the call.
        /// </summary>
        private async Task AssignDataSource(DrareDorDataStorageModel dataStorageModel, DrareDorDataSourceModel dataSourceModel)
        {
            bool result = false;
            if(dataStorageModel == null || dataSourceModel?.Device == null)
            {
                return;
            }

            try
            {
                IsLoadingAssignedDataSources = true;

                UpdateDataSourceDetails(dataStorageModel, dataSourceModel, false, true);

                SerenityResponse response = await _serClient.AssignDataSourceToDataStorage(dataStorageModel.StorageId, dataSourceModel);

                result = response.IsSuccess;

                if (!result)
                {
                    IsLoadingAssignedDataSources = false;
                    _windowMgr.ShowDataSourceErrorDialog(new List<DrareDorDataSourceModel>() { dataSourceModel }, PhoenixStrings.FailedDialogTitle, PhoenixStrings.AssignDatSourceErrorMessage);
                }
            }
            catch (Exception ex)
            {
                Log.DebugException("Error occurred while assign data sources", ex);
            }
            finally
            {
                UpdateDataSourceDetails(dataStorageModel, dataSourceModel, true, result);
                await LoadAssignedDataSources(dataStorageModel, dataSourceModel);
            }
        }
        #endregion
        #region ClearAllDataSourceFilterCommand
        private bool CanExecuteClearAllDataSourceFilterCommand()
        {
            // Enabled only while some filter is active, so "clear all" is disabled on an already
            // clear filter.
            return FilterDataSourceInfo.IsFilterEnabled;
        }

        private void ExecuteClearAllDataSourceFilterCommand()
        {
            // The filter observers registered in the constructor pick up the cleared values and
            // refresh the view.
            FilterDataSourceInfo.Clear();
        }
        #endregion
        #region OpenVxSiteInBrowserCommand
        private void ExecuteOpenVxSiteInBrowserCommand()
        {
            if ((_siteManager.SelectedSite != null) && (!String.IsNullOrEmpty(_siteManager.SelectedSite.WebUrl)))
            {
                // Opens the site's web URL with a fixed portal path appended; nothing happens when
                // no site is selected or its URL is empty.
                Process.Start(_siteManager.SelectedSite.WebUrl + "\\portal\\#StorageManagement:");
            }
        }
        #endregion
        #region SelectedRecorderCallback
        /// <summary>
        /// Waits while any busy flag is set, for at most 5 × 60 × 1000 ms (five minutes), then
        /// under _lock checks the token and claims IsProcessingSelectedRecorderChanged. False means
        /// the wait timed out or a newer selection replaced this one. The claim is checked again
        /// under the lock because another request may take the flag between the wait and the lock,
        /// in which case the loop waits again.
        /// </summary>
        private async Task<bool> AcquireSelectedRecorderChangedLock(ulong lockToken)
        {
            bool lockAcquired = false;
            while (!lockAcquired)
            {
                // Exit the loop if waiting for too long
                if (!await TaskUtils.WaitOnCondition(5 * 60 * 1000, 100, () => 
                { 
                    return IsProcessingSelectedRecorderChanged || 
                            IsVxStorageConfigurationProcess || 
                            IsLoadingAssignedDataSources || 
                            _isClearingView || 
                            _isReloadingView || 
                            _isFilteringDataSourcesByTags; 
                }))
                {
                    return false;
                }

                lock (_lock)
                {
                    // Exit the loop if the request is outdated
                    if (lockToken != _lockToken)
                    {
                        return false;
                    }
                    // Acquire lock if it's available
                    if (!IsProcessingSelectedRecorderChanged)
                    {
                        IsProcessingSelectedRecorderChanged = true;
                        lockAcquired = true;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Runs one recorder switch after claiming the flag: sets each row's editability, loads the
        /// assigned sources, then loads the configuration. The flag is released in the finally
        /// block, and a request that fails to claim it does nothing.
        /// </summary>
        private async Task ExecuteSelectedRecorderChanged(DrareDorDataStorageModel dataStorageModel, ulong lockToken)
        {
            if (await AcquireSelectedRecorderChangedLock(lockToken))
            {
                try
                {
                    EnableAllDataSources(dataStorageModel, CanUpdateDataStorage(dataStorageModel));
                    await LoadAssignedDataSources(dataStorageModel);
                    await GetAllVxStorageConfig(dataStorageModel);
                }
                catch (Exception ex)
                {
                    Log.DebugException("Exception occurred in manage recorders view model when switching devices", ex);
                }
                finally
                {
                    IsProcessingSelectedRecorderChanged = false;
                }
            }
        }
        #endregion
        #region ViewContextType
        /// <summary>
        /// Handles a site change: refreshes the VX Pro flag, clears selected tags, reloads tags for
        /// a VX site or clears the filter otherwise, then decides through HandleSelectedTabChanged
        /// whether to reload or clear. Any exception is logged, not rethrown.
        /// </summary>
        private async Task HandleViewContextTypeChanged()
        {
            try
            {
                IsSystemVxPro = await _serClient.IsSystemVxPro();

                if(FilterDataSourceInfo != null)
                {
                    if(FilterDataSourceInfo.SelectedTags?.Count > 0)
                    {
                        // Clearing the tags may raise CollectionChanged and start
                        // SelectedTagsChanged, which reloads the data sources with no tag filter.
                        FilterDataSourceInfo.SelectedTags.Clear();
                    }
                }

                if (FilterDataSourceInfo != null)
                {
                    if (_siteManager.SelectedSite.ViewContextType.Equals(ViewContexts.VX_SITE))
                    {
                        await FilterDataSourceInfo.LoadTags();
                    }
                    else
                    {
                        FilterDataSourceInfo.Clear();
                    }
                }

                await HandleSelectedTabChanged();
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred in manage recorders view model when switched view context", ex);
            }
        }
        #endregion
        #region SelectedTab
        /// <summary>
        /// Data is kept only while a VX site is selected and this tab is showing; switching away
        /// clears everything, so returning always reloads from the server.
        /// </summary>
        private async Task HandleSelectedTabChanged()
        {
            if (_siteManager.SelectedSite != null && _siteManager.SelectedSite.ViewContextType.Equals(ViewContexts.VX_SITE) && _tabOwnerViewModel.SelectedTab == this)
            {
                await ReloadView();
            }
            else
            {
                ClearView();
            }
        }

        /// <summary>
        /// Full reload in order: clear lists, install the filter, load recorders, load data
        /// sources, load assignments, then reselect the previously selected recorder by StorageId
        /// among the new instances. _isReloadingView holds back recorder switches queued by the
        /// selections made along the way.
        /// </summary>
        private async Task ReloadView()
        {
            _isReloadingView = true;
            try
            {
                DrareDorDataStorageModel selectedDevice = SelectedDevice;
                String selectedRecorderId = null;

                if (_recorders?.Any() == true)
                {
                    // The selection is remembered by StorageId because LoadDataStorages produces
                    // new recorder instances.
                    selectedRecorderId = selectedDevice.StorageId;
                    _recorders.Clear();
                    NotifyPropertyChanged("DevicesView");
                }

                if(AssignedDataSources != null)
                {
                    AssignedDataSources.Clear();
                }

                if (DataSourcesList != null)
                {
                    DataSourcesList.Clear();
                }

                // The filter must be installed before loading, since ShownDataSources and the
                // status texts run it.
                ApplyDataSourceFilter();

                // RestoreState inside this call already selects the saved or first recorder, so
                // the later reselection may change the selection a second time.
                await LoadDataStorages();
                await LoadDataSourcesList();
                await LoadAssignedDataSources(selectedDevice);

                // For example, if recorder R2 was selected and still exists after the reload, it
                // is selected again even when the saved recorder ID points at R1.
                if (_recorders?.Any() == true && selectedRecorderId != null)
                {
                    var recorder = _recorders.FirstOrDefault(recorder => recorder.StorageId.Equals(selectedRecorderId));
                    if(recorder != null)
                    {
                        SelectedDevice = recorder;
                    }
                }
                DevicesView.Refresh();

            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred in manage recorders view model when reloading view", ex);
            }
            finally
            {
                _isReloadingView = false;
            }
        }

        /// <summary>
        /// Cancels the current loads and empties the recorder, assigned and data source lists;
        /// SelectedDevice is left as it was. _isClearingView holds back recorder switches
        /// meanwhile.
        /// </summary>
        private void ClearView()
        {
            _isClearingView = true;
            try
            {
                if (_refreshAssignCancellation?.IsCancellationRequested == false)
                {
                    _refreshAssignCancellation.Cancel();
                    _refreshAssignCancellation.Dispose();
                }

                if (_loadDataSourceCancellation?.IsCancellationRequested == false)
                {
                    _loadDataSourceCancellation.Cancel();
                    _loadDataSourceCancellation.Dispose();
                }

                _recorders?.Clear();
                AssignedDataSources?.Clear();
                DataSourcesList?.Clear();
            }
            catch (Exception ex)
            {
                Log.DebugException("Exception occurred in manage recorders view model when clearing view", ex);
            }
            finally
            {
                _isClearingView = false;
            }
        }

        #endregion

        #region SaveState
        public void SaveState()
        {
            // Persists the recorder's ID, or null with no selection, which RestoreState matches
            // against later.
            _appEnvironment.SelectedRecorderId = SelectedDevice?.ID;
            _appEnvironment.Save();
        }
        #endregion
        #region RestoreState
        /// <summary>
        /// Selects the saved recorder by ID if it is still in the view, otherwise the first
        /// recorder in the view's sorted order, or null when there are none. Either assignment
        /// fires the SelectedDevice observer.
        /// </summary>
        public void RestoreState()
        {
            if (!String.IsNullOrEmpty(_appEnvironment.SelectedRecorderId))
            {
                SelectedDevice = DevicesView.OfType<DrareDorDataStorageModel>().FirstOrDefault(t => t.ID == _appEnvironment.SelectedRecorderId);
                if (SelectedDevice != null)
                {
                    return;
                }
            }

            SelectedDevice = DevicesView.OfType<DrareDorDataStorageModel>().FirstOrDefault();
        }
        #endregion

        #region SelectedTagsChanged
        /// <summary>
        /// Async void event handler. It reloads the data sources for the new tag set and re-marks
        /// them against the selected recorder, keeping _isFilteringDataSourcesByTags set throughout
        /// so the assigned-loading flag is left alone and recorder switches wait.
        /// </summary>
        private async void SelectedTagsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            try
            {
                _isFilteringDataSourcesByTags = true;
                await LoadDataSourcesList();
                await LoadAssignedDataSources(SelectedDevice);
            }
            finally
            {
                _isFilteringDataSourcesByTags = false;
            }
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Updates every row in the whole list, shown or not, that shares the source's
        /// ParentDeviceID. ToList takes a snapshot before the rows are changed.
        /// </summary>
        private void UpdateDataSourceDetails(DrareDorDataStorageModel dataStorageModel, DrareDorDataSourceModel dataSourceModel, bool enable = true, bool isSelected = true)
        {
            IEnumerable<SelectionItem<DrareDorDataSourceModel>> items = DataSourcesList.Where(dataSource =>
            {
                return dataSource.Element.ParentDeviceID.Equals(dataSourceModel.ParentDeviceID);
            });

            List<SelectionItem<DrareDorDataSourceModel>> list = items.ToList();

            foreach (var item in list)
            {
                UpdateDataSourceDetails(dataStorageModel, item, enable, isSelected);
            }
        }

        /// <summary>
        /// Applies the state to every row passing the current filter.
        /// </summary>
        private void UpdateDataSourceDetails(DrareDorDataStorageModel dataStorageModel, bool enable = true, bool isSelected = true)
        {
            foreach (SelectionItem<DrareDorDataSourceModel> dataSource in ShownDataSources)
            {
                UpdateDataSourceDetails(dataStorageModel, dataSource, enable, isSelected);
            }
        }

        /// <summary>
        /// Updates only rows that pass the current filter and whose DataSourceID is in the list.
        /// The call in UnassignDataSources' finally block resolves to this overload because it
        /// passes a string list.
        /// </summary>
        private void UpdateDataSourceDetails(DrareDorDataStorageModel dataStorageModel, IList<DrareDorDataSourceModel> dataSources, IList<string> failedDeviceIds, bool enable = true, bool isSelected = true)
        {
            foreach (SelectionItem<DrareDorDataSourceModel> selectableDataSource in ShownDataSources)
            {
                if (dataSources.Any(dataSource => dataSource.DataSourceID.Equals(selectableDataSource.Element.DataSourceID)))
                {
                    UpdateDataSourceDetails(dataStorageModel, selectableDataSource, enable, isSelected);
                }
            }
        }

        /// <summary>
        /// Same matching as the overload above: shown rows whose DataSourceID is in the list.
        /// </summary>
        private void UpdateDataSourceDetails(DrareDorDataStorageModel dataStorageModel, IList<DrareDorDataSourceModel> dataSources, bool enable = true, bool isSelected = true)
        {
            foreach (SelectionItem<DrareDorDataSourceModel> selectableDataSource in ShownDataSources)
            {
                if (dataSources.Any(dataSource => dataSource.DataSourceID.Equals(selectableDataSource.Element.DataSourceID)))
                {
                    UpdateDataSourceDetails(dataStorageModel, selectableDataSource, enable, isSelected);
                }
            }
        }

        /// <summary>
        /// Sets the checkbox and editability, then copies the row's editability onto the matching
        /// assigned-list model so both lists report the same state.
        /// </summary>
        private void UpdateDataSourceDetails(DrareDorDataStorageModel dataStorageModel, SelectionItem<DrareDorDataSourceModel> selectableDataSource, bool enable = true, bool isSelected = true)
        {
            selectableDataSource.IsSelected = isSelected;
            EnableDataSources(dataStorageModel, selectableDataSource, enable);
            if (AssignedDataSources != null && AssignedDataSources.Any())
            {
                DrareDorDataSourceModel assignedDataSourceDetails = AssignedDataSources.FirstOrDefault(dataSource => dataSource.DataSourceID.Equals(selectableDataSource.Element.DataSourceID));
                if (assignedDataSourceDetails != null)
                {
                    assignedDataSourceDetails.IsEditable = selectableDataSource.Element.IsEditable;
                }
            }
        }

        /// <summary>
        /// Applies EnableDataSources to every row, shown or not.
        /// </summary>
        private void EnableAllDataSources(DrareDorDataStorageModel dataStorageModel, bool isEditable = true)
        {
            DataSourcesList.ForEach(dataSource =>
            {
                EnableDataSources(dataStorageModel, dataSource, isEditable);
            });
        }

        /// <summary>
        /// With no recorder, every source is read-only. For embedded recorders, editability comes
        /// from the source itself: only sources whose Device is flagged IsDranetiaDevice qualify,
        /// and a PSIA_MEDIA source is blocked when any source on the same device is immersive.
        /// </summary>
        private void EnableDataSources(DrareDorDataStorageModel dataStorageModel, SelectionItem<DrareDorDataSourceModel> dataSource, bool isEditable = true)
        {
            if (dataStorageModel == null)
            {
                dataSource.Element.IsEditable = false;
            }
            else
            {
                if (dataStorageModel.StorageType == DataStorageType.RECORDER_EMBEDDED)
                {
                    // Only PSIA_MEDIA rows look at the whole device, and that check includes the
                    // row itself. For example, if device D has an immersive source, D's PSIA_MEDIA
                    // row becomes read-only, while a non-PSIA row looks only at its own
                    // IsImmersive flag.
                    bool otherEmbeddedSourcesAreOfImmersiveType = dataSource.Element.Type == DataSourceType.PSIA_MEDIA
                        ? DataSourcesList.Any(ds => ds.Element.ParentDeviceID.Equals(dataSource.Element.ParentDeviceID) && ds.Element.IsImmersive)
                        : dataSource.Element.IsImmersive;
                    dataSource.Element.IsEditable = (dataSource.Element.Device?.IsDranetiaDevice ?? false) && !otherEmbeddedSourcesAreOfImmersiveType;
                }
                else
                {
                    // For other storage types the caller's flag decides, such as
                    // CanUpdateDataStorage in ExecuteSelectedRecorderChanged or the enable
                    // argument during assignment.
                    dataSource.Element.IsEditable = isEditable;
                }
            }
        }

        private bool CanExecuteSetRecorderConfigurationCommand(ICloseable window)
        {
            // No configuration means there is nothing to save.
            if (ConfigVxStorage == null)
            {
                return false;
            }

            return !IsVxStorageConfigurationProcess;
        }

        /// <summary>
        /// Zeroes options whose checkbox is off, then saves only if the model is modified, closing
        /// the window without a call otherwise. After a successful save it reloads recorders,
        /// reselects the same one by StorageId, reloads its configuration, and copies its name into
        /// rows. The window stays open after a rejected save or an exception.
        /// </summary>
        private async Task ExecuteSetRecorderConfigurationCommand(ICloseable window)
        {
            DrareDorDataStorageModel dataStorageModel = SelectedDevice;
            ConfigVxStorageModel configVxStorage = ConfigVxStorage;
            if (dataStorageModel == null || configVxStorage == null)
            {
                return;
            }

            // For example, with the pruning checkbox off and the slider at 15, 0 is sent.
            if (!IsPruningThresholdSet)
            {
                PruningThreshold = DEFAULT_PRUNING_THRESHOLD;
            }
            if (!IsRetentionLimitSet)
            {
                RetentionLimit = DEFAULT_RETENTION_LIMIT;
            }

            // Re-derives both checkbox flags from the values just adjusted.
            UpdateIsRetentionLimitSet();

            if (!configVxStorage.IsModified)
            {
                window?.Close();
                return;
            }

            IsVxStorageConfigurationProcess = true;
            bool isSaved = false;

            try
            {
                // The client reports a failed save as false; it does not throw.
                isSaved = await _serClient.SetRecorderConfiguration(configVxStorage);
                if (!isSaved)
                {
                    _windowMgr.ShowErrorDialog(PhoenixStrings.FailedDialogTitle, PhoenixStrings.SaveSettingsErrorMessage);
                    // Returning here still runs the finally block, which clears the save flag but
                    // leaves the window open.
                    return;
                }

                String selectedRecorderId = null;

                if (_recorders?.Any() == true)
                {
                    selectedRecorderId = dataStorageModel.StorageId;
                    _recorders.Clear();
                }

                // This reload nulls ConfigVxStorage and re-runs RestoreState, so the configuration
                // is loaded again explicitly once the recorder is reselected below.
                await LoadDataStorages();

                if (_recorders?.Any() == true && selectedRecorderId != null)
                {
                    var recorder = _recorders.FirstOrDefault(recorder => recorder.StorageId.Equals(selectedRecorderId));
                    if (recorder != null)
                    {
                        SelectedDevice = recorder;

                        dataStorageModel = SelectedDevice;

                        if (dataStorageModel != null)
                        {
                            await GetAllVxStorageConfig(dataStorageModel);
                        }
                    }
                }

                DevicesView.Refresh();

                // Uses the reselected instance when one was found, otherwise the recorder the save
                // started with.
                RefreshRecorderDetails(dataStorageModel);

                DataSourcesView.Refresh();
            }
            catch (Exception ex)
            {
                Log.WarnException("Failed to get vx storage configuration details", ex);
            }
            finally
            {
                IsVxStorageConfigurationProcess = false;
                if (isSaved)
                {
                    window?.Close();
                }
            }
        }

        /// <summary>
        /// Closes the window first, then reloads the configuration from the server when it was
        /// modified or is missing, discarding unsaved edits. The checkbox flags are re-derived
        /// afterwards.
        /// </summary>
        private async Task ExecuteCancelConfigVxStorageCommand(ICloseable window)
        {
            DrareDorDataStorageModel dataStorageModel = SelectedDevice;
            window?.Close();
            if (dataStorageModel != null)
            {
                if (ConfigVxStorage?.IsModified ?? true)
                {
                    await GetAllDeviceConfigDetails(dataStorageModel);
                }
            }

            UpdateIsRetentionLimitSet();
        }

        /// <summary>
        /// Skips a null recorder; ExecuteSelectedRecorderChanged and the save path call it after a
        /// selection change.
        /// </summary>
        internal async Task GetAllVxStorageConfig(DrareDorDataStorageModel dataStorageModel)
        {
            if (dataStorageModel != null)
            {
                await GetAllDeviceConfigDetails(dataStorageModel);
            }
        }

        /// <summary>
        /// Loads the storage configuration for the recorder's parent device and fills in
        /// recorder-specific fields. Handlers on the old model are removed first so edits to a
        /// discarded model no longer rebuild the stream lists. A response for a different device is
        /// ignored and the previous model is kept.
        /// </summary>
        private async Task GetAllDeviceConfigDetails(DrareDorDataStorageModel dataStorageModel)
        {
            if (dataStorageModel == null)
            {
                return;
            }

            try
            {
                _configVxStoragePropertyObserver?.UnregisterHandler(x => x.VideoStreamSource)
                                                .UnregisterHandler(x => x.VideoStreamSource2);

                IsLoadingRecorderConfiguration = true;

                ConfigVxStorageModel configVxStorage;
                bool isStorageReadOnly = await _serClient.IsDataStorageReadOnly(dataStorageModel.ID);
                IsSelectedStorageReadOnly = isStorageReadOnly;

                configVxStorage = await _serClient.GetConfigVxStorageDetails(dataStorageModel.ParentDeviceID);
                if (configVxStorage.DeviceId == dataStorageModel.ParentDeviceID)
                {
                    _configVxStorageModel = configVxStorage;
                }

                if (_configVxStorageModel != null)
                {
                    // GapFillerInterval is in seconds, with 120 used when absent. For example, 600
                    // gives 10 and absent gives 2, while 45 gives 0 and is raised to the minimum
                    // of 1.
                    int selectedWatchDogInterval = (_configVxStorageModel.GapFillerInterval ?? 120) / SECONDS_PER_MINUTE;
                    _selectedBackfillInterval = selectedWatchDogInterval > 0 ? selectedWatchDogInterval : MINIMUM_GAP_FILLER_INTERVAL;
                    _configVxStorageModel.DataStorageId = dataStorageModel.ID;
                    _configVxStorageModel.RecorderName = dataStorageModel.Name;
                    _configVxStorageModel.IsRecorderNameEditable = await _serClient.CheckRenameDataStorageAvailablityAsync(_configVxStorageModel.DataStorageId);
                    _configVxStorageModel.IsFailoverEnabled = dataStorageModel.Failover;
                    // Reset after the recorder fields are filled in, so the freshly loaded model
                    // starts unmodified and cancel or save see only user edits.
                    _configVxStorageModel.IsModified = false;
                    _configVxStoragePropertyObserver = new PropertyObserver<ConfigVxStorageModel>(ConfigVxStorage)
                        .RegisterHandler(x => x.VideoStreamSource, x =>
                        {
                            UpdateAvailableVideoStreamSources();
                        })
                        .RegisterHandler(x => x.VideoStreamSource2, x =>
                        {
                            UpdateAvailableVideoStreamSources();
                        });
                }

                // An empty supported list from the server falls back to Primary and Secondary.
                _supportedVideoStreamTypes = ConfigVxStorage.VideoStreamSourceSupportedTypes.Any() ? ConfigVxStorage.VideoStreamSourceSupportedTypes : DEFAULT_VIDEO_STREAM_SOURCE_SUPPORTED_TYPES;

                UpdateAvailableVideoStreamSources();
                UpdateIsRetentionLimitSet();
                NotifyPropertyChanged("ConfigVxStorage");
            }
            finally
            {
                IsLoadingRecorderConfiguration = false;
            }
        }

        /// <summary>
        /// Derives each checkbox from whether its value is positive. Values are positive whenever a
        /// flag turns on here, so the minimum-value seeding in the setters does not apply; with no
        /// configuration both flags go off.
        /// </summary>
        private void UpdateIsRetentionLimitSet()
        {
            IsPruningThresholdSet = PruningThreshold > 0;
            IsRetentionLimitSet = RetentionLimit > 0;
            
        }

        /// <summary>
        /// Each stream's list excludes the other stream's current choice. For example, with Primary
        /// and Secondary supported, first stream Primary and second None, the first list is
        /// {Primary, Secondary} and the second is {None, Secondary}.
        /// </summary>
        private void UpdateAvailableVideoStreamSources()
        {
            FirstStreamAvailableSourceTypes = GenerateAvailableStreamToRecord(ConfigVxStorage.VideoStreamSource2, false);
            SecondStreamAvailableSourceTypes = GenerateAvailableStreamToRecord(ConfigVxStorage.VideoStreamSource, true);
        }

        /// <summary>
        /// Builds the selectable types from _supportedVideoStreamTypes, dropping the one already
        /// taken; a null alreadyTaken drops nothing. It needs a configuration load to have set the
        /// supported types.
        /// </summary>
        private List<VideoStreamSourceType> GenerateAvailableStreamToRecord(VideoStreamSourceType? alreadyTaken, bool includeNone)
        {
            List<VideoStreamSourceType> availableTypes = new List<VideoStreamSourceType>();
            if (includeNone)
            {
                availableTypes.Add(VideoStreamSourceType.None);
            }
            foreach (VideoStreamSourceType type in _supportedVideoStreamTypes)
            {
                if (type != alreadyTaken)
                {
                    availableTypes.Add(type);
                }
            }

            return availableTypes;
        }
        #endregion
        #region Members
        /// <summary>
        /// Used when the server reports no supported stream types.
        /// </summary>
        private static readonly List<VideoStreamSourceType> DEFAULT_VIDEO_STREAM_SOURCE_SUPPORTED_TYPES = new List<VideoStreamSourceType>() { VideoStreamSourceType.Primary, VideoStreamSourceType.Secondary };
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly ISerenityClientService _serClient;
        private readonly ITabOwnerViewModel _tabOwnerViewModel;
        private readonly IDispatcher _dispatcher;
        private readonly ISchedulerFactory _schedulerFactory;
        private readonly IAppEnvironment _appEnvironment;

        /// <summary>
        /// Delays RefreshCollectionViews work triggered by filter changes.
        /// </summary>
        private readonly IActionDelayer _refreshCollectionViewDelayer;
        /// <summary>
        /// Delays recorder switches triggered by the SelectedDevice observer.
        /// </summary>
        private readonly IActionDelayer _updateSelectedDeviceDelayer;

        /// <summary>
        /// Backing list for DevicesView, replaced by LoadDataStorages and cleared by ReloadView,
        /// ClearView and the save path.
        /// </summary>
        private List<DrareDorDataStorageModel> _recorders = new List<DrareDorDataStorageModel>();

        /// <summary>
        /// Token source of the latest RefreshAssignmentDetail call.
        /// </summary>
        private CancellationTokenSource _refreshAssignCancellation;

        /// <summary>
        /// Token source of the data source load in progress; each new load cancels the previous
        /// one.
        /// </summary>
        private CancellationTokenSource _loadDataSourceCancellation;

        private readonly PropertyObserver<FilterDataSourceViewModel> _filterDataSourceViewModelPropertyObserver;
        private readonly PropertyObserver<SiteListManager> _siteManagerPropertyObserver;
        private readonly PropertyObserver<DrareDorWindowViewModel> _tabPropertyObserver;
        private readonly PropertyObserver<ManageVXSiteRecordersViewModel> _manageVXSiteRecordersViewModelPropertyObserver;

        private bool _isProcessingSelectedRecorderChanged;
        private bool _isClearingView;
        private bool _isReloadingView;

        private ICollectionView _dataStoragesView;
        private DrareDorDataStorageModel _selectedDevice;
        private ObservableCollection<SelectionItem<DrareDorDataSourceModel>> _dataSourcesList;
        private ListCollectionView _dataSourcesView;

        private ObservableCollection<DrareDorDataSourceModel> _assignedDataSources;

        private bool _showEmptyView;

        /// <summary>
        /// Unfiltered data source total from the last load without tags, or 0 after a reset, in
        /// which case the list's own count is used.
        /// </summary>
        private int _dataSourceCount = 0;
        /// <summary>
        /// Captures the loading flag on entry to LoadDataSourcesList so its finally block can
        /// restore it.
        /// </summary>
        private bool _isLoadDataSourceInProgress = false;

        private ConfigVxStorageModel _configVxStorageModel;
        private PropertyObserver<ConfigVxStorageModel> _configVxStoragePropertyObserver;
        private bool _isVxStorageConfigurationProcess;

        private bool _isAllDataSourcesAssigned;

        private bool _isLoadingRecorderConfiguration;
        private int _selectedTabIndex;
        /// <summary>
        /// Two minutes matches the 120-second default used when a loaded configuration has no gap
        /// filler interval.
        /// </summary>
        private int _selectedBackfillInterval = 2;

        private readonly List<int> _backfillIntervals = new List<int>() { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
           
        private readonly List<int> _backfillAttempts = new List<int>() { 1, 2, 3, 4, 5 };

        private readonly List<int> _maxOutboundBitrates = new List<int> { 1000, 2000, 10000 };

        /// <summary>
        /// Incremented under _lock for each selection; only the request holding the latest value
        /// may proceed.
        /// </summary>
        private ulong _lockToken;
        /// <summary>
        /// Guards _lockToken and the claim of IsProcessingSelectedRecorderChanged.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Null until the first configuration load sets it from the server's list or the defaults.
        /// </summary>
        private List<VideoStreamSourceType> _supportedVideoStreamTypes;

        // Determines whether pruning threshold has been set
        private bool _isPruningThresholdSet;
        /// <summary>
        /// Backing field for IsRetentionLimitSet, which decides whether MaxPruningThreshold follows
        /// RetentionLimit.
        /// </summary>
        private bool _isRetentionLimitSet;
        #endregion
    }
}
