using System;
using System.Collections.Generic;
using System.Windows;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The ruler of the timeline.
    /// </summary>
    public class TimelineRuler : FrameworkElement
    {
    }
}
