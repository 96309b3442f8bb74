// Stand-in for the video server's client SDK (Dranetia.Serenity): the bookmarks of the connected systems.
namespace Dranetia.Serenity.Interfaces
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dranetia.Serenity.Transport;

    public interface ISerBookmarks
    {
        /// <summary>Loads all bookmarks again, page by page.</summary>
        ObservableResult<ISerBookmark> Refresh();

        Task<bool> HasAddBookmarkPermission(bool useCache = false, string systemId = null);

        Task<bool> HasLockBookmarkPermission(bool useCache = false, string systemId = null);

        Task<SaveBookmarkResultType> Add(string dataSourceId, string systemId, string name, string description, string groupId,
            DateTime time, DateTime? lockStart, DateTime? lockEnd);

        /// <summary>The bookmarks of a data source at one time.</summary>
        Task<List<ISerBookmark>> GetBookmarkAsync(string systemId, string dataSourceId, DateTime time);

        Task<ISerBookmark> GetBookmarkAsync(string bookmarkId, string systemId);
    }
}
