/*
 * Exposes a single maintenance group holding a reboot command, for an online driver device that
 * grants reboot permission. It carries out that reboot when the command comes back as an update.
 * Setting ids take the form "Maintenance|reboot", built by GetSettingId and split back by
 * GetFieldName.
 */
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Models;
using static Dranetia.Phoenix.DrareDor.Services.GrpcClientService;
using Draredor;
using static Draredor.ConfigSchema.Types;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    class MaintenanceSettingsHandler : ConfigSettingsHandler
    {
        static readonly string REBOOT_FIELD_NAME = "reboot";

        public MaintenanceSettingsHandler(HostInfo hostInfo)
            : base(hostInfo)
        {
        }

        public override Task<List<DeviceSettingModel>> GetSettings()
        {
            var configSettings = new List<DeviceSettingModel>();

            // With no online driver device, or without reboot permission, the list stays empty.
            if (IsOnlineDevice() && HostInfo.HostDevice.HasRebootPermission)
            {
                var mainGroupName = PhoenixStrings.DeviceSettingsMaintenanceGroupLabel;
                // The group itself is read-only and only its reboot child is writable;
                // GetAccessType turns that child read-only as well when the host was offline at
                // construction.
                var maintenanceSetting = new ConfigSetting
                {
                    Id = GetSettingId("maintenanceGroup"),
                    HostId = HostId,
                    GroupName = PhoenixStrings.DeviceSettingsSystemGroupName,
                    Name = mainGroupName,
                    Schema = new ConfigSchema { AccessType = GetAccessType(AccessType.ReadOnly) },
                };
                maintenanceSetting.ChildSetting.Add(new ConfigSetting
                {
                    Id = GetSettingId(REBOOT_FIELD_NAME),
                    HostId = HostId,
                    GroupName = mainGroupName,
                    Name = PhoenixStrings.DeviceSettingsMaintenanceLabelReboot,
                    Schema = new ConfigSchema
                    {
                        Type = ConfigSchema.Types.Type.Command,
                        Confirm = true,
                        AccessType = GetAccessType(AccessType.ReadWrite)
                    },
                });

                configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, maintenanceSetting, null));
            }

            return Task.FromResult(configSettings);
        }

        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            Log.Debug($"Updating maintentance settings ({configurations.Count} changes)");
            var result = false;

            var device = HostInfo.HostDevice;

            foreach (DeviceSettingValueModel data in configurations)
            {
                // GetFieldName throws for any id not in this handler's form, and nothing here
                // catches it, so the call fails after any earlier reboot in the list has already
                // run.
                if (GetFieldName(data.SettingID) == REBOOT_FIELD_NAME)
                {
                    Log.Debug("Rebooting device {device.ID}");
                    await device.RebootAsync();
                    // Each matching entry reboots once, so a duplicated entry reboots twice.
                    // IsSuccess is true when at least one reboot ran, and false for an empty list
                    // or one without the reboot id.
                    result = true;
                }
            }

            return new SetConfigResult { IsSuccess = result };
        }

        private string GetSettingId(string fieldName)
        {
            return $"{SettingType.Maintenance}|{fieldName}";
        }

        private string GetFieldName(string settingId)
        {
            var split = settingId.Split('|');

            // Example: "Maintenance|reboot" splits into two parts with the right prefix and yields
            // "reboot"; "Relay|r1|Name" has three parts and throws.
            if (split.Length != 2 || split[0] != SettingType.Maintenance.ToString())
            {
                throw new Exception("Invalid setting id for maintenance handler: " + settingId);
            }

            return split[1];
        }
    }
}
