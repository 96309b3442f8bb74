using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Clips
{
    /// <summary>
    /// The clips the server returned for one time range.
    /// </summary>
    public class ClipRequestResult
    {
    }
}
