using Dranetia.Phoenix.Common.Threading;
using Dranetia.Phoenix.Shared.Util;
using Dranetia.Phoenix.UI.Playback.Managers;
using Dranetia.Phoenix.UI.Prime.BookmarkList;
using Dranetia.Serenity.Transport;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace OpsCenter.Tests
{
    // The bookmark list's view, as the list is built, lists what the bookmark manager loads: its source is the
    // manager's list. (A loaded bookmark can't be made under Mono: each one observes its lock through WindowsBase's
    // PropertyChangedEventManager, which Mono doesn't implement.)
    public class BookmarkListTests
    {
        [Fact]
        public void The_bookmark_list_view_is_built_over_the_managers_bookmarks()
        {
            // As the start's container joins them: one security manager and one bookmark manager for the client.
            var security = new SecurityManager(new SerRepository());
            var bookmarks = new BookmarkManager(security, null, Messenger.Default);

            var list = new BookmarkListViewModel(bookmarks, null, null, security, Messenger.Default, new SchedulerFactory(), null);

            Assert.Same(bookmarks.Bookmarks, list.BookmarksView.SourceCollection);
        }
    }
}
