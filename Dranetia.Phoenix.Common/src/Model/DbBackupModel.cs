using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>One database backup of a system.</summary>
    public class DbBackupModel : SeObservableObject
    {
        private string _id;
        private string _name;
        private DateTime _time;
        private BackupStatus _status;

        public virtual string Id
        {
            get => _id;
            set => Set(ref _id, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual DateTime Time
        {
            get => _time;
            set => Set(ref _time, value);
        }

        public virtual BackupStatus Status
        {
            get => _status;
            set => Set(ref _status, value);
        }

        private DateTime? _initiated;
        private DateTime? _completed;
        private BackupStatusReason _statusReason;

        /// <summary>When the backup started; null when the server gave no time.</summary>
        public virtual DateTime? Initiated
        {
            get => _initiated;
            set => Set(ref _initiated, value);
        }

        /// <summary>When the backup finished; null while it runs or when it failed.</summary>
        public virtual DateTime? Completed
        {
            get => _completed;
            set => Set(ref _completed, value);
        }

        public virtual BackupStatusReason StatusReason
        {
            get => _statusReason;
            set => Set(ref _statusReason, value);
        }
    }
}
