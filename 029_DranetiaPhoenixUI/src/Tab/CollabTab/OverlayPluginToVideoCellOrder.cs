using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: put an overlay plug-in over a video cell.
    /// </summary>
    public class OverlayPluginToVideoCellOrder
    {
    }
}
