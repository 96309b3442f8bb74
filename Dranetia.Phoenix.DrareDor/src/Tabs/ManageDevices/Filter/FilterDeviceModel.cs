/*
 * Holds the criteria for filtering the device list: inherited free text, a regular expression,
 * five enum criteria, a tag filter mode and the selected tags. The constructor calls Clear, so a
 * new filter starts with every enum at None, no text and no tags. IsFilterEnabled reports whether
 * any criterion differs from that cleared state. UnsetFilters instead sets the five enums to Unset
 * and leaves the text and tags as they are.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter
{
    public class FilterDeviceModel : FilterBaseModel
    {
        /// <summary> Local private variables</summary>
        private DeviceType _deviceType;
        private DeviceState _deviceState;
        private CommissionStatus _commissionStatus;
        private AuthenticationStatus _authenticationStatus;
        private DiscoveryStatus _discoveryStatus;
        /// <summary>
        /// ALL is the starting mode, and IsFilterEnabled treats it as no tag filtering.
        /// </summary>
        private TagFilterType _tagFilterType = TagFilterType.ALL;
        private DeviceTabDisplayType _typeToDisplay;
        private ObservableCollection<object> _selectedTags = new ObservableCollection<object>();

        public FilterDeviceModel()
        {
            Clear();
        }

        public DeviceType DeviceType
        {
            get { return _deviceType; }
            set { Set<DeviceType>(ref _deviceType, value); }
        }

        public DeviceState DeviceState
        {
            get { return _deviceState; }
            set { Set<DeviceState>(ref _deviceState, value); }
        }

        public TagFilterType TagFilterType
        {
            get { return _tagFilterType; }
            set { Set<TagFilterType>(ref _tagFilterType, value); }
        }

        /// <summary>
        /// RegExp raises no change notification, Clear does not reset it, and IsFilterEnabled
        /// ignores it.
        /// </summary>
        public Regex RegExp
        {
            get; set;
        }

        public ObservableCollection<object> SelectedTags
        {
            get { return _selectedTags; }
            // Outside the assembly, the selection can change only by editing this collection.
            internal set { Set<ObservableCollection<object>>(ref _selectedTags, value); }
        }

        public DeviceTabDisplayType TypeToDisplay
        {
            get { return _typeToDisplay; }
            set { Set<DeviceTabDisplayType>(ref _typeToDisplay, value); }
        }

        public CommissionStatus CommissionStatus
        {
            get { return _commissionStatus; }
            set { Set<CommissionStatus>(ref _commissionStatus, value); }
        }

        public AuthenticationStatus AuthenticationStatus
        {
            get { return _authenticationStatus; }
            set { Set<AuthenticationStatus>(ref _authenticationStatus, value); }
        }

        public DiscoveryStatus DiscoveryStatus
        {
            get { return _discoveryStatus; }
            set { Set<DiscoveryStatus>(ref _discoveryStatus, value); }
        }

        public override bool IsFilterEnabled
        {
            // For example, two selected tags with TagFilterType at ALL leave this false, while any
            // non-empty FilterText makes it true.
            get { return
                    FilterText.HasValue()
                    || DeviceType != DeviceType.None
                    || DeviceState != DeviceState.None
                    || CommissionStatus != CommissionStatus.None 
                    || AuthenticationStatus != AuthenticationStatus.None
                    || DiscoveryStatus != DiscoveryStatus.None
                    || (SelectedTags.Any() && TagFilterType != TagFilterType.ALL);
            }
        }

        /// <summary> Clear all filters </summary>
        public override void Clear()
        {
            FilterText = null;
            DeviceType = DeviceType.None;
            DeviceState = DeviceState.None;
            CommissionStatus = CommissionStatus.None;
            AuthenticationStatus = AuthenticationStatus.None;
            DiscoveryStatus = DiscoveryStatus.None;
            // Clear leaves RegExp and TypeToDisplay as they were.
            ClearTagsDetails();
        }

        /// <summary> Unset all criteria of the filters </summary>
        public void UnsetFilters()
        {
            DeviceType = DeviceType.Unset;
            DeviceState = DeviceState.Unset;
            CommissionStatus = CommissionStatus.Unset;
            AuthenticationStatus = AuthenticationStatus.Unset;
            DiscoveryStatus = DiscoveryStatus.Unset;
        }

        public void ClearTagsDetails()
        {
            TagFilterType = TagFilterType.ALL;
            // The null check covers SelectedTags being set to null through the internal setter.
            // Clearing in place keeps the same instance, so anything bound to it stays attached.
            if (SelectedTags?.Any()==true)
            {
                SelectedTags.Clear();
            }
        }
    }
}
