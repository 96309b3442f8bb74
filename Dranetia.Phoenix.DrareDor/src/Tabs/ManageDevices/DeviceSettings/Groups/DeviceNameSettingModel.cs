/*
 * Name setting with two toggles, apply to data sources and apply to data storage, both on by
 * default. Turning either one off marks the setting dirty even if the name itself is unchanged.
 * The applicability, availability and tooltip properties only raise change notifications for the
 * view.
 */
using Dranetia.Phoenix.DrareDor.Models;

namespace Dranetia.Phoenix.DrareDor.Tabs.ManageDevices.DeviceSettings.Groups
{
    public class DeviceNameSettingModel : DeviceSettingModel
    {
        private bool _applyToDataSources = true;
        private string _applyToDataSourcesTooltip;
        private bool _isApplyToDataSourcesApplicable;
        private bool _isApplyToDataSourcesAvailable;
        private bool _applyToDataStorage = true;
        private bool _isApplyToDataStorageApplicable;

        public bool ApplyToDataSources
        {
            get => _applyToDataSources;
            set
            {
                // The dirty state is re-evaluated only when Set reports that the value changed.
                if (Set(ref _applyToDataSources, value))
                {
                    UpdateIsDirty();
                }
            }
        }

        public string ApplyToDataSourcesTooltip
        {
            get => _applyToDataSourcesTooltip;
            set => Set(ref _applyToDataSourcesTooltip, value);
        }

        public bool IsApplyToDataSourcesApplicable
        {
            get => _isApplyToDataSourcesApplicable;
            set => Set(ref _isApplyToDataSourcesApplicable, value);
        }

        public bool IsApplyToDataSourcesAvailable
        {
            get => _isApplyToDataSourcesAvailable;
            set => Set(ref _isApplyToDataSourcesAvailable, value);
        }

        public bool ApplyToDataStorage
        {
            get => _applyToDataStorage;
            set
            {
                if (Set(ref _applyToDataStorage, value))
                {
                    UpdateIsDirty();
                }
            }
        }

        public bool IsApplyToDataStorageApplicable
        {
            get => _isApplyToDataStorageApplicable;
            set => Set(ref _isApplyToDataStorageApplicable, value);
        }

        /// <summary>
        /// Example: both toggles true gives false here; ApplyToDataStorage false gives true, so
        /// clearing a toggle alone counts as a pending change.
        /// </summary>
        protected override bool CustomIsDirtyPredicate()
        {
            return !ApplyToDataSources || !ApplyToDataStorage;
        }

        public override bool ForceSaveIfDirty => true;
    }
}
