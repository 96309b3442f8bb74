// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a data storage a system records to (a
// recorder's continuous storage, or the event storage that keeps clips).
namespace Dranetia.Serenity.Server
{
    using System;
    using Dranetia.Serenity.Interfaces;

    /// <summary>A storage the system holds; a data source records to those of its EmbeddedDataStorages.</summary>
    public partial class StoreDataStorage : ISerDataStorage
    {
        private readonly SerenityStore _store;
        private string _savedName;

        public StoreDataStorage(SerenityStore store, string name, DataStorageType dataStorageType, string id = null)
        {
            _store = store;
            ID = id ?? ID;
            Name = name;
            DataStorageType = dataStorageType;
            _savedName = name;
            store.Save(this, store.DataStorageList, null, ID, null);
        }

        public string ID { get; private set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        public DataStorageType DataStorageType { get; }
    }
}
