using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Sent when a PTZ command failed.
    /// </summary>
    public class PtzErrorMessage
    {
    }
}
