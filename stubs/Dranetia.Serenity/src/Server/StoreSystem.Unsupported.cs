// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the members of ISerSystem that the
// in-memory server does not hold, beside those it answers (their comments say from what). Properties keep what is set;
// calls are refused, no answer is made up.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Utils;

    public partial class StoreSystem
    {
        public ISerBookmarkManager BookmarkManager { get; set; }

        public ISerMonitorManager MonitorManager { get; set; }

        public string SerAuthToken { get; set; }

        public int SerBasePort { get; set; }

        public bool SerBaseSSL { get; set; }

        public Task<ISerBookmarksAutoUnlock> GetBookmarksAutoUnlockAsync() => throw Unsupported();


        public Task<IList<ISerSituation>> GetSituationsWithDataSourceIdAsync(bool forceReload = false) => throw Unsupported();

        public Task<List<ISerUser>> GetUsersByParamsAsync(IDictionary<string, string> queryParams) => throw Unsupported();

        public Task RefreshSituations() => throw Unsupported();

        public Task RefreshSourceListData() => throw Unsupported();

        public Task<ISerNotifications> GetAllNotifications() => throw Unsupported();


        public Task<IList<ISerDrawing>> GetAllDrawingsAsync(Func<PageData<ISerDrawing>, bool> pageCallback = null) => throw Unsupported();

        public Task<ISerNotifications> GetAllNotifications(bool includeContent = true) => throw Unsupported();



        public Task<ISerDrivers> GetSerDrivers() => throw Unsupported();

        public Task<DateTimeOffset?> GetServerTimeAsync() => throw Unsupported();



        /// <summary>The server's clock (its time section, as last saved) less this machine's.</summary>
        public Task<TimeSpan?> GetServerTimeDifferenceFromWorkstationTime() =>
            Task.FromResult<TimeSpan?>(_store.ConfigSection<StoreConfigTime>(_store.Id, "time", null).Time - DateTime.UtcNow);


        private static NotSupportedException Unsupported([System.Runtime.CompilerServices.CallerMemberName] string member = null) =>
            new NotSupportedException(member + " is not held by the stand-in server.");
    }
}
