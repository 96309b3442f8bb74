using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Tells whether a PTZ preset was found.
    /// </summary>
    public class PresetFoundStatusMessage
    {
    }
}
