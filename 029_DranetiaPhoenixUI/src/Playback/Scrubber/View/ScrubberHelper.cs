using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// The base of the scrubber view's helpers.
    /// </summary>
    public abstract class ScrubberHelper
    {
    }
}
