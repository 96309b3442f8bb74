using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// Intefaces for VX Toolbox app enviromental data
    /// </summary>
    public interface IAppEnvironment
    {
        // Selections
        string SelectedSiteId { get; set; }
        /// <summary>
        /// Name of the tab that is currently open, kept with the other selections so they can be
        /// saved together.
        /// </summary>
        string SelectedTabName { get; set; }
        List<string> SelectedDeviceIds { get; set; }
        List<string> SelectedDataSourceIds { get; set; }
        List<string> SelectedDeviceIoIds { get; set; }
        List<string> SelectedAccessPointIds { get; set; }
        string SelectedRecorderId { get; set; }
        List<string> SelectedSituationsType { get; set; }
        /// <summary>
        /// Each device filter name maps to an int read as a set of bit flags, so one entry can hold
        /// several filter options at once.
        /// </summary>
        Dictionary<string, int> BitwiseDeviceFilters { get; set; }
        DeviceTabDisplayType TypeToDisplay { get; set; }

        /// <summary>
        /// Marks whether the toolbox has been configured; it has a setter so it can be changed and
        /// then kept through Save.
        /// </summary>
        bool IsConfigured { get; set; }
        /// <summary>
        /// Each Hide flag records that the user chose not to see that confirmation or warning
        /// dialog again.
        /// </summary>
        bool HideWorkstationAccountConfirmationDialog { get; set; }
        bool HideDeletePermissionWarningDialog { get; set; }
        bool HideAddingParentPermissionWarningDialog { get; set; }
        bool HideChildPermissionAllConfirmationDialog { get; set; }
        bool HideChildPermissionSelectedConfirmationDialog { get; set; }
        bool HideChildPermissionExceptSelectedConfirmationDialog { get; set; }
        bool HideChildPermissionAllowMoreResourcesConfirmationDialog { get; set; }
        bool HideChildPermissionAllowFewResourcesConfirmationDialog { get; set; }
        bool HideParentPermissionSelectedConfirmationDialog { get; set; }
        bool HideParentPermissionExceptSelectedConfirmationDialog { get; set; }
        bool HideParentPermissionRemoveResoucesConfirmationDialog { get; set; }
        bool HideParentPermissionAddResourcesConfirmationDialog { get; set; }
        bool HideMidTierPermissionResourcesModifyConfirmationDialog { get; set; }
        bool HideMidTierPermissionSelectedConfirmationDialog { get; set; }
        bool HideMidTierPermissionExceptSelectedConfirmationDialog { get; set; }
        bool HideMidTierPermissionMatchParentConfirmationDialog { get; set; }

        /// <summary>
        /// Expanded or collapsed state of side panels, stored so the layout can come back the same
        /// way.
        /// </summary>
        bool IsExpandedCameraLeftPanel { get; set; }
        bool IsExpandedEventsLeftPanel { get; set; }

        /// <summary>
        /// Default workstation credentials are read-only here and cannot be changed through this
        /// interface.
        /// </summary>
        string DefaultWorkstationUsername { get; }
        string DefaultWorkstationPassword { get; }

        // The amount of time before the server requests a new config
        TimeSpan DeviceSettingsCacheTime { get; }

        // Prevent the accidental selection of too many devices which can slow the display
        int MaxSelectedDevices { get; }

        // Limit the max number of API setDeviceSettingsValues
        int DeviceSettingsMaxThreads { get; }

        // Limit the max number data sources that we display
        int MaxDataSourcesPerDevice { get; }

        // The amount of time before we send out login request,
        // in case the other server hasn't terminated yet
        int LoginRetryTimeoutInSeconds { get; }

        // Licensing url
        string LicensingServerLink { get; }

        // Licensing url
        string LicensingServerLoginLink { get; }

        /// <summary>
        /// List of feature toggles to turn on or off features in the toolbox
        /// </summary>
        List<string> FeatureToggles { get; set; }

        /// <summary>
        /// When true, motion detection settings are left out of what is shown.
        /// </summary>
        bool HideMotionDetectionSettings { get; set; }

        /// <summary>
        /// The list of snoozed warnings
        /// </summary>
        ConcurrentDictionary<string, DateTime> SnoozedWarningMessageKeys { get; set; }

        /// <summary>
        /// List of disabled expiration warnings.
        /// </summary>
        List<string> DisabledExpirationWarnings { get; set; }
        /// <summary>
        /// Expanded state of the license detail panel, saved the same way as the other panel flags.
        /// </summary>
        bool IsExpandedLicenseDetailPanel { get; set; }

        /// <summary>
        /// Writes the settable values above to storage; changes made through the setters may not
        /// last until this is called.
        /// </summary>
        void Save();
    }
}
