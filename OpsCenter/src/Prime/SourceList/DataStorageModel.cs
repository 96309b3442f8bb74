/*
 * Wraps a data storage and its device for display, choosing the display name once at construction.
 */
using Dranetia.Phoenix.Common.Resources;
using Dranetia.Phoenix.Common.ViewModel;
using Dranetia.Serenity.Interfaces;

namespace Dranetia.Phoenix.UI.Prime.SourceList
{
    public class DataStorageModel : SeObservableObject
    {
        private ISerDataStorage _dataStorage;
        private ISerDevice _device;
        private string _name;

        /// <summary>
        /// The name falls back from the storage's own name to the device name, then to a localized
        /// unknown label; for example, an empty storage name and a device named "Cam 3" give "Cam
        /// 3". Failover is read from the storage on each access.
        /// </summary>
        public DataStorageModel(ISerDataStorage dataStorage, ISerDevice device)
        {
            _dataStorage = dataStorage;
            _device = device;
            _name = dataStorage.Name;

            if (string.IsNullOrEmpty(_name))
                _name = device.Name;

            if (string.IsNullOrEmpty(_name))
                _name = PhoenixStrings.DataSourceInfoSerialUnknownLabel;
        }

        public string Name { get { return _name; } }

        public bool Failover { get { return _dataStorage.Failover; } }

        public ISerDevice SerDevice { get { return _device; } }
    }
}
