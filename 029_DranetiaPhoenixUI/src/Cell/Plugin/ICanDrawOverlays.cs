using System;
using System.Collections.Generic;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Draws the overlays that plug-ins request over video.
    /// </summary>
    public interface ICanDrawOverlays
    {
    }
}
