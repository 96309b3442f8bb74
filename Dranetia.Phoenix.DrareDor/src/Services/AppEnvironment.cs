using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.DrareDor.Properties;
using Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.Filter;
using Dranetia.Phoenix.DrareDor.Utils;

namespace Dranetia.Phoenix.DrareDor.Services
{
    /// <summary>
    /// The toolbox's remembered state and tunables: a <see cref="DrareDorApplicationState"/> read from the user's
    /// application data at start and written back by <see cref="Save"/>. The default workstation account is the one
    /// the application settings name (Username/Password).
    /// </summary>
    public class AppEnvironment : IAppEnvironment
    {
        private const int DefaultCacheMinutes = 5;
        private const int DefaultMaxSelectedDevices = 50;
        private const int DefaultMaxThreads = 10;
        private const int DefaultLoginRetrySeconds = 5;

        private readonly string _path;
        private readonly DrareDorApplicationState _state;

        public AppEnvironment()
            : this(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Dranetia", "VxToolbox", "AppEnvironment.xml"))
        {
        }

        public AppEnvironment(string path)
        {
            _path = path;
            _state = Load(path) ?? new DrareDorApplicationState
            {
                IsExpandedCameraLeftPanel = true,
                IsExpandedEventsLeftPanel = true,
                IsExpandedLicenseDetailPanel = true
            };
        }

        public string SelectedSiteId { get => _state.SelectedSiteId; set => _state.SelectedSiteId = value; }
        public string SelectedTabName { get => _state.SelectedTabName; set => _state.SelectedTabName = value; }
        public List<string> SelectedDeviceIds { get => _state.SelectedDeviceIds; set => _state.SelectedDeviceIds = value; }
        public List<string> SelectedDataSourceIds { get => _state.SelectedDataSourceIds; set => _state.SelectedDataSourceIds = value; }
        public List<string> SelectedDeviceIoIds { get => _state.SelectedDeviceIoIds; set => _state.SelectedDeviceIoIds = value; }
        // The saved state has no member for access points: they are remembered for this run only.
        public List<string> SelectedAccessPointIds { get; set; }
        public string SelectedRecorderId { get => _state.SelectedRecorderId; set => _state.SelectedRecorderId = value; }
        public List<string> SelectedSituationsType { get => _state.SelectedSituationsType; set => _state.SelectedSituationsType = value; }
        public Dictionary<string, int> BitwiseDeviceFilters { get => _state.BitwiseDeviceFilters ?? (_state.BitwiseDeviceFilters = new Dictionary<string, int>()); set => _state.BitwiseDeviceFilters = value; }
        public DeviceTabDisplayType TypeToDisplay { get => _state.TypeToDisplay; set => _state.TypeToDisplay = value; }

        public bool IsConfigured { get => _state.IsConfigured; set => _state.IsConfigured = value; }
        public bool HideWorkstationAccountConfirmationDialog { get => _state.HideWorkstationAccountConfirmationDialog; set => _state.HideWorkstationAccountConfirmationDialog = value; }
        public bool HideDeletePermissionWarningDialog { get => _state.HideDeletePermissionWarningDialog; set => _state.HideDeletePermissionWarningDialog = value; }
        public bool HideAddingParentPermissionWarningDialog { get => _state.HideAddingParentPermissionWarningDialog; set => _state.HideAddingParentPermissionWarningDialog = value; }
        public bool HideChildPermissionAllConfirmationDialog { get => _state.HideChildPermissionAllConfirmationDialog; set => _state.HideChildPermissionAllConfirmationDialog = value; }
        public bool HideChildPermissionSelectedConfirmationDialog { get => _state.HideChildPermissionSelectedConfirmationDialog; set => _state.HideChildPermissionSelectedConfirmationDialog = value; }
        public bool HideChildPermissionExceptSelectedConfirmationDialog { get => _state.HideChildPermissionExceptSelectedConfirmationDialog; set => _state.HideChildPermissionExceptSelectedConfirmationDialog = value; }
        public bool HideChildPermissionAllowMoreResourcesConfirmationDialog { get => _state.HideChildPermissionAllowMoreResourcesConfirmationDialog; set => _state.HideChildPermissionAllowMoreResourcesConfirmationDialog = value; }
        public bool HideChildPermissionAllowFewResourcesConfirmationDialog { get => _state.HideChildPermissionAllowFewResourcesConfirmationDialog; set => _state.HideChildPermissionAllowFewResourcesConfirmationDialog = value; }
        public bool HideParentPermissionSelectedConfirmationDialog { get => _state.HideParentPermissionSelectedConfirmationDialog; set => _state.HideParentPermissionSelectedConfirmationDialog = value; }
        public bool HideParentPermissionExceptSelectedConfirmationDialog { get => _state.HideParentPermissionExceptSelectedConfirmationDialog; set => _state.HideParentPermissionExceptSelectedConfirmationDialog = value; }
        public bool HideParentPermissionRemoveResoucesConfirmationDialog { get => _state.HideParentPermissionRemoveResoucesConfirmationDialog; set => _state.HideParentPermissionRemoveResoucesConfirmationDialog = value; }
        public bool HideParentPermissionAddResourcesConfirmationDialog { get => _state.HideParentPermissionAddResourcesConfirmationDialog; set => _state.HideParentPermissionAddResourcesConfirmationDialog = value; }
        public bool HideMidTierPermissionResourcesModifyConfirmationDialog { get => _state.HideMidTierPermissionResourcesModifyConfirmationDialog; set => _state.HideMidTierPermissionResourcesModifyConfirmationDialog = value; }
        public bool HideMidTierPermissionSelectedConfirmationDialog { get => _state.HideMidTierPermissionSelectedConfirmationDialog; set => _state.HideMidTierPermissionSelectedConfirmationDialog = value; }
        public bool HideMidTierPermissionExceptSelectedConfirmationDialog { get => _state.HideMidTierPermissionExceptSelectedConfirmationDialog; set => _state.HideMidTierPermissionExceptSelectedConfirmationDialog = value; }
        public bool HideMidTierPermissionMatchParentConfirmationDialog { get => _state.HideMidTierPermissionMatchParentConfirmationDialog; set => _state.HideMidTierPermissionMatchParentConfirmationDialog = value; }

        public bool IsExpandedCameraLeftPanel { get => _state.IsExpandedCameraLeftPanel; set => _state.IsExpandedCameraLeftPanel = value; }
        public bool IsExpandedEventsLeftPanel { get => _state.IsExpandedEventsLeftPanel; set => _state.IsExpandedEventsLeftPanel = value; }
        public bool IsExpandedLicenseDetailPanel { get => _state.IsExpandedLicenseDetailPanel; set => _state.IsExpandedLicenseDetailPanel = value; }

        public string DefaultWorkstationUsername => Properties.Settings.Default.Username;
        public string DefaultWorkstationPassword => Properties.Settings.Default.Password;

        // The saved tunables count when set (above zero); otherwise the defaults hold.
        public TimeSpan DeviceSettingsCacheTime => TimeSpan.FromMinutes(_state.DeviceSettingsCacheTime > 0 ? _state.DeviceSettingsCacheTime : DefaultCacheMinutes);
        public int MaxSelectedDevices => _state.MaxSelectedDevices > 0 ? _state.MaxSelectedDevices : DefaultMaxSelectedDevices;
        public int DeviceSettingsMaxThreads => _state.DeviceSettingsMaxThreads > 0 ? _state.DeviceSettingsMaxThreads : DefaultMaxThreads;
        // Zero means no limit (ConfigLoadRequest only cuts the list when this is above zero).
        public int MaxDataSourcesPerDevice => _state.MaxDataSourcesPerDevice;
        public int LoginRetryTimeoutInSeconds => _state.LoginRetryTimeoutInSeconds > 0 ? _state.LoginRetryTimeoutInSeconds : DefaultLoginRetrySeconds;
        public string LicensingServerLink => _state.LicensingServerLink;
        public string LicensingServerLoginLink => _state.LicensingServerLoginLink;

        public List<string> FeatureToggles { get => _state.FeatureToggles; set => _state.FeatureToggles = value; }
        public bool HideMotionDetectionSettings { get => _state.HideMotionDetectionSettings; set => _state.HideMotionDetectionSettings = value; }
        public ConcurrentDictionary<string, DateTime> SnoozedWarningMessageKeys
        {
            get => _state.SnoozedWarningMessageKeys ?? (_state.SnoozedWarningMessageKeys = new ConcurrentDictionary<string, DateTime>());
            set => _state.SnoozedWarningMessageKeys = value;
        }
        public List<string> DisabledExpirationWarnings { get => _state.DisabledExpirationWarnings ?? (_state.DisabledExpirationWarnings = new List<string>()); set => _state.DisabledExpirationWarnings = value; }

        public void Save()
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                using (var stream = File.Create(_path))
                {
                    new DataContractSerializer(typeof(DrareDorApplicationState)).WriteObject(stream, _state);
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                Log.Error("Failed to save the application state to " + _path, e);
            }
        }

        private static DrareDorApplicationState Load(string path)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (var stream = File.OpenRead(path))
                {
                    return (DrareDorApplicationState)new DataContractSerializer(typeof(DrareDorApplicationState)).ReadObject(stream);
                }
            }
            catch (Exception e) when (e is IOException || e is SerializationException || e is UnauthorizedAccessException)
            {
                Log.Error("Failed to read the application state from " + path, e);
                return null;
            }
        }
    }
}
