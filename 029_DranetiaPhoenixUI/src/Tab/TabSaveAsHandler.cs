using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab
{
    /// <summary>
    /// Saves a tab under another name.
    /// </summary>
    public class TabSaveAsHandler
    {
    }
}
