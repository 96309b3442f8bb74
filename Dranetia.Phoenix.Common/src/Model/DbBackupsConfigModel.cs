using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The database-backup settings of a system.</summary>
    public class DbBackupsConfigModel : SeObservableObject
    {
        private int _backupInterval;
        private DateTime _backupTime;
        private int _keep;
        private string _path;
        private string _userName;
        private string _password;
        private IList<DbBackupModel> _backups;

        public virtual int BackupInterval
        {
            get => _backupInterval;
            set => Set(ref _backupInterval, value);
        }

        public virtual DateTime BackupTime
        {
            get => _backupTime;
            set => Set(ref _backupTime, value);
        }

        public virtual int Keep
        {
            get => _keep;
            set => Set(ref _keep, value);
        }

        public virtual string Path
        {
            get => _path;
            set => Set(ref _path, value);
        }

        public virtual string UserName
        {
            get => _userName;
            set => Set(ref _userName, value);
        }

        public virtual string Password
        {
            get => _password;
            set => Set(ref _password, value);
        }

        public virtual IList<DbBackupModel> Backups
        {
            get => _backups;
            set => Set(ref _backups, value);
        }
    }
}
