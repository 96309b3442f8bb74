// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the access points, alarm inputs and tagged
// devices of a system, and its own device (the server at the system's address), as the store's devices hold them.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public Task<ISerAlarmInputs> GetSerAlarmInputs(bool refresh = false, Func<PageData<ISerAlarmInput>, bool> pageCallback = null, IDictionary<string, string> queryParams = null)
        {
            var alarms = _store.Devices().SelectMany(d => d.EmbeddedAlarmInputs).ToList();
            pageCallback?.Invoke(new PageData<ISerAlarmInput>(alarms, alarms.Count, alarms.Count));
            return Task.FromResult<ISerAlarmInputs>(new StoreAlarmInputs { Alarms = alarms });
        }

        public Task<ISerAlarmInput> GetSerAlarmInputAsync(string id, bool forceRefresh = false) =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAlarmInputs).FirstOrDefault(a => a.Id == id));

        public Task<ISerAccessPoint> GetAccessPointAsync(string id = default, bool forceRefresh = default) =>
            Task.FromResult(_store.Devices().SelectMany(d => d.EmbeddedAccessPoints).FirstOrDefault(a => a.ID == id)?.HandedTo(_user));

        /// <summary>The devices that any of the tags (named by name or id) the user sees links.</summary>
        public Task<List<ISerDevice>> GetDevicesByTagAsync(IList<string> tags, IList<ISerTag> allTags)
        {
            var ids = LinkedIds(tags);
            return Task.FromResult(_store.Devices().Where(d => ids.Contains(d.Id)).Select(d => d.HandedTo(_user)).Cast<ISerDevice>().ToList());
        }

        /// <summary>The system's own device (the one its device link names); null when the store holds none.</summary>
        public Task<ISerDevice> GetSystemDeviceAsync()
        {
            var store = _store;
            return Task.FromResult<ISerDevice>(store.Devices().FirstOrDefault(d => d.Id == store.Id)?.HandedTo(_user));
        }
    }
}
