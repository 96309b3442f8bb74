using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: change the playback of a video cell.
    /// </summary>
    public class VideoControlOrder
    {
    }
}
