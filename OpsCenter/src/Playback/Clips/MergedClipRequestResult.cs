using System;
using System.Linq;
using Dranetia.Phoenix.Common.Extensions;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    /// <summary>
    /// Two cached results of the same data source whose ranges overlap or touch, joined into one: the joined range,
    /// the clips of both (once each), and the older result time, so the joined result is pruned with its oldest part.
    /// </summary>
    public class MergedClipRequestResult : ClipRequestResult
    {
        public MergedClipRequestResult(ClipRequestResult first, ClipRequestResult second)
            : base(new ClipRequest(first.Request.DataSource,
                       new DateTimeRange(Min(first.Request.Range.Start, second.Request.Range.Start), Max(first.Request.Range.End, second.Request.Range.End))),
                   Min(first.ResultTime, second.ResultTime),
                   first.Clips.Union(second.Clips).OrderBy(c => c.StartTime).ToList())
        {
        }

        public static bool CanMerge(ClipRequestResult first, ClipRequestResult second) =>
            first != null && second != null && ReferenceEquals(first.Request.DataSource, second.Request.DataSource) &&
            first.Request.Range.Intersects(second.Request.Range);

        private static DateTime Min(DateTime a, DateTime b) => a < b ? a : b;

        private static DateTime Max(DateTime a, DateTime b) => a > b ? a : b;
    }
}
