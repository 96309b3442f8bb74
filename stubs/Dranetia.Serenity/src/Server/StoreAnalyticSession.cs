// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the analytic sessions a system runs on its
// data sources (added, listed by system, device or data source, found, saved and deleted in the store).
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Enums;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public class StoreAnalyticSession : ModifiableResource, ISerAnalyticSession
    {
        internal StoreAnalyticSession(SerenityStore store, SerNewAnalyticSession newSession)
        {
            Store = store;
            DataSourceId = newSession.DataSourceId;
            DataEncodingId = newSession.DataEncodingId;
            Source = newSession.Source;
        }

        public string Id { get; } = Guid.NewGuid().ToString();

        public AnalyticBehaviorType? Behavior => null;

        public string DataSourceId { get; }

        public ISerAnalyticConfig SerAnalyticConfig => null;

        public string DataEncodingId { get; set; }

        public string Source { get; set; }

        public new async Task<SerenityResponse> SaveAsync() => new SerenityResponse(await base.SaveAsync(), null, null);

        internal override PermissionId? EditPermission => PermissionId.ManageDevices;

        internal override bool SaveToStore() => Store.Save(this, Store.AnalyticSessionList, "analytic_session", Id, null);

        internal override bool DeleteFromStore() => Store.Delete(this, Store.AnalyticSessionList, "analytic_session", Id);
    }

    /// <summary>The analytic sessions of a system or of one device: adding one to a data source of theirs.</summary>
    public class StoreAnalyticSessions : ISerAnalyticSessions
    {
        private readonly SerenityStore _store;
        private readonly string _deviceId;

        internal StoreAnalyticSessions(SerenityStore store, string deviceId, bool canAdd)
        {
            _store = store;
            _deviceId = deviceId;
            HasAddAnalyticSessionPermission = canAdd;
        }

        public bool HasAddAnalyticSessionPermission { get; }

        /// <summary>The new session's id; null when the data source is not one of the system's (or the device's), or the save is refused.</summary>
        public async Task<string> CreateNewAnalyticSession(SerNewAnalyticSession newSession)
        {
            if (!_store.DataSources().Any(d => d.ID == newSession?.DataSourceId && (_deviceId == null || d.DeviceId == _deviceId)))
            {
                return null;
            }

            var session = new StoreAnalyticSession(_store, newSession);
            return await session.SaveAsync() ? session.Id : null;
        }
    }

    public partial class SerenityStore
    {
        private readonly List<StoreAnalyticSession> _analyticSessions = new List<StoreAnalyticSession>();

        internal List<StoreAnalyticSession> AnalyticSessionList => _analyticSessions;

        /// <summary>The sessions (of one device's or one data source's sources, when given).</summary>
        internal List<ISerAnalyticSession> AnalyticSessions(string deviceId, string dataSourceId) =>
            Snapshot(_analyticSessions).Where(s => (dataSourceId == null || s.DataSourceId == dataSourceId)
                                                   && (deviceId == null || DataSources().Any(d => d.ID == s.DataSourceId && d.DeviceId == deviceId)))
                .Cast<ISerAnalyticSession>().ToList();
    }
}
