using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell
{
    /// <summary>
    /// Asks the map plug-ins to center on a camera.
    /// </summary>
    public class CenterCameraOnMapMessage
    {
    }
}
