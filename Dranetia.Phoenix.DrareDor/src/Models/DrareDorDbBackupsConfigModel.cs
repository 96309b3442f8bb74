/*
 * Holds the DB backup settings: schedule, interval, retention count, credentials, path and the
 * list of backups. It can be filled three ways: from an ISerDbBackupsConfig, whose backups are
 * wrapped one by one as DrareDorDbBackupModel, or by copying another instance through the copy
 * constructor or Update.
 */
using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions.CollectionExtensions;
using Dranetia.Phoenix.Common.Model;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.DrareDor.Models {
    /// <inheritdoc />
    /// <summary>
    /// Represents the main DB Backup configuration.
    /// </summary>
    public class DrareDorDbBackupsConfigModel : DbBackupsConfigModel {
        /// <summary>
        /// Collects the wrapped backups in the ISerDbBackupsConfig constructor, which then assigns
        /// this list to Backups.
        /// </summary>
        private IList<DbBackupModel> backups = new List<DbBackupModel>();

        public DrareDorDbBackupsConfigModel() { }

        /// <summary>
        /// Backups gets a fresh list, so adding to or removing from one instance's list does not
        /// change the other's.
        /// </summary>
        public DrareDorDbBackupsConfigModel( DrareDorDbBackupsConfigModel other ) : this() {
            if ( other == null )
                return;

            Backups = new List<DbBackupModel>();
            if ( other.Backups != null )
                Backups.AddRange( other.Backups );
            BackupTime = other.BackupTime;
            BackupInterval = other.BackupInterval;
            Keep = other.Keep;
            Password = other.Password;
            Path = other.Path;
            UserName = other.UserName;
        }

        public DrareDorDbBackupsConfigModel( ISerDbBackupsConfig dbBackups ) : this() {
            if ( dbBackups?.Backups != null ) {
                // If the source or its Backups is null, Backups is left unassigned here.
                dbBackups.Backups.ForEach( backup => {
                    backups.Add( new DrareDorDbBackupModel( backup ) );
                } );
                Backups = backups;
            }

            if ( dbBackups == null )
                return;
            // Only the time of day is kept, placed on a fixed day; for example 14:30:05 stays
            // 14:30:05, and anything finer than seconds is not carried over. A null BackupTime
            // leaves the property unassigned.
            if ( dbBackups.BackupTime != null )
                BackupTime = new DateTime( 1900, 1, 1, dbBackups.BackupTime.Hour, dbBackups.BackupTime.Minute,
                    dbBackups.BackupTime.Second );
            BackupInterval = dbBackups.BackupInterval;
            Keep = dbBackups.Keep;
            Password = dbBackups.Password;
            Path = dbBackups.Path;
            UserName = dbBackups.UserName;
        }

        /// <summary>
        /// Does the same copy as the copy constructor on an existing instance; a null argument
        /// changes nothing.
        /// </summary>
        public void Update( DrareDorDbBackupsConfigModel other ) {
            if ( other == null )
                return;

            Backups = new List<DbBackupModel>();
            if ( other.Backups != null )
                Backups.AddRange( other.Backups );
            BackupTime = other.BackupTime;
            BackupInterval = other.BackupInterval;
            Keep = other.Keep;
            Password = other.Password;
            Path = other.Path;
            UserName = other.UserName;
        }
    }
}
