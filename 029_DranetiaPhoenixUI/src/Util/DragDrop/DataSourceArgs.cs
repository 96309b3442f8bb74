using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// Data sources dropped on a target.
    /// </summary>
    public class DataSourceArgs
    {
    }
}
