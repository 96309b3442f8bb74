// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a system as one logged-in user sees it.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Exceptions;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Resources.Requests;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// The lists and look-ups answer from the store; what the store does not hold is refused (see the
    /// other part of this class). What the user may do follows the user's roles (StoreSystem.Permissions.cs).
    /// </summary>
    public partial class StoreSystem : ISerSystem
    {
        /// <summary>The device types of operator workstations and monitors, the client's own (single site, shared display) among them.</summary>
        private static readonly DeviceType[] UiAndMonitorTypes =
            { DeviceType.VxUiClient, DeviceType.Monitor, DeviceType.MonitorAndUiDeviceSingleSite, DeviceType.MonitorAndUiDeviceSharedDisplay };

        private readonly SerenityStore _host;
        private readonly StoreUser _user;

        internal StoreSystem(SerenityStore store, StoreUser user)
        {
            _host = store;
            _user = user;
        }

        public string ID => _host.Id;

        public string Name
        {
            get => _host.Name;
            set => _host.Change(() => _host.Name = value);
        }

        public string UserName => _user.Name;

        /// <summary>The store's own object of the session's user.</summary>
        internal StoreUser User => _user;

        public string Version => _host.Version?.ToString();

        /// <summary>
        /// The absolute address of the system's HTTP side (no closing slash), once a server runs for it; else the
        /// address of its host as the client reached it.
        /// </summary>
        public string SerBaseURI => _host.HttpBase?.GetLeftPart(UriPartial.Authority) ?? (SerBaseSSL ? "https://" : "http://") + _host.Address;

        /// <summary>The system's own device is one the store holds under the system's id.</summary>
        public bool HasDeviceLink => _host.Devices().Any(d => d.Id == _host.Id);

        public Task<ISerUser> GetUserAsync() => Task.FromResult<ISerUser>(_user.HandedTo(_user));

        public Task<List<ISerUser>> GetUsersAsync() => Task.FromResult(_store.Users().Select(u => u.HandedTo(_user)).Cast<ISerUser>().ToList());

        public Task<ISerUser> GetUsersByIdAsync(string userId) =>
            Task.FromResult<ISerUser>(_store.Users().FirstOrDefault(u => u.Id == userId)?.HandedTo(_user));

        public Task<ISerUser> GetUsersByNameAsync(string userName, bool includeRoleDetails = false) =>
            Task.FromResult<ISerUser>(_store.Users().FirstOrDefault(u => string.Equals(u.Name, userName, StringComparison.OrdinalIgnoreCase))?.HandedTo(_user));

        public Task<IList<ISerDataSource>> GetAllDataSourcesAsync(Func<PageData<ISerDataSource>, bool> pageCallback = null) =>
            GetAllDataSourcesAsync(null, false, null, pageCallback);

        public Task<IList<ISerDataSource>> GetAllDataSourcesAsync(string dataSourceId = null, bool embedStorageDetails = false, IList<string> tags = null,
            Func<PageData<ISerDataSource>, bool> pageCallback = null, int pageSize = 100, IList<ISerTag> allTags = null, bool restrictAggregatedDevices = true, string dataSourceType = null, bool embedDeviceDetails = false, bool embedDeviceProperties = false)
        {
            // Tags (named by name or id) keep the data sources they link, as GetDevicesByTagAsync keeps devices.
            var tagged = tags?.Count > 0 ? LinkedIds(tags) : null;
            var all = _store.DataSources().Where(d => (dataSourceId == null || d.ID == dataSourceId) && (tagged == null || tagged.Contains(d.ID))).Select(d => d.HandedTo(_user)).ToList();
            return Task.FromResult(Paged(all, pageCallback, pageSize));
        }

        public Task<IEnumerable<ISerDataSource>> GetDataSourcesByDataSourceNumbersAsync(IEnumerable<int> dataSourceNumbers,
            Func<PageData<ISerDataSource>, bool> pageCallback = null)
        {
            var numbers = new HashSet<int>(dataSourceNumbers);
            var found = _store.DataSources().Where(d => d.Number.HasValue && numbers.Contains(d.Number.Value)).Select(d => d.HandedTo(_user)).ToList();
            return Task.FromResult<IEnumerable<ISerDataSource>>(Paged(found, pageCallback, 100));
        }

        public Task<IList<ISerSituation>> GetSituationsAsync(IDictionary<string, string> queryParams = null, bool forceReload = false) =>
            Task.FromResult(Situations(null));

        public Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback = null, string situationType = null) =>
            Task.FromResult(Paged(Situations(situationType).ToList(), pageCallback, 100));

        public Task<IList<ISerSituation>> GetSituations(Func<PageData<ISerSituation>, bool> pageCallback = null, string situationType = null,
            bool embedNotification = false, string sourceDeviceId = null) =>
            GetSituations(pageCallback, situationType);

        public Task<IList<ISerTag>> GetAllFolderTags() => Task.FromResult(Tags(t => t.Folder));

        public Task<IList<ISerTag>> GetAllNonFolderTags() => Task.FromResult(Tags(t => !t.Folder));

        public Task<IList<ISerTag>> GetResourceTags(string resourceId) => Task.FromResult(Tags(t => t.ResourceIds.Contains(resourceId)));

        public Task<List<ISerTag>> GetDataSourceTags(ISerDataSource datasource) =>
            Task.FromResult(Tags(t => t.ResourceIds.Contains(datasource.ID)).ToList());

        public Task<ISerDataSource> GetDataSourceAsync(string id) =>
            Task.FromResult(_store.DataSources().FirstOrDefault(d => d.ID == id)?.HandedTo(_user));

        public Task<int> GetDataSourcesCountAsync(IDictionary<string, string> queryParams, bool includeAggregatedSources = false) =>
            Task.FromResult(_store.DataSources().Count);

        public Task<List<ISerDevice>> GetDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool queryBySystemID = false) =>
            Task.FromResult(Devices(deviceID, typeFilter).ToList());

        /// <summary>The devices (one, or all of a type, or all), paged; tags (named by name or id) keep the devices they link or
        /// whose data sources they link (tags link data sources, as the devices tab's tag filter reads them); no embedded data.</summary>
        public Task<List<ISerDevice>> GetDevicesAsync(string deviceId, DeviceType? deviceTypeInfo, DeviceEmbedOptions embedOptions,
            Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null,
            bool restrictAggregatedDevices = true)
        {
            var tagged = tags?.Count > 0 ? LinkedIds(tags) : null;
            tagged?.UnionWith(_store.DataSources().Where(ds => tagged.Contains(ds.ID)).Select(ds => ds.DeviceId).ToList());
            return Task.FromResult(Paged(Devices(deviceId, deviceTypeInfo).Where(d => tagged == null || tagged.Contains(d.Id)).ToList(), pageCallback, pageSize).ToList());
        }

        public Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false,
            Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100) =>
            Task.FromResult(Paged(Devices(deviceID, typeFilter).ToList(), pageCallback, pageSize));

        public Task<IList<ISerDevice>> GetAllDevicesAsync(string deviceID = null, DeviceType? typeFilter = null, bool embedDataSources = false,
            Func<PageData<ISerDevice>, bool> pageCallback = null, int pageSize = 100, IList<string> tags = null, IList<ISerTag> allTags = null) =>
            GetAllDevicesAsync(deviceID, typeFilter, embedDataSources, pageCallback, pageSize);

        /// <summary>Adds the device; an id the system already holds is refused (DeviceAlreadyExits).</summary>
        public Task<SerenityResponse> AddDevice(ISerNewDevice newDevice)
        {
            if (newDevice.Id != null && _store.Devices().Any(d => d.Id == newDevice.Id))
            {
                throw new SerenityException(HttpStatusCode.Conflict, SerenityCode.DeviceAlreadyExits);
            }

            var device = _store.AddDevice(newDevice.Name, newDevice.Ip ?? newDevice.Host, newDevice.DeviceType, newDevice.Id);
            newDevice.Id = device.Id;
            return Task.FromResult(new SerenityResponse(true, null, null));
        }

        /// <summary>The operator workstations and monitors registered as devices, those at the given address only when one is given.</summary>
        public Task<IList<ISerDevice>> GetUIAndMonitorDevicesAsync(string workstationIp = null, bool ignoreSystemID = false)
        {
            IList<ISerDevice> devices = Devices(null, null)
                .Where(d => UiAndMonitorTypes.Contains(d.DeviceType) && (workstationIp == null || d.Ip == workstationIp))
                .ToList();
            return Task.FromResult(devices);
        }

        public Task<bool> DoesUIOrMonitorDeviceAlreadyExist(string workstationName) =>
            Task.FromResult(Devices(null, null).Any(d => UiAndMonitorTypes.Contains(d.DeviceType)
                                                      && string.Equals(d.Name, workstationName, StringComparison.OrdinalIgnoreCase)));

        public Task<ISerDataObjects> GetSerDataObjectsAsync() => GetSerDataObjectsAsync(null, false);

        public Task<ISerDataObjects> GetSerDataObjectsAsync(string clientType, bool create)
        {
            var items = _store.DataObjects()
                .Where(o => (clientType == null || o.ClientType == clientType) && (o.Owner == null || o.Owner == _user.Name))
                .Select(o => o.HandedTo(_user)).ToList();
            var dataObjects = new StoreDataObjects(_store, _user.Name, _user, items);
            if (create && items.Count == 0)
            {
                dataObjects.AddDataObjectAsync(new SerNewDataObjectRequest(clientType, null));
            }

            return Task.FromResult<ISerDataObjects>(dataObjects);
        }

        public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications) => GetSerEventNotifierAsync(userNotifications, false);

        /// <summary>A notifier of this system's events; with allEvents false, the events of other users' client pushes are left out.</summary>
        public Task<ISerEventNotifier> GetSerEventNotifierAsync(bool userNotifications, bool allEvents) =>
            Task.FromResult<ISerEventNotifier>(new StoreEventNotifier(_store, e => allEvents || !e.IsClientPushEvent() || e.Source_User_Name != _user.Name, _user));

        public Task<bool> AddClientEvent(ISerNewEvent newEvent)
        {
            _store.Publish(newEvent.SituationType, newEvent.SourceDeviceID, null, newEvent.SourceUserName ?? _user.Name, newEvent.Properties);
            return Task.FromResult(true);
        }

        public Task<bool> AddClientEvent2(ISerNewEvent newEvent) => AddClientEvent(newEvent);

        public Task<IList<ISerEvent>> GetRetroactiveWebSocketEvents(int maxEvents, DateTime? searchStartTime = null) =>
            Task.FromResult(Latest(_store.Events().Select(e => e.HandedTo(_user)), maxEvents, searchStartTime));

        public Task<IList<ISerEvent>> GetRetroactiveClientPushWebSocketEvents(int maxEvents, DateTime searchStartTime) =>
            Task.FromResult(Latest(_store.Events().Where(e => e.IsClientPushEvent()).Select(e => e.HandedTo(_user)), maxEvents, searchStartTime));

        public void Dispose()
        {
        }

        private static IList<ISerEvent> Latest(IEnumerable<StoreEvent> events, int maxEvents, DateTime? since)
        {
            var startText = since?.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
            return events.Where(e => startText == null || string.CompareOrdinal(e.Time, startText) >= 0)
                .Reverse().Take(maxEvents).Cast<ISerEvent>().ToList();
        }

        private static IList<T> Paged<T>(List<T> all, Func<PageData<T>, bool> pageCallback, int pageSize)
        {
            if (pageCallback == null)
            {
                return all;
            }

            var size = pageSize > 0 ? pageSize : all.Count;
            var retrieved = new List<T>();
            for (var start = 0; start == 0 || start < all.Count; start += Math.Max(size, 1))
            {
                var page = all.Skip(start).Take(size).ToList();
                retrieved.AddRange(page);
                if (!pageCallback(new PageData<T>(page, retrieved.Count, all.Count)) || page.Count == 0)
                {
                    break;
                }
            }

            return retrieved;
        }

        private IList<ISerTag> Tags(Func<StoreTag, bool> filter) =>
            _store.Tags().Where(t => t.VisibleTo(_user.Name) && filter(t)).Select(t => t.HandedTo(_user)).Cast<ISerTag>().ToList();

        /// <summary>The ids of the resources that the tags (named by name or id) the user sees link.</summary>
        private HashSet<string> LinkedIds(IList<string> tags) =>
            new HashSet<string>(Tags(t => tags.Contains(t.Name) || tags.Contains(t.ID)).SelectMany(t => t.LinkedResourceIds));

        private IList<ISerSituation> Situations(string situationType) =>
            _store.Situations().Where(s => situationType == null || s.SituationType == situationType).Select(s => s.HandedTo(_user)).Cast<ISerSituation>().ToList();

        private IEnumerable<ISerDevice> Devices(string deviceId, DeviceType? typeFilter) =>
            _store.Devices().Where(d => (deviceId == null || d.Id == deviceId) && (typeFilter == null || d.DeviceType == typeFilter)).Select(d => d.HandedTo(_user));
    }
}
