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
    }
}
