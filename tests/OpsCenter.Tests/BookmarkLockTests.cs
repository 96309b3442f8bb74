using System;
using Dranetia.Phoenix.UI.Playback.Bookmarks;
using Dranetia.Serenity.Interfaces;
using Dranetia.Serenity.Utils;
using NSubstitute;
using Xunit;

namespace OpsCenter.Tests
{
    // The edit view's range picker shows a bookmark's locked span in local time, and a span moved there is
    // saved (as the bookmark manager writes it) as moved. The fault shows only off UTC, so the test runs in
    // a zone of its own (Mono reads TZ again once the cached zone is cleared).
    public class BookmarkLockTests
    {
        [Fact]
        public void A_lock_span_moved_in_the_picker_is_saved_as_moved()
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                var serLock = Substitute.For<ISerBookmarkLock>();
                serLock.Enabled.Returns(true);
                serLock.StartTime.Returns("2026-06-01T12:00:00.000Z");
                serLock.EndTime.Returns("2026-06-01T12:30:00.000Z");
                var lockModel = new BookmarkLockModel(DateTime.UtcNow, serLock);

                // The picker shows the date's fields and hands back a date of no kind: each end moved by 10 minutes.
                lockModel.Start = DateTime.SpecifyKind(lockModel.Start.AddMinutes(-10), DateTimeKind.Unspecified);
                lockModel.End = DateTime.SpecifyKind(lockModel.End.AddMinutes(10), DateTimeKind.Unspecified);

                Assert.Equal("2026-06-01T11:50:00.000Z", lockModel.TimeRange.Start?.ToSerenityUTCString());
                Assert.Equal("2026-06-01T12:40:00.000Z", lockModel.TimeRange.End?.ToSerenityUTCString());
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
