using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// A plug-in's request to draw an overlay over a video cell.
    /// </summary>
    public class DrawOverlayRequest
    {
    }
}
