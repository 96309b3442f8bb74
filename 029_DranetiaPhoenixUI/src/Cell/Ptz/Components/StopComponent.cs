using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz.Components
{
    /// <summary>
    /// Stops PTZ movement.
    /// </summary>
    public class StopComponent
    {
    }
}
