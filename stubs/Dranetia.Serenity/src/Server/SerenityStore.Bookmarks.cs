// Stand-in for the video server behind the client SDK (Dranetia.Serenity): the bookmarks and exports a system holds.
namespace Dranetia.Serenity.Server
{
    using System.Collections.Generic;

    public partial class SerenityStore
    {
        private readonly List<StoreBookmark> _bookmarks = new List<StoreBookmark>();
        private readonly List<StoreExport> _exports = new List<StoreExport>();

        internal List<StoreBookmark> BookmarkList => _bookmarks;

        internal List<StoreExport> ExportList => _exports;

        internal List<StoreBookmark> Bookmarks() => Snapshot(_bookmarks);

        internal List<StoreExport> Exports() => Snapshot(_exports);
    }
}
