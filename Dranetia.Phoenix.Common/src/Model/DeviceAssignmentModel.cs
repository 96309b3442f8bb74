using System;
using System.Collections.Generic;
using Dranetia.Phoenix.Common.ViewModel;

namespace Dranetia.Phoenix.Common.Model
{
    /// <summary>The assignment of data sources to a recorder.</summary>
    public class DeviceAssignmentModel : SeObservableObject
    {
        private string _dataStorageId;
        private List<string> _dataSourceIds;

        public virtual string DataStorageId
        {
            get => _dataStorageId;
            set => Set(ref _dataStorageId, value);
        }

        public virtual List<string> DataSourceIds
        {
            get => _dataSourceIds;
            set => Set(ref _dataSourceIds, value);
        }

        public virtual string Id { get; set; }

        public virtual string VolumeGroupId { get; set; }
    }
}
