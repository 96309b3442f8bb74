using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The result of a clips request of the scrubber.
    /// </summary>
    public class SendClipsRequestResult
    {
        public IReadOnlyCollection<Dranetia.Phoenix.UI.Cell.Models.IClipModel> Clips { get; set; }

        /// <summary>True when the request was cancelled (a newer one replaced it) while it ran.</summary>
        public bool Cancelled { get; set; }

        public System.Threading.CancellationTokenSource CancellationTokenSource { get; set; }
    }
}
