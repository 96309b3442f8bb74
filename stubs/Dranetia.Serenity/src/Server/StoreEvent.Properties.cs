// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the access point, alarm input and data
// sources an event names in its properties, as the store holds them.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreEvent
    {
        internal const string AccessPointIdKey = "access_point_id";
        internal const string AlarmInputIdKey = "alarm_input_id";

        /// <summary>The device that sent the event (the resources it names are the ones its data sources give).</summary>
        public ISerDevice EmbeddedDevice => _store.Devices().FirstOrDefault(d => d.Id == Source_Device_ID);

        public Task<IList<ISerDataSource>> GetDataSourcesFromResources() => GetAllAssociatedDataSources();

        public string GetAccessPointIdFromProperties() =>
            Properties.TryGetValue(AccessPointIdKey, out var id) ? id as string : null;

        public string GetAlarmInputIdFromProperties() =>
            Properties.TryGetValue(AlarmInputIdKey, out var id) ? id as string : null;

        public Task<ISerAccessPoint> GetAccessPointFromProperties() =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAccessPoints).FirstOrDefault(a => a.ID == GetAccessPointIdFromProperties()));

        public Task<ISerAlarmInput> GetAlarmInputFromProperties() =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAlarmInputs).FirstOrDefault(a => a.Id == GetAlarmInputIdFromProperties()));

        /// <summary>
        /// The data source the event names, else the device or source that sent it gives its data sources (the device of
        /// its access point or alarm input, when it names one).
        /// </summary>
        public async Task<IList<ISerDataSource>> GetAllAssociatedDataSources()
        {
            var named = await GetDataSourceFromProperties();
            if (named != null)
            {
                return new List<ISerDataSource> { named };
            }

            var device = (await GetAccessPointFromProperties())?.EmbeddedDevice ?? (await GetAlarmInputFromProperties())?.EmbeddedDevice;
            var sourceId = device?.Id ?? Source_Device_ID;
            return _store.DataSources().Where(d => sourceId != null && (d.DeviceId == sourceId || d.ID == sourceId)).ToList();
        }
    }
}
