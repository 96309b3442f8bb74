using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: load a content plug-in into a cell.
    /// </summary>
    public class LoadContentPluginOrder
    {
    }
}
