using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.SyncPlayback
{
    /// <summary>
    /// A request to swap two cells during synchronized playback.
    /// </summary>
    public class SwapCellRequest
    {
    }
}
