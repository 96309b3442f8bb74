using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Ptz
{
    /// <summary>
    /// Sent when a PTZ command succeeded.
    /// </summary>
    public class PtzOkMessage
    {
    }
}
