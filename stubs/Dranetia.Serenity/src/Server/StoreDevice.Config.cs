// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a device's configuration, its storage
// assignments and the maintenance the server does on it.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreDevice
    {
        /// <summary>The device's assignments to data storages (the storage embedding this device itself only when asked).</summary>
        public Task<IList<ISerDeviceAssignment>> GetAssignmentsAsync(bool shouldIncludeEmbeddedDevice) =>
            Task.FromResult<IList<ISerDeviceAssignment>>(Store.Assignments()
                .Where(a => a.DeviceId == Id && (shouldIncludeEmbeddedDevice || a.EmbeddedDataStorage.EmbeddedDevice != (Origin ?? this))).ToList<ISerDeviceAssignment>());

        public Task<ISerConfig> GetConfigAsync() => Task.FromResult<ISerConfig>(new StoreConfig(Store, this));

        public Task<ISerConfigVxStorage> GetConfigVxStorageAsync() =>
            Task.FromResult<ISerConfigVxStorage>(Store.ConfigSection<StoreConfigVxStorage>(Id, "vx_storage", this));

        /// <summary>The storage this device (a recorder) holds.</summary>
        public Task<ISerDataStorage> GetDataStorageAsync() =>
            Task.FromResult<ISerDataStorage>(Store.DataStorages().FirstOrDefault(s => s.EmbeddedDevice == (Origin ?? this)));

        public Task<ISerConfigThermalEtd> GetSerThermalEtdConfigAsync() =>
            Task.FromResult<ISerConfigThermalEtd>(Store.ConfigSection<StoreConfigThermalEtd>(Id, "thermal_etd", this));

        /// <summary>The device restarts: it goes offline and comes back.</summary>
        public Task RebootAsync()
        {
            var own = (StoreDevice)(Origin ?? this);
            Store.Change(() => own.State = State = "Offline");
            Store.Publish("system/device_offline", Id, null);
            Store.Change(() => own.State = State = "Online");
            Store.Publish("system/device_online", Id, null);
            return Task.CompletedTask;
        }

        /// <summary>The store is the device's state; there is nothing newer to read.</summary>
        public Task RefreshAsync() => Task.CompletedTask;

        /// <summary>The new device (one the system holds) takes this one's place: this device takes its address and identity, and the new entry goes.</summary>
        public async Task Replace(string newDeviceId)
        {
            var replacement = Store.Devices().FirstOrDefault(d => d.Id == newDeviceId && d != (Origin ?? this))?.HandedTo(Holder)
                              ?? throw new Exceptions.DeviceNotFoundException(newDeviceId);
            Ip = replacement.Ip;
            MacAddress = replacement.MacAddress;
            Serial = replacement.Serial;
            Model = replacement.Model;
            Version = replacement.Version;
            await replacement.DeleteAsync();
            _savedIp = Ip;
            Store.Save((StoreDevice)Own(), Store.DeviceList, "device", Id, new Dictionary<string, object> { ["ip"] = Ip, ["serial"] = Serial });
        }

        /// <summary>Updates the device from a file the system holds and tells subscribers; refused for a file it does not hold.</summary>
        public Task<bool> UpdateSoftware(string fileId)
        {
            var held = Store.Files().Any(f => f.Id == fileId);
            if (held)
            {
                Store.Publish("admin/device_modified", Id, null);
            }

            return Task.FromResult(held);
        }

        public Task<ISerConfigAnalytic> GetSerAnalyticConfigAsync() =>
            Task.FromResult<ISerConfigAnalytic>(Store.ConfigSection<StoreConfigAnalytic>(Id, "analytic", this));

        /// <summary>The device's load and retention as the store holds them (none recorded: no loads, no retention).</summary>
        public Task<ISerDiagnostic> GetSerDiagnostic() => Task.FromResult<ISerDiagnostic>(Store.ConfigSection<StoreDiagnostic>(Id, "diagnostic", this));

        public Task<List<ISerAnalyticSession>> GetAnalyticSessionsAsync(string dataSourceId = default) =>
            Task.FromResult(Store.AnalyticSessions(Id, dataSourceId).Select(s => s.HandedTo(Holder)).ToList());

        public Task<ISerAnalyticSessions> GetAnalyticSessionsLinksAsync() =>
            Task.FromResult<ISerAnalyticSessions>(new StoreAnalyticSessions(Store, Id, HasManageAnalyticSessionsPermission));

        public Task<ISerAnalyticSession> GetAnalyticSessionByIdAsync(string analyticSessionId) =>
            Task.FromResult(Store.AnalyticSessions(Id, null).FirstOrDefault(s => ((StoreAnalyticSession)s).Id == analyticSessionId).HandedTo(Holder));
    }
}
