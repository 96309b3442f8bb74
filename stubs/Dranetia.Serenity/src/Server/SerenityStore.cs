// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the in-memory store of one system.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    /// <summary>
    /// What one video system holds: its users, devices, data sources, events and data objects. It starts empty;
    /// the run or the test adds what it needs. Saving or deleting a resource through a client changes the store
    /// and sends the matching "admin/..._added|_modified|_removed" event to every subscribed notifier.
    /// </summary>
    public class SerenityStore
    {
        private static readonly ConcurrentDictionary<string, SerenityStore> Hosts =
            new ConcurrentDictionary<string, SerenityStore>(StringComparer.OrdinalIgnoreCase);

        private readonly object _lock = new object();
        private readonly List<StoreUser> _users = new List<StoreUser>();
        private readonly List<StoreDevice> _devices = new List<StoreDevice>();
        private readonly List<StoreDataSource> _dataSources = new List<StoreDataSource>();
        private readonly List<StoreEvent> _events = new List<StoreEvent>();
        private readonly List<SerDataObject> _dataObjects = new List<SerDataObject>();
        private readonly List<StoreEventNotifier> _notifiers = new List<StoreEventNotifier>();

        private SerenityStore(string address)
        {
            Address = address;
            Name = address;
        }

        /// <summary>The system at this address (scheme, port and path are ignored).</summary>
        public static SerenityStore ForHost(string address)
        {
            return Hosts.GetOrAdd(HostOf(address), a => new SerenityStore(a));
        }

        public string Address { get; }

        public string Id { get; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        /// <summary>The API versions the system serves; the newest is its version.</summary>
        public IList<Version> SupportedVersions { get; } = new List<Version>();

        public Version Version => SupportedVersions.OrderByDescending(v => v).FirstOrDefault();

        public ISerUser AddUser(string name, string password)
        {
            var user = new StoreUser(this, name, password);
            lock (_lock)
            {
                _users.Add(user);
            }

            Publish("admin/user_added", user.Id, null);
            return user;
        }

        public ISerDevice AddDevice(string name, string ip, DeviceType type)
        {
            var device = new StoreDevice(this) { Name = name, Ip = ip, DeviceType = type };
            return Add(device, _devices, "admin/device_added", device.Id);
        }

        public ISerDataSource AddDataSource(string name, int? number, ISerDevice device = null)
        {
            var dataSource = new StoreDataSource(this, device as StoreDevice) { Name = name, Number = number };
            dataSource.Saved();
            return Add(dataSource, _dataSources, "admin/data_source_added", dataSource.ID);
        }

        internal static string HostOf(string address)
        {
            var host = (address ?? string.Empty).Trim();
            if (Uri.TryCreate(host, UriKind.Absolute, out var uri) && !string.IsNullOrEmpty(uri.Host))
            {
                return uri.Host;
            }

            var colon = host.IndexOf(':');
            return (colon >= 0 ? host.Substring(0, colon) : host).TrimEnd('/');
        }

        internal StoreUser CheckCredentials(string userName, string password)
        {
            lock (_lock)
            {
                return _users.FirstOrDefault(u => string.Equals(u.Name, userName, StringComparison.OrdinalIgnoreCase)
                                                  && u.Password == password);
            }
        }

        internal List<StoreUser> Users() => Snapshot(_users);

        internal List<StoreDevice> Devices() => Snapshot(_devices);

        internal List<StoreDataSource> DataSources() => Snapshot(_dataSources);

        internal List<StoreEvent> Events() => Snapshot(_events);

        internal List<SerDataObject> DataObjects() => Snapshot(_dataObjects);

        internal void Subscribe(StoreEventNotifier notifier)
        {
            lock (_lock)
            {
                if (!_notifiers.Contains(notifier))
                {
                    _notifiers.Add(notifier);
                }
            }
        }

        /// <summary>Records an event and hands it to every subscribed notifier.</summary>
        internal StoreEvent Publish(string situationType, string sourceId, IDictionary<string, object> changes,
            string userName = null, IEnumerable<KeyValuePair<string, object>> properties = null)
        {
            var evt = new StoreEvent(this, situationType, sourceId, userName, changes, properties);
            List<StoreEventNotifier> notifiers;
            lock (_lock)
            {
                _events.Add(evt);
                notifiers = _notifiers.ToList();
            }

            foreach (var notifier in notifiers)
            {
                notifier.Deliver(evt);
            }

            return evt;
        }

        internal bool Save(ModifiableResource resource)
        {
            switch (resource)
            {
                case StoreDataSource ds:
                    var changes = ds.Changes();
                    ds.Saved();
                    if (changes.Count > 0)
                    {
                        Publish("admin/data_source_modified", ds.ID, changes);
                    }

                    return true;
                case StoreDevice device:
                    Publish("admin/device_modified", device.Id, null);
                    return true;
                case StoreUser user:
                    Publish("admin/user_modified", user.Id, null);
                    return true;
                case SerDataObject dataObject:
                    lock (_lock)
                    {
                        if (!_dataObjects.Contains(dataObject))
                        {
                            _dataObjects.Add(dataObject);
                        }
                    }

                    return true;
                default:
                    return false;
            }
        }

        internal bool Delete(ModifiableResource resource)
        {
            switch (resource)
            {
                case StoreDataSource ds:
                    return Remove(ds, _dataSources, "admin/data_source_removed", ds.ID);
                case StoreDevice device:
                    return Remove(device, _devices, "admin/device_removed", device.Id);
                case StoreUser user:
                    return Remove(user, _users, "admin/user_removed", user.Id);
                case SerDataObject dataObject:
                    lock (_lock)
                    {
                        return _dataObjects.Remove(dataObject);
                    }

                default:
                    return false;
            }
        }

        private T Add<T>(T item, List<T> list, string situationType, string id)
        {
            lock (_lock)
            {
                list.Add(item);
            }

            Publish(situationType, id, null);
            return item;
        }

        private bool Remove<T>(T item, List<T> list, string situationType, string id)
        {
            bool removed;
            lock (_lock)
            {
                removed = list.Remove(item);
            }

            if (removed)
            {
                Publish(situationType, id, null);
            }

            return removed;
        }

        private List<T> Snapshot<T>(List<T> list)
        {
            lock (_lock)
            {
                return list.ToList();
            }
        }
    }
}
