using System;
using System.Collections.Generic;
using System.Windows.Controls;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The tooltip with a thumbnail of the timeline.
    /// </summary>
    public class ThumbnailTooltip : ToolTip
    {
    }
}
