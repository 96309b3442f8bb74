using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.ViewModel
{
    /// <summary>
    /// The result of a clips request of the scrubber.
    /// </summary>
    public class SendClipsRequestResult
    {
    }
}
