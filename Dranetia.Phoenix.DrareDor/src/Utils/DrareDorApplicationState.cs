/*
 * Holds the application's persisted UI and settings state: current selections (site, tab, devices,
 * data sources, device IOs, recorder, situation types), device filters, flags that hide
 * confirmation and warning dialogs, numeric limits, licensing links, feature toggles, panel
 * expansion flags and snoozed warnings. The class is a data contract, so only members marked
 * DataMember are written and read by a DataContractSerializer. During deserialization no
 * constructor runs, and a member missing from stored data keeps its type default: null for lists,
 * dictionaries and strings, false for flags and 0 for numbers. The OnDeserializing hook is the one
 * place that gives three panel flags a different starting value.
 */
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Dranetia.Phoenix.DrareDor.Utils
{
    /// <summary>
    /// There are no field initializers or constructor defaults, so callers must allow for null
    /// collections on a freshly created or partially stored instance.
    /// </summary>
    [DataContract]
    public class DrareDorApplicationState
    {
        [DataMember]
        public string SelectedSiteId { get; set; }

        [DataMember]
        public string SelectedTabName { get; set; }

        [DataMember]
        public List<string> SelectedDeviceIds { get; set; }

        [DataMember]
        public List<string> SelectedDataSourceIds { get; set; }

        [DataMember]
        public List<string> SelectedDeviceIoIds { get; set; }

        [DataMember]
        public string SelectedRecorderId { get; set; }

        [DataMember]
        public List<string> SelectedSituationsType { get; set; }

        /// <summary>
        /// Each filter is stored as a string key mapped to an int, and nothing in this class checks
        /// or combines the values.
        /// </summary>
        [DataMember]
        public Dictionary<string, int> BitwiseDeviceFilters { get; set; }

        [DataMember]
        public DeviceTabDisplayType TypeToDisplay { get; set; }

        [DataMember]
        public bool IsConfigured { get; set; }

        /// <summary>
        /// The Hide* flags below start false unless stored data sets them true.
        /// </summary>
        [DataMember]
        public bool HideWorkstationAccountConfirmationDialog { get; set; }

        [DataMember]
        public bool HideDeletePermissionWarningDialog { get; set; }

        [DataMember]
        public bool HideAddingParentPermissionWarningDialog { get; set; }

        [DataMember]
        public bool HideChildPermissionAllConfirmationDialog { get; set; }

        [DataMember]
        public bool HideChildPermissionSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideChildPermissionExceptSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideChildPermissionAllowMoreResourcesConfirmationDialog { get; set; }

        [DataMember]
        public bool HideChildPermissionAllowFewResourcesConfirmationDialog { get; set; }

        [DataMember]
        public bool HideParentPermissionSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideParentPermissionExceptSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideParentPermissionRemoveResoucesConfirmationDialog { get; set; }

        [DataMember]
        public bool HideParentPermissionAddResourcesConfirmationDialog { get; set; }

        [DataMember]
        public bool HideMidTierPermissionResourcesModifyConfirmationDialog { get; set; }

        [DataMember]
        public bool HideMidTierPermissionSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideMidTierPermissionExceptSelectedConfirmationDialog { get; set; }

        [DataMember]
        public bool HideMidTierPermissionMatchParentConfirmationDialog { get; set; }

        /// <summary>
        /// These numeric settings get no range checks here and read as 0 when absent from stored
        /// data.
        /// </summary>
        [DataMember]
        public int DeviceSettingsCacheTime { get; set; }

        [DataMember]
        public int MaxSelectedDevices { get; set; }

        [DataMember]
        public int DeviceSettingsMaxThreads { get; set; }

        [DataMember]
        public int MaxDataSourcesPerDevice { get; set; }

        [DataMember]
        public int LoginRetryTimeoutInSeconds { get; set; }

        [DataMember]
        public string LicensingServerLink { get; set; }

        [DataMember]
        public string LicensingServerLoginLink { get; set; }

        [DataMember]
        public List<string> FeatureToggles { get; set; }

        [DataMember]
        public bool IsExpandedCameraLeftPanel { get; set; }

        [DataMember]
        public bool IsExpandedEventsLeftPanel { get; set; }

        [DataMember]
        public bool HideMotionDetectionSettings { get; set; }

        [DataMember]
        public List<string> DisabledExpirationWarnings { get; set; }

        [DataMember]
        public bool IsExpandedLicenseDetailPanel { get; set; }

        /// <summary>
        /// Each key maps to a DateTime, and the concurrent dictionary type allows reads and writes
        /// from several threads.
        /// </summary>
        [DataMember]
        public ConcurrentDictionary<string, System.DateTime> SnoozedWarningMessageKeys { get; set; }

        /// <summary>
        /// Runs before any member is read from stored data, so values set here survive only for
        /// members the stored data does not contain.
        /// </summary>
        [OnDeserializing]
        private void OnDeserializing(StreamingContext context)
        {
            // Without these assignments, state saved before these members existed would load with
            // the three panels collapsed (false) instead of expanded.
            IsExpandedEventsLeftPanel = true;
            IsExpandedCameraLeftPanel = true;
            IsExpandedLicenseDetailPanel = true;
        }
    }
}
