// Stand-in for the video server behind the client SDK (Dranetia.Serenity): a bookmark a system holds.
namespace Dranetia.Serenity.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Interfaces;
    using Dranetia.Serenity.Resources;
    using Dranetia.Serenity.Utils;

    /// <summary>
    /// A named time of a data source's video. Each change is sent to subscribers as a "system/bookmark_..." event
    /// with the bookmark's id in "bookmark_id"; a bookmark is not deleted while its lock is enabled.
    /// </summary>
    public class StoreBookmark : ModifiableResource, ISerBookmark
    {
        internal StoreBookmark(SerenityStore store, string dataSourceId, string name, string description, string groupId, DateTime time)
        {
            Store = store;
            Id = Guid.NewGuid().ToString();
            DataSourceID = dataSourceId;
            Name = name;
            Description = description;
            GroupID = groupId;
            Time = time.ToSerenityUTCString();
            SystemId = store.Id;
            Lock = new StoreBookmarkLock(this);
        }

        public string Id { get; }

        public string DataSourceID { get; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string GroupID { get; }

        public string Time { get; }

        public string SystemId { get; }

        public ISerBookmarkLock Lock { get; }

        public ISerDataSource EmbeddedDataSource => Store.DataSources().FirstOrDefault(d => d.ID == DataSourceID)?.HandedTo(Holder);

        public Task<ISerDataSource> GetDataSourceAsync() => Task.FromResult(EmbeddedDataSource);

        internal override PermissionId? EditPermission => PermissionId.ManageBookmarks;

        internal override bool SaveToStore()
        {
            var added = !Store.Bookmarks().Contains(this);
            Store.Save(this, Store.BookmarkList, null, Id, null);
            Publish(added ? "system/bookmark_added" : "system/bookmark_modified");
            return true;
        }

        internal override bool DeleteFromStore()
        {
            if (Lock.Enabled || !Store.Delete(this, Store.BookmarkList, null, Id))
            {
                return false;
            }

            Publish("system/bookmark_removed");
            return true;
        }

        internal void Publish(string situationType) =>
            Store.Publish(situationType, DataSourceID, null, null, new Dictionary<string, object> { ["bookmark_id"] = Id });

        public override string ToString() => $"[Bookmark \"{Name}\" {Time}]";
    }

    /// <summary>The lock of a bookmark: while enabled, the bookmark (and the video of its span) is kept from deletion.</summary>
    public class StoreBookmarkLock : ISerBookmarkLock
    {
        private readonly StoreBookmark _bookmark;
        private bool _savedEnabled;
        private string _savedStart;
        private string _savedEnd;

        internal StoreBookmarkLock(StoreBookmark bookmark)
        {
            _bookmark = bookmark;
            _savedStart = _savedEnd = StartTime = EndTime = bookmark.Time;
        }

        public bool Enabled { get; set; }

        public string StartTime { get; set; }

        public string EndTime { get; set; }

        /// <summary>
        /// Takes the lock as set (kept across the read of what another process wrote, with its bookmark); sends
        /// bookmark_lock_enabled, _disabled or _modified when it changed.
        /// </summary>
        public Task<bool> SaveAsync()
        {
            var situationType = Enabled != _savedEnabled ? (Enabled ? "system/bookmark_lock_enabled" : "system/bookmark_lock_disabled")
                : StartTime != _savedStart || EndTime != _savedEnd ? "system/bookmark_lock_modified" : null;
            _bookmark.Store.Change(() => { Saved(); return true; }, _bookmark);
            if (situationType != null)
            {
                _bookmark.Publish(situationType);
            }

            return Task.FromResult(true);
        }

        internal void Saved()
        {
            _savedEnabled = Enabled;
            _savedStart = StartTime;
            _savedEnd = EndTime;
        }
    }
}
