/*
 * Presents a device's settings backup and restore as one configuration group with two command
 * children, and carries out those commands. GetSettings builds the group only for an online device
 * whose config offers both backup and restore links. SetConfig maps each incoming change back to a
 * field name through the "type|field" id that GetSettingId writes and GetFieldName parses. A
 * backup command returns the config's backup data with a suggested file name, and a restore
 * command passes a stream value to the config.
 */
using Functional.Option;
using Google.Protobuf.Collections;
using Grpc.Core;
using Dranetia.Phoenix.Common.Logging;
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.DrareDor.Exceptions;
using Dranetia.Phoenix.DrareDor.Models;
using Dranetia.Serenity.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Path = System.IO.Path;

namespace Dranetia.Phoenix.DrareDor.Services.Settings
{
    class BackupRestoreSettingsHandler : ConfigSettingsHandler
    {
        /// <summary>
        /// These names form the second part of each child setting id, and SetConfig compares parsed
        /// ids against them to pick the command.
        /// </summary>
        private static readonly string BACKUP_FIELD_NAME = "backup";
        private static readonly string RESTORE_FIELD_NAME = "restore";

        public BackupRestoreSettingsHandler(HostInfo hostInfo)
            : base(hostInfo)
        {

        }

        public override async Task<List<DeviceSettingModel>> GetSettings()
        {
            List<DeviceSettingModel> configSettings = new List<DeviceSettingModel>();

            ISerConfig config = await HostInfo.GetConfigAsync();
            ISerDevice device = HostInfo.HostDevice;

            // If any of these checks fails, the method returns an empty list and the group is not
            // shown.
            if (IsOnlineDevice() && config is not null &&
                config.HasBackupSettingsLink &&
                config.HasRestoreSettingsLink)
            {
                string subGroupName = PhoenixStrings.DeviceSettingsBackupRestoreSectionLabel;
                // The parent group is read-only and only holds the two children, which are
                // read-write commands.
                Draredor.ConfigSetting configSetting = new Draredor.ConfigSetting
                {
                    Id = GetSettingId("backupAndRestoreGroup"),
                    HostId = HostId,
                    GroupName = PhoenixStrings.DeviceSettingsSystemGroupName,
                    Name = subGroupName,
                    Schema = new Draredor.ConfigSchema
                    {
                        AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadOnly)
                    }
                };

                // Creat backup field
                configSetting.ChildSetting.Add(new Draredor.ConfigSetting
                {
                    Id = GetSettingId(BACKUP_FIELD_NAME),
                    HostId = HostId,
                    GroupName = subGroupName,
                    Name = PhoenixStrings.DeviceSettingsBackupRestoreLabelEBackup,
                    Schema = new Draredor.ConfigSchema
                    {
                        Type = Draredor.ConfigSchema.Types.Type.Command,
                        AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite)
                    }
                });

                // Create restore field
                configSetting.ChildSetting.Add(new Draredor.ConfigSetting
                {
                    Id = GetSettingId(RESTORE_FIELD_NAME),
                    HostId = HostId,
                    GroupName = subGroupName,
                    Name = PhoenixStrings.DeviceSettingsBackupRestoreLabelRestore,
                    Schema = new Draredor.ConfigSchema
                    {
                        Type = Draredor.ConfigSchema.Types.Type.Command,
                        DefaultValueString = PhoenixStrings.SettingsBackupFileFilter,
                        MultipleDeviceSelectionSupported = false,
                        AccessType = GetAccessType(Draredor.ConfigSchema.Types.AccessType.ReadWrite)
                    }
                });

                configSettings.Add(GrpcClientService.ToDeviceSettingModel(HostId, configSetting, null));
            }

            return configSettings;
        }

        public override async Task<SetConfigResult> SetConfig(IList<DeviceSettingValueModel> configurations)
        {
            Log.Debug($"Updating maintentance settings ({configurations.Count} changes)");

            ISerConfig config = await HostInfo.GetConfigAsync();

            SetConfigResult result = new SetConfigResult();

            // One result object is shared by every change in the batch. A later matching change
            // overwrites IsSuccess, so a backup followed by a restore reports the restore's
            // outcome but keeps the backup data.
            foreach (DeviceSettingValueModel setting in configurations)
            {
                string fieldName = GetFieldName(setting.SettingID);

                if (fieldName == BACKUP_FIELD_NAME)
                {
                    Log.Debug("Getting backup of settings data");
                    result.ResponseData = await config.GetSettingsBackupData();
                    // Success means the returned data holds a value; the file name and save filter
                    // are set only in that case.
                    result.IsSuccess = result.ResponseData.HasValue;
                    if (result.IsSuccess)
                    {
                        result.ResponseDataFilename = GetSuggestedFilename();
                        result.ResponseDataSaveAsFilter = PhoenixStrings.SettingsBackupFileFilter;
                    }
                }
                else if (fieldName == RESTORE_FIELD_NAME)
                {
                    Log.Debug("Restoring settings data");
                    // A value that is not a Stream runs no restore and leaves IsSuccess as it was.
                    if (setting.Value is Stream)
                    {
                        result.IsSuccess = await config.RestoreSettings((Stream)setting.Value);
                    }                    
                }
            }
            return result;
        }

        private string GetSuggestedFilename()
        {
            ISerDevice device = HostInfo.HostDevice;
            // For example, model "X1" and serial "42" give "X1-42-backup.bin".
            return device.Model + "-" + device.Serial + "-backup.bin";
        }

        private string GetSettingId(string fieldName)
        {
            // Produces the text of SettingType.Backup, a '|', then the field name, such as
            // "{SettingType.Backup}|restore". Field names must not contain '|' or GetFieldName
            // will reject the id.
            return $"{SettingType.Backup}|{fieldName}";
        }

        private string GetFieldName(string settingId)
        {
            string[] id = settingId.Split('|');
            // An id with no '|' or more than one, such as "Backup|a|b", which splits into three
            // parts, or any other type prefix, throws. That exception escapes SetConfig and stops
            // the rest of the batch.
            if (id.Length != 2 || id[0] != SettingType.Backup.ToString())
            {
                throw new Exception("Invalid setting id for backup&restore handler: " + settingId);
            }
            return id[1];
        }
    }
}
