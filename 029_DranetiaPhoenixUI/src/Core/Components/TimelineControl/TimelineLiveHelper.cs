using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Follows live time on the timeline.
    /// </summary>
    public class TimelineLiveHelper
    {
    }
}
