// Stand-in for the video server behind the client SDK (Dranetia.Serenity): an event a system recorded.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;

    public partial class StoreEvent : ISerEvent
    {
        internal const string ModChangesKey = "mod_changes";
        internal const string DataSourceIdKey = "data_source_id";

        private readonly SerenityStore _store;
        private string _ackState;
        private string _stateBeforeSilence;
        private DateTime _silencedUntil;

        /// <summary>The user of a session other than the registered one a copy was handed to, who acknowledges through it.</summary>
        private StoreUser _holder;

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
            var props = (properties ?? Enumerable.Empty<KeyValuePair<string, object>>()).ToDictionary(p => p.Key, p => p.Value);
            if (changes != null)
            {
                props[ModChangesKey] = new Dictionary<string, object>(changes);
            }

            if (situationType != null && situationType.StartsWith("admin/data_source_", StringComparison.Ordinal))
            {
                props[DataSourceIdKey] = sourceId;
            }

            Properties = props;
            Ack_State = store.Situations().Any(s => s.SituationType == situationType && s.AckNeeded) ? "ack_needed" : "no_ack_needed";
        }

        public string ID { get; internal set; }

        public string Situation_Type { get; }

        public string Source_Device_ID { get; }

        public string Source_User_Name { get; }

        public string SystemId { get; }

        public string Time { get; internal set; }

        public IDictionary<string, object> Properties { get; }

        /// <summary>The acknowledgement state; a silence past its end gives back the state it replaced.</summary>
        public string Ack_State
        {
            get => _ackState == "silenced" && DateTime.UtcNow >= _silencedUntil ? _stateBeforeSilence : _ackState;
            internal set => _ackState = value;
        }

        public string Ack_Time { get; private set; }

        public Dictionary<string, object> GetModChangesFromProperties() =>
            Properties.TryGetValue(ModChangesKey, out var changes) ? changes as Dictionary<string, object> : null;

        public string GetDataSourceIdFromProperties() =>
            Properties.TryGetValue(DataSourceIdKey, out var id) ? id as string : null;

        public Task<ISerDataSource> GetDataSourceFromProperties() =>
            Task.FromResult(_store.DataSources().Find(d => d.ID == GetDataSourceIdFromProperties()));

        /// <summary>The index of the alarm input the event names ("alarm_index"), or -1.</summary>
        public int GetAlarmIndexFromProperties() =>
            Properties.TryGetValue("alarm_index", out var index) && int.TryParse(Convert.ToString(index, System.Globalization.CultureInfo.InvariantCulture), out var value) ? value : -1;

        public Task<EventPostResult> AcknowledgeAsync() => Task.FromResult(Mark("acked"));

        /// <summary>Silences the event for the seconds given (kept in <see cref="Wakeup"/>); 0 lifts the silence.</summary>
        public Task<EventPostResult> SilenceAsync(int seconds) => Task.FromResult(_store.Change(() =>
        {
            var held = Held();
            lock (held)
            {
                if (seconds > 0 && held.Ack_State != "silenced")
                {
                    held._stateBeforeSilence = held.Ack_State;
                }

                held.Ack_State = seconds > 0 ? "silenced" : held.Ack_State == "silenced" ? held._stateBeforeSilence : held.Ack_State;
                held._silencedUntil = DateTime.UtcNow.AddSeconds(seconds);
                held.Wakeup = seconds;
            }

            return held;
        }).Changed(_holder));

        public Task<ISerDevice> GetSourceDeviceAsync()
        {
            return Task.FromResult<ISerDevice>(_store.Devices().FirstOrDefault(d => d.Id == Source_Device_ID));
        }

        private EventPostResult Mark(string ackState) => _store.Change(() =>
        {
            var held = Held();
            held.Ack_State = ackState;
            held.Ack_Client_Id = Ack_Client_Id;
            held.Ack_User = (_holder ?? _store.ActingUser())?.Name ?? held.Ack_User;
            held.Ack_Time = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture);
            return held;
        }).Changed(_holder);

        /// <summary>The event as a session of this user gets it: itself for the registered session's user (or none), else a copy.</summary>
        internal StoreEvent HandedTo(StoreUser user)
        {
            if (_store.HandsOwnTo(user))
            {
                return this;
            }

            var copy = (StoreEvent)MemberwiseClone();
            copy._holder = user;
            return copy;
        }

        /// <summary>The event as the system holds it (a client may hold a copy the server answered with).</summary>
        private StoreEvent Held() => _store.Events().Find(e => e.ID == ID) ?? this;

        /// <summary>Tells subscribers of the changed event and answers a copy of it, as the server's response is, for the asking session's user.</summary>
        private EventPostResult Changed(StoreUser holder)
        {
            _store.Deliver((StoreEvent)MemberwiseClone());
            var answer = (StoreEvent)MemberwiseClone();
            answer._holder = holder;
            return new EventPostResult(true, answer);
        }

        public Task<ISerSituation> GetSituationAsync() =>
            Task.FromResult<ISerSituation>(_store.Situations().FirstOrDefault(s => s.SituationType == Situation_Type));

        public bool IsClientPushEvent() => Situation_Type == "system/client_push";

        public bool IsClientPushAckEvent() => Situation_Type == "system/client_push_ack";

        /// <summary>The payload type that a client push event carries (see SerNewClientPushEvent).</summary>
        public bool TryGetPayloadDataType<T>(out T dataType)
        {
            var found = Properties.TryGetValue(Resources.Custom.SerNewClientPushEvent.PayloadTypeKey, out var value) && value is T;
            dataType = found ? (T)value : default(T);
            return found;
        }

        /// <summary>The tab update that a client push of a collaborative tab carries.</summary>
        public bool TryGetTabUpdateData(out ISerTabUpdate update)
        {
            update = Properties.TryGetValue(Resources.Custom.SerNewClientPushEvent.PayloadKey, out var value) ? value as ISerTabUpdate : null;
            return update != null;
        }

        public bool TryGetRequestId(out Guid requestId)
        {
            // A push carries its id as a Guid; an ack (SerNewClientPushAckEvent) as its text.
            Properties.TryGetValue(Resources.Custom.SerNewClientPushEvent.RequestIdKey, out var value);
            requestId = value is Guid id ? id : Guid.TryParse(value as string, out var parsed) ? parsed : Guid.Empty;
            return requestId != Guid.Empty;
        }
    }
}
