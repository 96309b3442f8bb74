using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Core.Components.TimelineControl
{
    /// <summary>
    /// An edit of an export clip on the timeline.
    /// </summary>
    public class ExportClipEditInfo
    {
    }
}
