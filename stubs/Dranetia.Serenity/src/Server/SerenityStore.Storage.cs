// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the data storages of a system and the
// assignments of devices' data sources to them.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreDataStorage> _dataStorages = new List<StoreDataStorage>();
        private readonly List<StoreDeviceAssignment> _assignments = new List<StoreDeviceAssignment>();

        internal List<StoreDataStorage> DataStorageList => _dataStorages;

        internal List<StoreDeviceAssignment> AssignmentList => _assignments;

        internal List<StoreDataStorage> DataStorages() => Snapshot(_dataStorages);

        internal List<StoreDeviceAssignment> Assignments() => Snapshot(_assignments);
    }
}
