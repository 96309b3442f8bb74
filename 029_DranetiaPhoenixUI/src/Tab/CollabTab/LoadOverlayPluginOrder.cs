using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: load an overlay plug-in into a cell.
    /// </summary>
    public class LoadOverlayPluginOrder
    {
    }
}
