using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The database backups of a system and how they are made.</summary>
    public class DbBackupsModel : SeObservableObject
    {
        private int _backupInterval;
        private int _minBackupInterval;
        private List<DbBackupModel> _backups;
        private int _generationCount;
        private int _maxSlots;
        private int _keep;
        private bool _isBackupConfigurable;
        private bool _isBackupFrequencyAdvanced;
        private bool _isModified;
        private string _path;
        private string _userName;
        private string _password;
        private string _networkStoragePassword;

        public DbBackupsModel()
        {
        }

        /// <summary>A copy of another settings' values.</summary>
        public DbBackupsModel(DbBackupsModel other)
        {
            Update(other);
        }

        public DbBackupsModel Clone() => new DbBackupsModel(this);

        /// <summary>Takes over the other settings' values (the backups list is copied).</summary>
        public void Update(DbBackupsModel other)
        {
            if (other == null)
            {
                return;
            }
            foreach (var property in typeof(DbBackupsModel).GetProperties())
            {
                if (property.CanRead && property.CanWrite && property.GetIndexParameters().Length == 0)
                {
                    property.SetValue(this, property.GetValue(other));
                }
            }
            Backups = other.Backups == null ? null : new List<DbBackupModel>(other.Backups);
        }

        public virtual int BackupInterval
        {
            get => _backupInterval;
            set => Set(ref _backupInterval, value);
        }

        public virtual int MinBackupInterval
        {
            get => _minBackupInterval;
            set => Set(ref _minBackupInterval, value);
        }

        public virtual List<DbBackupModel> Backups
        {
            get => _backups;
            set => Set(ref _backups, value);
        }

        public virtual int GenerationCount
        {
            get => _generationCount;
            set => Set(ref _generationCount, value);
        }

        public virtual int MaxSlots
        {
            get => _maxSlots;
            set => Set(ref _maxSlots, value);
        }

        public virtual int Keep
        {
            get => _keep;
            set => Set(ref _keep, value);
        }

        public virtual bool IsBackupConfigurable
        {
            get => _isBackupConfigurable;
            set => Set(ref _isBackupConfigurable, value);
        }

        public virtual bool IsBackupFrequencyAdvanced
        {
            get => _isBackupFrequencyAdvanced;
            set => Set(ref _isBackupFrequencyAdvanced, value);
        }

        public virtual bool IsModified
        {
            get => _isModified;
            set => Set(ref _isModified, value);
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

        public virtual string NetworkStoragePassword
        {
            get => _networkStoragePassword;
            set => Set(ref _networkStoragePassword, value);
        }
    }
}
