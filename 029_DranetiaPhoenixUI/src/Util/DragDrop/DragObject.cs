using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Util.DragDrop
{
    /// <summary>
    /// The object carried by a drag and drop.
    /// </summary>
    public class DragObject
    {
    }
}
