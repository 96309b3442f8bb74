using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>A storage (recorder) of a system.</summary>
    public class DataStorageModel : SeObservableObject
    {
        private string _storageId;
        private string _name;
        private DataStorageType _storageType;
        private bool _failover;
        private bool _isReadOnly;

        public DataStorageModel()
        {
        }

        public DataStorageModel(bool failover)
        {
            _failover = failover;
        }

        public virtual string StorageId
        {
            get => _storageId;
            set => Set(ref _storageId, value);
        }

        public virtual string Name
        {
            get => _name;
            set => Set(ref _name, value);
        }

        public virtual DataStorageType StorageType
        {
            get => _storageType;
            set => Set(ref _storageType, value);
        }

        public virtual bool Failover
        {
            get => _failover;
            set => Set(ref _failover, value);
        }

        public virtual bool IsReadOnly
        {
            get => _isReadOnly;
            set => Set(ref _isReadOnly, value);
        }
    }
}
