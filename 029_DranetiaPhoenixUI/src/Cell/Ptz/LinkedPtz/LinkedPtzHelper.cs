using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz.LinkedPtz
{
    /// <summary>
    /// Moves the PTZ cameras linked to a cell's camera.
    /// </summary>
    public class LinkedPtzHelper
    {
    }
}
