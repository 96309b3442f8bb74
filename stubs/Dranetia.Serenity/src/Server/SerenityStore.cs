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
    /// the run's seed file (<see cref="SeedVariable"/>) or the test adds what it needs. Saving or deleting a resource through a client changes the store
    /// and sends the matching "admin/..._added|_modified|_removed" event to every subscribed notifier.
    /// </summary>
    public partial class SerenityStore
    {
        private static readonly ConcurrentDictionary<string, SerenityStore> Hosts =
            new ConcurrentDictionary<string, SerenityStore>(StringComparer.OrdinalIgnoreCase);

        private readonly object _lock = new object();
        private readonly List<StoreUser> _users = new List<StoreUser>();
        private readonly List<StoreDevice> _devices = new List<StoreDevice>();
        private readonly List<ISerDataSource> _dataSources = new List<ISerDataSource>();
        private readonly List<StoreEvent> _events = new List<StoreEvent>();
        private readonly List<StoreSituation> _situations = new List<StoreSituation>();
        private readonly List<StoreTag> _tags = new List<StoreTag>();
        private readonly List<SerDataObject> _dataObjects = new List<SerDataObject>();
        [NonSerialized]
        private readonly List<StoreEventNotifier> _notifiers = new List<StoreEventNotifier>();

        private SerenityStore(string address)
        {
            Address = address;
            Name = address;
        }

        /// <summary>The system at this address (scheme, port and path are ignored).</summary>
        public static SerenityStore ForHost(string address)
        {
            LoadSeed();
            return Hosts.GetOrAdd(HostOf(address), a => new SerenityStore(a));
        }

        public string Address { get; }

        public string Id { get; private set; } = Guid.NewGuid().ToString();

        public string Name { get; set; }

        /// <summary>The API versions the system serves; the newest is its version.</summary>
        public IList<Version> SupportedVersions { get; } = new List<Version>();

        public Version Version => SupportedVersions.OrderByDescending(v => v).FirstOrDefault();

        public ISerUser AddUser(string name, string password)
        {
            var user = new StoreUser(this, name, password);
            user.SaveToStore();
            return user;
        }

        public ISerDevice AddDevice(string name, string ip, DeviceType type, string id = null)
        {
            // A device the server adds is one it reached: online until it goes offline.
            var device = new StoreDevice(this, id) { Name = name, Ip = ip, DeviceType = type, State = "Online" };
            device.SaveToStore();
            return device;
        }

        public ISerDataSource AddDataSource(string name, int? number, ISerDevice device = null)
        {
            var dataSource = new StoreDataSource(this, device as StoreDevice) { Name = name, Number = number, Index = device == null ? (int?)null : DataSources().Count(d => d.DeviceId == device.Id) };
            dataSource.DataInterfaces = new List<ISerDataInterface> { new StoreDataInterface(this, dataSource, StreamOrdinal.Primary) };
            dataSource.SaveToStore();
            return dataSource;
        }

        /// <summary>A kind of event the system knows, e.g. "system/alarm_active".</summary>
        public ISerSituation AddSituation(string situationType, string name, bool notify, bool ackNeeded)
        {
            var situation = new StoreSituation(this, situationType, name) { Notify = notify, AckNeeded = ackNeeded };
            situation.SaveAsync();
            return situation;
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

        internal List<StoreUser> UserList => _users;

        internal List<StoreDevice> DeviceList => _devices;

        internal List<ISerDataSource> DataSourceList => _dataSources;

        internal List<SerDataObject> DataObjectList => _dataObjects;

        internal List<StoreSituation> SituationList => _situations;

        internal List<StoreTag> TagList => _tags;

        internal List<StoreTag> Tags() => Snapshot(_tags);

        /// <summary>Adds a tag (owned by the user when private) linked to the given resources, and tells subscribers.</summary>
        internal StoreTag AddTag(string name, string owner, bool folder, string parentId, IEnumerable<string> resourceIds)
        {
            var tag = new StoreTag(this, name, owner, folder, parentId);
            foreach (var id in resourceIds ?? Enumerable.Empty<string>())
            {
                tag.ResourceIds.Add(id);
            }

            tag.LinksSaved();

            Save(tag, _tags, null, tag.ID, null);
            Publish("system/tag_added", tag.ID, null, owner);
            return tag;
        }

        internal List<StoreSituation> Situations() => Snapshot(_situations);

        internal List<StoreUser> Users() => Snapshot(_users);

        internal List<StoreDevice> Devices() => Snapshot(_devices);

        internal List<ISerDataSource> DataSources() => Snapshot(_dataSources);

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

        /// <summary>Records an event (on the run's latest state, see <see cref="Change{T}"/>) and hands it to every subscribed notifier.</summary>
        internal StoreEvent Publish(string situationType, string sourceId, IDictionary<string, object> changes,
            string userName = null, IEnumerable<KeyValuePair<string, object>> properties = null)
        {
            var evt = new StoreEvent(this, situationType, sourceId, userName, changes, properties);
            Change(() =>
            {
                lock (_lock)
                {
                    _events.Add(evt);
                }

                return evt;
            });

            Deliver(evt);
            return evt;
        }

        /// <summary>Hands an event (new, or the changed state of one held) to every subscribed notifier.</summary>
        internal void Deliver(StoreEvent evt)
        {
            List<StoreEventNotifier> notifiers;
            lock (_lock)
            {
                notifiers = _notifiers.ToList();
            }

            foreach (var notifier in notifiers)
            {
                notifier.Deliver(evt);
            }
        }

        /// <summary>
        /// Stores a resource that is new, or reports the fields that changed on one it holds; on the run's latest state,
        /// where the resource keeps its own.
        /// </summary>
        internal bool Save<T>(T item, List<T> list, string kind, string id, IDictionary<string, object> changes,
            IEnumerable<KeyValuePair<string, object>> properties = null)
        {
            var added = Change(() =>
            {
                lock (_lock)
                {
                    var isNew = !list.Contains(item);
                    if (isNew)
                    {
                        list.Add(item);
                    }

                    return isNew;
                }
            }, item);

            if (kind != null && (added || changes == null || changes.Count > 0))
            {
                Publish("admin/" + kind + (added ? "_added" : "_modified"), id, added ? null : changes, null, properties);
            }

            return true;
        }

        /// <summary>Removes a resource from the run's latest state (false if it is gone already).</summary>
        internal bool Delete<T>(T item, List<T> list, string kind, string id)
        {
            var removed = Change(() =>
            {
                lock (_lock)
                {
                    return list.Remove(item);
                }
            });

            if (removed && kind != null)
            {
                Publish("admin/" + kind + "_removed", id, null);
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

        internal void Unsubscribe(StoreEventNotifier notifier)
        {
            lock (_lock)
            {
                _notifiers.Remove(notifier);
            }
        }
    }
}
