// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the bookmarks of a system.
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
        /// <summary>
        /// Adds a bookmark of a data source the system holds (else InvalidBookmark); with both lock times it is
        /// locked over that span.
        /// </summary>
        public Task<SaveBookmarkResultType> AddBookmark(string dataSourceId, string name, string description, string groupId, DateTime time, DateTime? lockStart, DateTime? lockEnd)
        {
            if (_store.FindDataSource(dataSourceId) == null)
            {
                return Task.FromResult(SaveBookmarkResultType.InvalidBookmark);
            }

            var bookmark = new StoreBookmark(_store, dataSourceId, name, description, groupId, time);
            if (lockStart.HasValue && lockEnd.HasValue)
            {
                var bookmarkLock = (StoreBookmarkLock)bookmark.Lock;
                bookmarkLock.Enabled = true;
                bookmarkLock.StartTime = lockStart.Value.ToSerenityUTCString();
                bookmarkLock.EndTime = lockEnd.Value.ToSerenityUTCString();
                bookmarkLock.Saved();
            }

            bookmark.HandedTo(_user).SaveAsync();
            return Task.FromResult(SaveBookmarkResultType.Success);
        }

        /// <summary>The bookmarks the system holds, oldest first.</summary>
        internal IList<ISerBookmark> Bookmarks() => _store.Bookmarks().Select(b => b.HandedTo(_user)).Cast<ISerBookmark>().ToList();
    }
}
