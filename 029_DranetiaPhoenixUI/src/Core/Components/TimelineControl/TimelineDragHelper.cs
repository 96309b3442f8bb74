using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Drags the timeline.
    /// </summary>
    public class TimelineDragHelper
    {
    }
}
