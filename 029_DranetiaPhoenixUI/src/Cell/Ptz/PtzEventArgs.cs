using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Tells that PTZ started or stopped on a cell.
    /// </summary>
    public class PtzEventArgs : EventArgs
    {
    }
}
