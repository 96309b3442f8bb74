/*
 * Holds the filter state behind the device list: four checkbox lists for device type, device
 * state, commission status and authentication status, plus a discovery-status mask with no
 * checkbox list. Each part is mirrored as a bit mask in the FilterDeviceModel held by
 * FilterDetails. Every checkbox command goes through a matching Set...FilterItems method. That
 * method ticks or unticks the items sharing bits with a mask, then ORs those bits into the model
 * or clears them. For all but discovery it also stores the result in
 * _appEnvironment.BitwiseDeviceFilters, which the constructor reads back so a new instance
 * restores the last selections. Tags for the tag filter are loaded separately by LoadFilterInfo.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using Dranetia.Phoenix.Common.Components.TagSelector;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.Common.Util;
using Dranetia.Phoenix.DrareDor.Services;
using Dranetia.Phoenix.DrareDor.Services.WindowManager;
using Dranetia.Phoenix.DrareDor.Tabs.VXSites;
using Dranetia.Phoenix.DrareDor.ViewModel;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public class FilterDeviceViewModel : FilterBaseViewModel
    {
        private const string APPLICATION_NAME = "VxToolbox";
        private readonly IGlobalWindowManager _windowMgr;
        private readonly ISiteListManager _siteManager;
        private readonly IClientService _clientService;
        private readonly IAppEnvironment _appEnvironment;

        /// <summary>
        /// These lists are get-only: the constructor swaps in generated lists, and after that they
        /// change only in place (SetDeviceTypeFilterItemList clears and refills
        /// DeviceTypeFilterItems), so bound views keep the same instances.
        /// </summary>
        public ObservableCollection<CheckBoxFilterItem<DeviceType>> DeviceTypeFilterItems { get; } = new ObservableCollection<CheckBoxFilterItem<DeviceType>>();
        public ObservableCollection<CheckBoxFilterItem<DeviceState>> DeviceStateFilterItems { get; } = new ObservableCollection<CheckBoxFilterItem<DeviceState>>();
        public ObservableCollection<CheckBoxFilterItem<CommissionStatus>> CommissionStatusFilterItems { get; } = new ObservableCollection<CheckBoxFilterItem<CommissionStatus>>();
        public ObservableCollection<CheckBoxFilterItem<AuthenticationStatus>> AuthenticationStatusFilterItems { get; } = new ObservableCollection<CheckBoxFilterItem<AuthenticationStatus>>();

        /// <summary>
        /// Source for AvailableTypes: the AllDevices mask cast to DeviceType, plus Encoder and
        /// Decoder.
        /// </summary>
        private readonly List<Enum> _availableTypes = new List<Enum>()
        {
            (DeviceType)BitwiseDeviceTypeCollection.AllDevices,
            DeviceType.Encoder,
            DeviceType.Decoder
        };

        /// <summary>
        /// Each category follows the same order: create the command, generate the unticked items,
        /// read the stored mask, then apply it. The items must exist before the Set call, because
        /// it can tick only items already in the list. When useActiveFilters is false, the stored
        /// masks are ignored and every category starts from its default.
        /// </summary>
        public FilterDeviceViewModel(IGlobalWindowManager windowMgr, ISiteListManager siteManager, IClientService clientService, IAppEnvironment appEnvironment, bool useActiveFilters = true)
        {
            _windowMgr = windowMgr;
            _siteManager = siteManager;
            _clientService = clientService;
            _appEnvironment = appEnvironment;
            ClearAllFilterCommand = new RelayCommand(ExecuteClearAllFilterCommand);

            FilterDetails = new FilterDeviceModel();
            // Keeps IsVxSystemSelected in step with the site manager whenever that property
            // changes on it.
            _siteManagerPropertyObserver = new PropertyObserver<ISiteListManager>(_siteManager)
                .RegisterHandler(x => x.IsVxSystemSelected, x =>
                {
                    this.IsVxSystemSelected = x.IsVxSystemSelected;
                });
            // Copies the current value once, so the property is right before any change is
            // reported.
            IsVxSystemSelected = _siteManager.IsVxSystemSelected;
            DeviceTypeCheckboxCommand = new RelayCommand<CheckBoxFilterItem<DeviceType>>(ExecuteDeviceTypeCheckboxCommand);
            DeviceTypeFilterItems = GenerateDeviceTypeFilterItems();
            // If no "DeviceType" entry is stored, or stored filters are ignored, the whole
            // AllDevices mask is ticked.
            if (!_appEnvironment.BitwiseDeviceFilters.TryGetValue("DeviceType", out int type) || !useActiveFilters)
            {
                type = BitwiseDeviceTypeCollection.AllDevices;
            }

            // Clear the existing filter, and start using Bitwise
            FilterDeviceModel.UnsetFilters();

            // This runs after UnsetFilters, because the Set methods OR into whatever the model
            // already holds rather than replacing it.
            SetDeviceTypeFilterItems(type, true);


            DeviceStateCheckboxCommand = new RelayCommand<CheckBoxFilterItem<DeviceState>>(ExecuteDeviceStateCheckboxCommand);
            DeviceStateFilterItems = GenerateDeviceStateFilterItems();

            if (!_appEnvironment.BitwiseDeviceFilters.TryGetValue("DeviceState", out int state) || !useActiveFilters)
            {
                state = BitwiseDeviceStateCollection.AllStateAndDiscovery;
            }

            SetDeviceStateFilterItems(state, true);

            CommissionStatusCheckboxCommand = new RelayCommand<CheckBoxFilterItem<CommissionStatus>>(ExecuteCommissionStatusCheckboxCommand);
            CommissionStatusFilterItems = GenerateCommissionStatusFilterItem();

            if (!_appEnvironment.BitwiseDeviceFilters.TryGetValue("CommissionStatus", out int status) || !useActiveFilters)
            {
                // The default includes Complete, but no Complete checkbox is generated, so that
                // bit changes only through whole-mask calls like this one.
                status = BitwiseCommissionStatusCollection.Complete | BitwiseCommissionStatusCollection.Incomplete | BitwiseCommissionStatusCollection.CommissioningFailed;
            }

            SetCommissionStatusFilterItems(status, true);

            AuthenticationStatusCheckboxCommand = new RelayCommand<CheckBoxFilterItem<AuthenticationStatus>>(ExecuteAuthenticationStatusCheckboxCommand);
            AuthenticationStatusFilterItems = GenerateAuthenticationStatusFilterItem();

            if (!_appEnvironment.BitwiseDeviceFilters.TryGetValue("AuthenticationStatus", out int auth) || !useActiveFilters)
            {
                auth = BitwiseAuthenticationStatusCollection.Complete | BitwiseAuthenticationStatusCollection.Incomplete | BitwiseAuthenticationStatusCollection.ProvisioningFailed;
            }

            SetAuthenticationStatusFilterItems(auth, true);
            // The discovery mask is not read from storage, so it always starts with all three bits
            // set.
            SetDiscoveryStatusFilterItems(BitwiseDiscoveryStatusCollection.Complete | BitwiseDiscoveryStatusCollection.Discovering | BitwiseDiscoveryStatusCollection.Required, true);
        }

        /// <summary>
        /// This is null when FilterDetails holds another type. Every Set...FilterItems method
        /// dereferences it.
        /// </summary>
        public FilterDeviceModel FilterDeviceModel => FilterDetails as FilterDeviceModel;

        /// <summary>
        /// Rebuilt from _availableTypes on each read.
        /// </summary>
        public IList AvailableTypes => typeof(DeviceType).GetLocalizedDescriptionList(_availableTypes);

        public IList AvailableStatus => typeof(DeviceState).GetLocalizedDescriptionList();

        public IList AvailableTagFilterTypes => typeof(TagFilterType).GetLocalizedDescriptionList();

        private IList<CollapsedTagsModel> _availableTags;

        public IList<CollapsedTagsModel> AvailableTags
        {
            get { return _availableTags; }
            private set { Set(ref _availableTags, value); }
        }

        private ViewContexts _viewContextType;

        public ViewContexts ViewContextType
        {
            get
            {
                return _viewContextType;
            }

            set
            {
                Set(ref _viewContextType, value);
            }
        }

        /// <summary>
        /// A null SelectedSite compares unequal to None, so the filter is enabled when no site is
        /// selected.
        /// </summary>
        public bool EnableListTypeFilter => _siteManager.SelectedSite?.ViewContextType != ViewContexts.None;

        private bool _isDiscoveryBannerVisible;

        public bool IsDiscoveryBannerVisible
        {
            get => _isDiscoveryBannerVisible;
            set
            {
                // Set reports true only on an actual change. So only a true-to-false change
                // restores the full discovery mask, and that assignment replaces the mask instead
                // of ORing into it. Showing the banner leaves the mask as it is.
                if (Set(ref _isDiscoveryBannerVisible, value) && value == false)
                {
                    FilterDeviceModel.DiscoveryStatus = (DiscoveryStatus)(BitwiseDiscoveryStatusCollection.Complete | BitwiseDiscoveryStatusCollection.Discovering | BitwiseDiscoveryStatusCollection.Required);
                }
            }
        }


        private bool _isVxSystemSelected;

        public bool IsVxSystemSelected
        {
            get
            {
                return _isVxSystemSelected;
            }

            set
            {
                Set(ref _isVxSystemSelected, value);
            }
        }

        private string _filterTextTooltip;

        public string FilterTextTooltip
        {
            get
            {
                return _filterTextTooltip;
            }
            set
            {
                Set(ref _filterTextTooltip, value);
            }
        }

        /// <summary>
        /// Held in a field for the life of the view model, so the IsVxSystemSelected handler stays
        /// registered.
        /// </summary>
        private readonly PropertyObserver<ISiteListManager> _siteManagerPropertyObserver;

        #region Commands

        public ICommand DeviceTypeCheckboxCommand { get; private set; }
        public ICommand DeviceStateCheckboxCommand { get; private set; }
        public ICommand CommissionStatusCheckboxCommand { get; private set; }
        public ICommand AuthenticationStatusCheckboxCommand { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// Clears the tag list in place, so a view bound to it sees it emptied, and resets the
        /// model.
        /// </summary>
        public override void Cleanup()
        {
            base.Cleanup();
            AvailableTags?.Clear();
            (FilterDetails as FilterDeviceModel)?.Clear();
        }

        /// <summary>
        /// Resets only the model, so the checkboxes keep their ticks until something re-applies
        /// masks.
        /// </summary>
        public void Clear()
        {
            (FilterDetails as FilterDeviceModel)?.Clear();
        }

        public void ClearTags()
        {
            (FilterDetails as FilterDeviceModel)?.ClearTagsDetails();
        }

        #endregion

        #region Private methods

        /// <summary>
        /// The model is cleared first, so the default masks are ORed into clean values and every
        /// box ends up ticked.
        /// </summary>
        private void ExecuteClearAllFilterCommand()
        {
            Clear();
            SetDeviceTypeFilterItems(BitwiseDeviceTypeCollection.AllDevices, true);
            SetDeviceStateFilterItems(BitwiseDeviceStateCollection.AllStateAndDiscovery, true);
            SetCommissionStatusFilterItems(BitwiseCommissionStatusCollection.Complete | BitwiseCommissionStatusCollection.Incomplete | BitwiseCommissionStatusCollection.CommissioningFailed, true);
            SetAuthenticationStatusFilterItems(BitwiseAuthenticationStatusCollection.Complete | BitwiseAuthenticationStatusCollection.Incomplete | BitwiseAuthenticationStatusCollection.ProvisioningFailed, true);
            SetDiscoveryStatusFilterItems(BitwiseDiscoveryStatusCollection.Complete | BitwiseDiscoveryStatusCollection.Discovering | BitwiseDiscoveryStatusCollection.Required, true);
        }

        /// <summary>
        /// Passing false unticks every box and clears the same default bits from the model.
        /// </summary>
        public void ResetFilteringCheckBoxes(bool state = true)
        {
            SetDeviceTypeFilterItems(BitwiseDeviceTypeCollection.AllDevices, state);
            SetDeviceStateFilterItems(BitwiseDeviceStateCollection.AllStateAndDiscovery , state);
            SetCommissionStatusFilterItems(BitwiseCommissionStatusCollection.Complete | BitwiseCommissionStatusCollection.Incomplete | BitwiseCommissionStatusCollection.CommissioningFailed, state);
            SetAuthenticationStatusFilterItems(BitwiseAuthenticationStatusCollection.Complete | BitwiseAuthenticationStatusCollection.Incomplete | BitwiseAuthenticationStatusCollection.ProvisioningFailed, state);
            SetDiscoveryStatusFilterItems(BitwiseDiscoveryStatusCollection.Complete | BitwiseDiscoveryStatusCollection.Discovering | BitwiseDiscoveryStatusCollection.Required, state);
        }

        /// <summary>
        /// Example: the model holds 0b0110, and the mask 0b0010 is applied with isChecked false;
        /// 0b0110 &amp; ~0b0010 gives 0b0100, and only items sharing bit 0b0010 are unticked. The
        /// new value is then stored, so the next instance restores it.
        /// </summary>
        public void SetDeviceTypeFilterItems(int bitwiseDeviceTypeFilter, bool isChecked)
        {
            foreach (var deviceType in DeviceTypeFilterItems)
            {
                // The test asks whether any bits overlap, so a multi-bit mask like AllDevices
                // touches every item it covers.
                if (((int)deviceType.EnumValue & bitwiseDeviceTypeFilter) > 0)
                {
                    deviceType.IsChecked = isChecked;
                }
            }

            FilterDeviceModel.DeviceType = (DeviceType)(isChecked ? ((int)FilterDeviceModel.DeviceType | bitwiseDeviceTypeFilter) : ((int)FilterDeviceModel.DeviceType & ~bitwiseDeviceTypeFilter));
            _appEnvironment.BitwiseDeviceFilters["DeviceType"] = (int)FilterDeviceModel.DeviceType;
        }

        /// <summary>
        /// Unticking AllDevices first clears those bits from the model and storage. The list is
        /// then rebuilt from a fresh master list, keeping only entries that overlap the allowed
        /// mask. All kept entries start unticked.
        /// </summary>
        public void SetDeviceTypeFilterItemList(int bitwiseDeviceTypeFilter)
        {
            // Un-check all, and then "Remove" any not-allowed devices.
            SetDeviceTypeFilterItems(BitwiseDeviceTypeCollection.AllDevices, false);
            DeviceTypeFilterItems.Clear();
            var masterList = GenerateDeviceTypeFilterItems();
            
            foreach (var deviceType in masterList)
            {
                if (((int)deviceType.EnumValue & bitwiseDeviceTypeFilter) > 0)
                {
                    DeviceTypeFilterItems.Add(deviceType);
                }
            }
        }

        /// <summary>
        /// Same pattern as SetDeviceTypeFilterItems, stored under "DeviceState".
        /// </summary>
        private void SetDeviceStateFilterItems(int bitwiseDeviceStateFilter, bool isChecked)
        {
            foreach (var deviceState in DeviceStateFilterItems)
            {
                if (((int)deviceState.EnumValue & bitwiseDeviceStateFilter) > 0)
                {
                    deviceState.IsChecked = isChecked;
                }
            }

            FilterDeviceModel.DeviceState = (DeviceState)(isChecked ? ((int)FilterDeviceModel.DeviceState | bitwiseDeviceStateFilter) : ((int)FilterDeviceModel.DeviceState & ~bitwiseDeviceStateFilter));
            _appEnvironment.BitwiseDeviceFilters["DeviceState"] = (int)FilterDeviceModel.DeviceState;
        }

        /// <summary>
        /// Same pattern, stored under "CommissionStatus".
        /// </summary>
        private void SetCommissionStatusFilterItems(int bitwiseCommissionStatusFilter, bool isChecked)
        {
            foreach (var item in CommissionStatusFilterItems)
            {
                if (((int)item.EnumValue & bitwiseCommissionStatusFilter) > 0)
                {
                    item.IsChecked = isChecked;
                }
            }

            FilterDeviceModel.CommissionStatus = (CommissionStatus)(isChecked ? ((int)FilterDeviceModel.CommissionStatus | bitwiseCommissionStatusFilter) : ((int)FilterDeviceModel.CommissionStatus & ~bitwiseCommissionStatusFilter));
            _appEnvironment.BitwiseDeviceFilters["CommissionStatus"] = (int)FilterDeviceModel.CommissionStatus;
        }

        /// <summary>
        /// Same pattern, stored under "AuthenticationStatus".
        /// </summary>
        private void SetAuthenticationStatusFilterItems(int bitwiseAuthenticationStatusFilter, bool isChecked)
        {
            foreach (var item in AuthenticationStatusFilterItems)
            {
                if (((int)item.EnumValue & bitwiseAuthenticationStatusFilter) > 0)
                {
                    item.IsChecked = isChecked;
                }
            }
            FilterDeviceModel.AuthenticationStatus = (AuthenticationStatus)(isChecked ? ((int)FilterDeviceModel.AuthenticationStatus | bitwiseAuthenticationStatusFilter) : ((int)FilterDeviceModel.AuthenticationStatus & ~bitwiseAuthenticationStatusFilter));
            _appEnvironment.BitwiseDeviceFilters["AuthenticationStatus"] = (int)FilterDeviceModel.AuthenticationStatus;
        }

        /// <summary>
        /// Updates the model only. Nothing is ticked and nothing is stored, so the discovery mask
        /// does not outlive this instance.
        /// </summary>
        private void SetDiscoveryStatusFilterItems(int bitwiseDiscoveryStatusFilter, bool isChecked)
        {
            FilterDeviceModel.DiscoveryStatus = (DiscoveryStatus)(isChecked ? ((int)FilterDeviceModel.DiscoveryStatus | bitwiseDiscoveryStatusFilter) : ((int)FilterDeviceModel.DiscoveryStatus & ~bitwiseDiscoveryStatusFilter));
        }

        /// <summary>
        /// Tags are fetched only from an ISerenityClientService while a Vx system is selected. If
        /// no Vx system is selected, tags stays null and AvailableTags becomes an empty list.
        /// </summary>
        public async Task LoadFilterInfo()
        {
            IList<TagModel> tags = null;
            if (_clientService is ISerenityClientService serenityClientService)
            {
                if (_siteManager.IsVxSystemSelected)
                {
                    tags = await serenityClientService.GetTags();
                }

                var availableTags = TagFilterHelper.CollapseTags(tags);
                AvailableTags = availableTags;
            }
            else
            {
                // Other client services keep the existing list object but empty it. A null list
                // stays null.
                AvailableTags?.Clear();
            }
        }

        /// <summary>
        /// This relies on the binding having already flipped IsChecked, so the item's own value is
        /// both the mask and the new state.
        /// </summary>
        public void ExecuteDeviceTypeCheckboxCommand(CheckBoxFilterItem<DeviceType> filterItem)
        {
            SetDeviceTypeFilterItems((int)filterItem.EnumValue, filterItem.IsChecked);
        }

        public void ExecuteDeviceStateCheckboxCommand(CheckBoxFilterItem<DeviceState> filterItem)
        {
            SetDeviceStateFilterItems((int)filterItem.EnumValue, filterItem.IsChecked);
        }

        public void ExecuteCommissionStatusCheckboxCommand(CheckBoxFilterItem<CommissionStatus> filterItem)
        {
            SetCommissionStatusFilterItems((int)filterItem.EnumValue, filterItem.IsChecked);
        }

        public void ExecuteAuthenticationStatusCheckboxCommand(CheckBoxFilterItem<AuthenticationStatus> filterItem)
        {
            SetAuthenticationStatusFilterItems((int)filterItem.EnumValue, filterItem.IsChecked);
        }

        /// <summary>
        /// The list order is the display order, and every item starts unticked until a Set call
        /// ticks it.
        /// </summary>
        private ObservableCollection<CheckBoxFilterItem<DeviceType>> GenerateDeviceTypeFilterItems()
        {
            return new ObservableCollection<CheckBoxFilterItem<DeviceType>>
            {
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Encoder, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Decoder, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Recorder, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.NVR, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.MegaPixelCamera, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Interactor, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.TMA, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.eSCR, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.MegaPixelPTZ, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.ExpertPTZ, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.MultiSensor, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.ThermalCamera, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.UnMgdDevice, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Panoramic, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.FixedDimCamera, false),
                    new CheckBoxFilterItem<DeviceType>(DeviceType.Camera, false)

                };
        }

        /// <summary>
        /// Only Online and Offline get boxes. Any other bits in AllStateAndDiscovery stay set in
        /// the model with no box to clear them.
        /// </summary>
        private ObservableCollection<CheckBoxFilterItem<DeviceState>> GenerateDeviceStateFilterItems()
        {
            return new ObservableCollection<CheckBoxFilterItem<DeviceState>>
            {
                new CheckBoxFilterItem<DeviceState>(DeviceState.Online, false),
                new CheckBoxFilterItem<DeviceState>(DeviceState.Offline, false)
            };
        }

        /// <summary>
        /// Only Incomplete and CommissioningFailed get boxes.
        /// </summary>
        private ObservableCollection<CheckBoxFilterItem<CommissionStatus>> GenerateCommissionStatusFilterItem()
        {
            return new ObservableCollection<CheckBoxFilterItem<CommissionStatus>>
            {
                new CheckBoxFilterItem<CommissionStatus>(CommissionStatus.Incomplete, false),
                new CheckBoxFilterItem<CommissionStatus>(CommissionStatus.CommissioningFailed, false)
            };
        }

        private ObservableCollection<CheckBoxFilterItem<AuthenticationStatus>> GenerateAuthenticationStatusFilterItem()
        {
            return new ObservableCollection<CheckBoxFilterItem<AuthenticationStatus>>
            {
                new CheckBoxFilterItem<AuthenticationStatus>(AuthenticationStatus.Incomplete, false),
                new CheckBoxFilterItem<AuthenticationStatus>(AuthenticationStatus.ProvisioningFailed, false)
            };
        }
        #endregion
    }
}
