using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Tab.CollabTab
{
    /// <summary>
    /// A collaboration order: change the cell layout.
    /// </summary>
    public class ChangeLayoutOrder
    {
    }
}
