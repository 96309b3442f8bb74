using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The base of the scrubber's helpers (bookmarks, clips).
    /// </summary>
    public abstract class ScrubberViewModelUIHelper
    {
    }
}
