using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: load a video into a cell.
    /// </summary>
    public class LoadVideoOrder
    {
    }
}
