using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// The export range on the timeline.
    /// </summary>
    public class TimelineExportHelper
    {
    }
}
