using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    /// <summary>
    /// The clips the server returned for one time range, and when they were received (the cache prunes by that time).
    /// </summary>
    public class ClipRequestResult
    {
        public ClipRequestResult(ClipRequest request, DateTime resultTime, IList<Cell.Models.IClipModel> clips)
        {
            Request = request;
            ResultTime = resultTime;
            Clips = clips;
        }

        public ClipRequest Request { get; }

        public DateTime ResultTime { get; }

        public IList<Cell.Models.IClipModel> Clips { get; }

        public override string ToString() => $"[{Request?.Range} at {ResultTime:o}: {Clips?.Count} clips]";
    }
}
