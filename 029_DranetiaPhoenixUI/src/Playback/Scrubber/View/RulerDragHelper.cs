using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Playback.Scrubber.View
{
    /// <summary>
    /// Drags the scrubber's ruler.
    /// </summary>
    public class RulerDragHelper
    {
    }
}
