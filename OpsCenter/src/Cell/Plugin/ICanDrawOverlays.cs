using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dranetia.Phoenix.PluginHost.IPC.Services;

namespace Dranetia.Phoenix.UI.Cell.Plugin
{
    /// <summary>
    /// Draws the overlays that plug-ins request over video.
    /// </summary>
    public interface ICanDrawOverlays
    {
        Task DrawOverlay(DrawOverlayRequest request);

        Task UpdateOverlay(DrawOverlayRequest request);

        Task RemoveOverlay(string overlayId);

        Task RemoveAllOverlays();
    }
}
