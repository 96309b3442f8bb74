/*
 * Builds a DbBackupModel from an ISerDbBackup by copying its id and timestamps, and its status and
 * reason when the source has them.
 */
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;
using BackupStatus = Dranetia.Phoenix.Common.Model.BackupStatus;
using BackupStatusReason = Dranetia.Phoenix.Common.Model.BackupStatusReason;

namespace Dranetia.Phoenix.DrareDor.Models {
    /// <inheritdoc />
    /// <summary>
    /// Represents the main DB Backup model for each specific DB backup.
    /// </summary>
    public class DrareDorDbBackupModel : DbBackupModel {
        public DrareDorDbBackupModel() { }

        public DrareDorDbBackupModel( ISerDbBackup dbBackup ) : this() {
            // A null source leaves a default-constructed model.
            if ( dbBackup == null )
                return;

            Id = dbBackup.Id;
            Completed = dbBackup.Completed;
            Initiated = dbBackup.Initiated;

            // Each nullable enum is converted by its underlying number only when present;
            // otherwise the inherited value stays.
            if ( dbBackup.Status != null )
                Status = (BackupStatus) dbBackup.Status;
            if ( dbBackup.StatusReason != null )
                StatusReason = (BackupStatusReason) dbBackup.StatusReason;
        }
    }
}
