using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// Synchronizes playback across tabs.
    /// </summary>
    public class MultiTabSyncHelper
    {
    }
}
