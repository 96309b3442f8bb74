/*
 * Holds the outcome of a ClipCache lookup: whether it hit, partly hit or missed, the time range
 * the returned clips actually cover, and those clips.
 */
using System.Collections.Generic;
using Dranetia.Phoenix.Common.Extensions;
using Dranetia.Phoenix.UI.Cell.Models;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    public class CacheRequestResult
    {
        public CacheRequestResult(CacheHitStatus status, DateTimeRange range, IList<IClipModel> clips)
        {
            Status = status;
            Range = range;
            Clips = clips;
        }

        public CacheHitStatus Status { get; private set; }
        public DateTimeRange Range { get; private set; }
        public IList<IClipModel> Clips { get; private set; }
    }
}
