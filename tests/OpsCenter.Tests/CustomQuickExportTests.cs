using System;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Exports;
using Xunit;

namespace OpsCenter.Tests
{
    // Item 15: the "Custom…" quick export's range picker shows the range in local time, and a time typed there is
    // exported (the helper reads TimeRange as UTC) as that local time. The fault shows only off UTC, so the test runs
    // in a zone of its own, as BookmarkLockTests does.
    public class CustomQuickExportTests
    {
        [Fact]
        public void A_local_time_typed_into_Start_is_exported_as_that_time()
        {
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin");
            TimeZoneInfo.ClearCachedData();
            try
            {
                // As CellQuickExportHelper opens it: one minute from the UTC click time.
                var click = new DateTime(2026, 6, 1, 12, 0, 0, DateTimeKind.Utc);
                var dialog = new CustomQuickExportDialogViewModel { TimeRange = new DateTimeRangeNullable(click, click.AddMinutes(1)) };
                Assert.Equal(new DateTime(2026, 6, 1, 14, 0, 0), dialog.Start);

                // The picker hands back a date of no kind: 13:50 local typed into Start.
                dialog.Start = new DateTime(2026, 6, 1, 13, 50, 0, DateTimeKind.Unspecified);

                Assert.Equal(new DateTime(2026, 6, 1, 11, 50, 0, DateTimeKind.Utc), dialog.TimeRange.Start);
                Assert.Equal(DateTimeKind.Utc, dialog.TimeRange.Start?.Kind);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
