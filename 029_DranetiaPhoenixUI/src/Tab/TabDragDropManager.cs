using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Drags and drops tabs.
    /// </summary>
    public class TabDragDropManager
    {
    }
}
