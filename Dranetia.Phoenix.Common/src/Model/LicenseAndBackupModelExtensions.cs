using System;
using System.Linq;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>Reads a system's licence features, upgrade plan and database-backup settings into the models the screens show, and writes the backup settings back.</summary>
    public static class LicenseAndBackupModelExtensions
    {
        public static FeatureModel ToModel(this ISerFeature feature)
        {
            Enum.TryParse(feature.Name, true, out FeatureName name);
            return new FeatureModel
            {
                Name = name,
                Description = feature.GetFeatureDescription()?.ToString(),
                Enabled = !feature.Pending,
                Expiration = feature.Expiration,
                Count = feature.Count,
                Used = feature.Used,
                Available = feature.Used.HasValue ? feature.Count - feature.Used : null,
                Pending = feature.Pending,
                IsSupFeature = feature.IsSupFeature(),
                ActivationId = feature.ActivationId
            };
        }

        public static LicenseSupModel ToModel(this ISerLicenseSup licenseSup) => new LicenseSupModel { Expiration = licenseSup.Expiration };

        public static DbBackupsModel ToModel(this ISerDbBackups dbBackups)
        {
            return new DbBackupsModel
            {
                BackupInterval = dbBackups.BackupInterval,
                Keep = dbBackups.Keep,
                Path = dbBackups.Path,
                UserName = dbBackups.UserName,
                Password = dbBackups.Password,
                Backups = dbBackups.Backups?.Select(backup => new DbBackupModel
                {
                    Id = backup.Id,
                    Initiated = backup.Initiated,
                    Completed = backup.Completed,
                    Status = (BackupStatus)(backup.Status ?? 0),
                    StatusReason = (BackupStatusReason)(backup.StatusReason ?? 0)
                }).ToList()
            };
        }

        public static void UpdateFromModel(this ISerDbBackups dbBackups, DbBackupsModel model)
        {
            dbBackups.BackupInterval = model.BackupInterval;
            dbBackups.Keep = model.Keep;
            dbBackups.Path = model.Path;
            dbBackups.UserName = model.UserName;
            dbBackups.Password = model.Password;
        }
    }
}
