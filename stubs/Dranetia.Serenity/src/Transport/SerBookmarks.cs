// Stand-in for the video server's client SDK (Dranetia.Serenity): the bookmarks of the connected systems.
namespace Dranetia.Serenity.Transport
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Interfaces.Transport;
    using Dranetia.Serenity.Server;
    using Dranetia.Serenity.Utils;

    /// <summary>Reads and adds bookmarks on the systems in the connection store; the permissions follow the user's roles on each.</summary>
    public class SerBookmarks : ISerBookmarks
    {
        private readonly ISerenityConnectionStore _connectionStore;

        public SerBookmarks(ISerenityConnectionStore connectionStore)
        {
            _connectionStore = connectionStore;
        }

        /// <summary>One page per connected system.</summary>
        public ObservableResult<ISerBookmark> Refresh()
        {
            var systems = Systems(null);
            return new ObservableResult<ISerBookmark>(Observable.Create<PageData<ISerBookmark>>(observer =>
            {
                var retrieved = 0;
                foreach (var system in systems)
                {
                    var page = system.Bookmarks();
                    retrieved += page.Count;
                    observer.OnNext(new PageData<ISerBookmark>(page, retrieved, null));
                }

                observer.OnCompleted();
                return () => { };
            }));
        }

        /// <summary>Whether the user of the system named (or of any connected system) may add bookmarks.</summary>
        public Task<bool> HasAddBookmarkPermission(bool useCache = false, string systemId = null) =>
            Task.FromResult(Systems(systemId).Any(s => s.Holds(PermissionId.ManageBookmarks)));

        public Task<bool> HasLockBookmarkPermission(bool useCache = false, string systemId = null) =>
            Task.FromResult(Systems(systemId).Any(s => s.Holds(PermissionId.LockBookmarks)));

        /// <summary>Adds the bookmark on the system named (or the first connected one that holds the data source).</summary>
        public async Task<SaveBookmarkResultType> Add(string dataSourceId, string systemId, string name, string description, string groupId,
            DateTime time, DateTime? lockStart, DateTime? lockEnd)
        {
            foreach (var system in Systems(systemId))
            {
                if (await system.GetDataSourceAsync(dataSourceId) != null)
                {
                    return await system.AddBookmark(dataSourceId, name, description, groupId, time, lockStart, lockEnd);
                }
            }

            return SaveBookmarkResultType.InvalidBookmark;
        }

        public Task<List<ISerBookmark>> GetBookmarkAsync(string systemId, string dataSourceId, DateTime time)
        {
            var timeText = time.ToSerenityUTCString();
            return Task.FromResult(Systems(systemId).SelectMany(s => s.Bookmarks())
                .Where(b => b.DataSourceID == dataSourceId && b.Time == timeText).ToList());
        }

        public Task<ISerBookmark> GetBookmarkAsync(string bookmarkId, string systemId) =>
            Task.FromResult(Systems(systemId).SelectMany(s => s.Bookmarks()).FirstOrDefault(b => b.Id == bookmarkId));

        private List<StoreSystem> Systems(string systemId) =>
            _connectionStore.GetConnectedSystems().OfType<StoreSystem>().Where(s => string.IsNullOrEmpty(systemId) || s.ID == systemId).ToList();
    }
}
