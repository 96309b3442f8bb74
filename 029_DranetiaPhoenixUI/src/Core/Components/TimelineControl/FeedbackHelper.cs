using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// Gives visual feedback on the timeline.
    /// </summary>
    public class FeedbackHelper
    {
    }
}
