// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an event a system recorded.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;

    public partial class StoreEvent : ISerEvent
    {
        internal const string ModChangesKey = "mod_changes";
        internal const string DataSourceIdKey = "data_source_id";

        private readonly SerenityStore _store;

        internal StoreEvent(SerenityStore store, string situationType, string sourceId, string userName,
            IDictionary<string, object> changes, IEnumerable<KeyValuePair<string, object>> properties)
        {
            _store = store;
            ID = Guid.NewGuid().ToString();
            Situation_Type = situationType;
            Source_Device_ID = sourceId;
            Source_User_Name = userName;
            SystemId = store.Id;
            Time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            var props = new List<KeyValuePair<string, object>>(properties ?? Enumerable.Empty<KeyValuePair<string, object>>());
            if (changes != null)
            {
                props.Add(new KeyValuePair<string, object>(ModChangesKey, new Dictionary<string, object>(changes)));
            }

            if (situationType != null && situationType.StartsWith("admin/data_source_", StringComparison.Ordinal))
            {
                props.Add(new KeyValuePair<string, object>(DataSourceIdKey, sourceId));
            }

            Properties = props;
        }

        public string ID { get; }

        public string Situation_Type { get; }

        public string Source_Device_ID { get; }

        public string Source_User_Name { get; }

        public string SystemId { get; }

        public string Time { get; }

        public IList<KeyValuePair<string, object>> Properties { get; }

        public Dictionary<string, object> GetModChangesFromProperties()
        {
            return Properties.Where(p => p.Key == ModChangesKey).Select(p => p.Value).OfType<Dictionary<string, object>>().FirstOrDefault();
        }

        public string GetDataSourceIdFromProperties()
        {
            return Properties.Where(p => p.Key == DataSourceIdKey).Select(p => p.Value as string).FirstOrDefault();
        }

        public Task<ISerDevice> GetSourceDeviceAsync()
        {
            return Task.FromResult<ISerDevice>(_store.Devices().FirstOrDefault(d => d.Id == Source_Device_ID));
        }

        public bool IsClientPushEvent() => Situation_Type == "system/client_push";

        public bool IsClientPushAckEvent() => Situation_Type == "system/client_push_ack";
    }
}
